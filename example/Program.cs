/*
 * Runs the game from standard input, one command a line, until input ends or Engine.quit is set.
 * The first word picks wait, hold, key, show or print. Any other first word is a Type.Method
 * target: Find resolves it to a live component and Call invokes it by reflection, converting an
 * optional word to the method's one parameter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Plays the game: starts a scene and takes commands, one a line, on standard input.
/// </summary>
public static class Host
{
	/// <summary>
	/// Instance members only, public and non-public, so a component's private methods can be called
	/// but static ones cannot.
	/// </summary>
	const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	public static void Main(string[] args)
	{
		Scenes.Register();
		Engine.Start(args.Length > 0 ? args[0] : "MainMenu");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Execute(line);
	}

	public static void Execute(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait":
				Frames(Seconds(w[1]), null);
				break;
			case "hold":
				// The seconds are always the last word, and an argument is passed only when there
				// are four words: "hold SoundManager.PlayerRunning 1 0.5" calls PlayerRunning(1f)
				// on each of 15 frames.
				Frames(Seconds(w[w.Length - 1]), () => Call(w[1], w.Length > 3 ? w[2] : null));
				break;
			case "key":
				Engine.Press(Enum.Parse<KeyCode>(w[1]));
				Engine.Frame();
				break;
			case "show":
				Show();
				break;
			case "print":
				Print(w[1]);
				break;
			default:
				Engine.Frame(() => Call(w[0], w.Length > 1 ? w[1] : null));
				break;
		}
	}

	static float Seconds(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static void Frames(float seconds, Action each)
	{
		// Thirty frames a second, rounded: 1.5 seconds gives 45 frames.
		for (int i = 0; i < Math.Round(seconds * 30) && !Engine.quit; i++) Engine.Frame(each);
	}

	// The first live component whose type has that name.
	static Component Find(string typeName)
	{
		// Matches the exact short type name, not a base type, in the order of Engine.objects.
		Component c = Engine.objects.SelectMany(o => o.GetComponents<Component>()).FirstOrDefault(x => x.GetType().Name == typeName);
		if (!c) Console.WriteLine("No " + typeName + " in this scene");
		return c;
	}

	static void Call(string target, string arg)
	{
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		if (!c) return;
		int count = arg == null ? 0 : 1;
		// Chosen by name and parameter count, 0 without an argument and 1 with one; among
		// overloads with the same count, the first one GetMethods returns wins.
		MethodInfo m = c.GetType().GetMethods(Members).FirstOrDefault(x => x.Name == parts[1] && x.GetParameters().Length == count);
		if (m == null)
		{
			Console.WriteLine("No " + target + " taking " + count + " argument(s)");
			return;
		}
		// Only IConvertible types such as int, float, bool and string convert; any other parameter
		// type throws here.
		object[] args = count == 0 ? new object[0] : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) };
		Engine.Call(c, m, args);
	}

	static void Print(string target)
	{
		string[] parts = target.Split('.');
		Component c = Find(parts[0]);
		if (!c) return;
		Type t = c.GetType();
		// A public field is tried before a public property; with neither, the value is null and
		// nothing follows "=". A GameObject or component value prints its object's name and
		// whether it is shown.
		FieldInfo field = t.GetField(parts[1]);
		object value = field != null ? field.GetValue(c) : t.GetProperty(parts[1])?.GetValue(c);
		GameObject g = value as GameObject ?? (value as Component)?.gameObject;
		Console.WriteLine(target + " = " + (g ? g.name + (g.activeInHierarchy ? " (shown)" : " (hidden)") : value));
	}

	static void Show()
	{
		Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", panel " + (GuiManager.instance ? "" + GuiManager.instance.currentPanel : "-") + ", timeScale " + Time.timeScale);
		// Only objects active in the hierarchy are listed; an object with both a Text and a Button
		// prints two lines.
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy))
		{
			Text text = o.GetComponent<Text>();
			Button button = o.GetComponent<Button>();
			if (text) Console.WriteLine("  " + o.name + ": " + text.text);
			if (button) Console.WriteLine("  " + o.name + ": button" + (button.interactable ? "" : ", not interactable"));
		}
	}
}
