/*
 * Exposes the last awoken instance statically, and RequestInterstitial loads the "interstitial"
 * Unity Ads placement.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsManager : MonoBehaviour {

	public static AdsManager instance;

	void Awake()
	{
		instance = this;
	}

	public void RequestInterstitial()
	{
		Advertisement.Load("interstitial");
	}
}
