using System;
using System.IO;
using UnityEngine;
using Velnotia.CrossPromo;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts a scene of the example with fresh prefs and data folder, and types commands as a user does.
/// </summary>
public abstract class Play
{
	protected readonly string folder = Directory.CreateTempSubdirectory().FullName;

	protected Play()
	{
		PlayerPrefs.DeleteAll();
		Application.persistentDataPath = folder;
		CrossPromoController.AdShown = CrossPromoControllerNew.AdShown = false;
		foreach (string name in new[] { "PROMO_URL", "INSTALLED_PACKAGES", "PROMO_DELETE_FILE" }) Environment.SetEnvironmentVariable(name, null);
		Scenes.Register();
	}

	// Runs the lines and returns what the game printed meanwhile.
	protected static string Do(params string[] lines)
	{
		return Capture(() => { foreach (string line in lines) Host.Execute(line); });
	}

	protected static string Start(string scene, params string[] lines)
	{
		Capture(() => Engine.Start(scene));
		return Do(lines);
	}

	static string Capture(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			act();
		}
		finally
		{
			Console.SetOut(console);
		}
		return output.ToString();
	}

	protected static T Get<T>() where T : Component
	{
		foreach (GameObject o in Engine.objects)
			if (o.GetComponent<T>()) return o.GetComponent<T>();
		return null;
	}
}
