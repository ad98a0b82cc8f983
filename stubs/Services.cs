// Stand-ins for the outside services that the scripts call (none of them is the real thing):
// Unity Ads, Firebase Analytics, the minimap package's marker and Unity's Android bridge.
using System;
using System.Linq;
using UnityEngine;

namespace UnityEngine.Advertisements
{
	// No ad network: Load makes an ad ready, Show prints it and uses it up.
	public static class Advertisement
	{
		static bool ready;

		public static void Load(string placementId) { ready = true; }
		public static bool IsReady() { return ready; }

		public static void Show()
		{
			Console.WriteLine("Advertisement shown");
			ready = false;
		}
	}
}

namespace Firebase.Analytics
{
	// Events are printed, nothing is sent.
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, string parameterName = null, float parameterValue = 0)
		{
			Console.WriteLine("Analytics " + name + (parameterName == null ? "" : " " + parameterName + "=" + parameterValue));
		}
	}
}

// The minimap package's marker: only whether the creature shows on the map.
public class MapMarker : MonoBehaviour
{
	public bool isActive = true;
}

namespace UnityEngine
{
	// Stands in for the phone behind the Android bridge, for the calls the cross-promotion makes:
	// the installed packages are those in INSTALLED_PACKAGES (comma separated; none when unset).
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string methodName, params object[] args)
		{
			if (methodName == "getPackageManager") return (T)(object)new AndroidJavaObject("android.content.pm.PackageManager");
			if (methodName != "getLaunchIntentForPackage") throw new Exception("AndroidJavaException: no method " + methodName);
			string[] installed = (Environment.GetEnvironmentVariable("INSTALLED_PACKAGES") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
			return installed.Contains((string)args[0]) ? (T)(object)new AndroidJavaObject("android.content.Intent") : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
		public T GetStatic<T>(string fieldName) { return (T)(object)new AndroidJavaObject("android.app.Activity"); }
	}
}
