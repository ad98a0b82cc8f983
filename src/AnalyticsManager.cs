/*
 * Exposes the last awoken instance statically and logs named events to Firebase Analytics.
 */
using UnityEngine;
using Firebase.Analytics;

public class AnalyticsManager : MonoBehaviour {

	public static AnalyticsManager instance;

	void Awake()
	{
		instance = this;
	}

	public void SendAnalyticsHit(string name)
	{
		FirebaseAnalytics.LogEvent(name);
	}
}
