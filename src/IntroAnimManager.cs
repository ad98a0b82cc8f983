/*
 * Plays a timed intro: Start hides every element, then a coroutine reveals them step by step.
 * After about 19.5 seconds in all, it writes two PlayerPrefs values and loads build scene 0
 * asynchronously.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class IntroAnimManager : MonoBehaviour {

	public GameObject image1;
	public GameObject image2;
	public GameObject message;
	public GameObject reply;
	public GameObject phone;
	public GameObject phoneRing;
	public GameObject text1;
	public GameObject text2;
	public GameObject musicAd;

	void Awake()
	{
		// Hidden in Awake, so it is already off before any Start runs.
		musicAd.SetActive (false);
	}

	void Start () {
		image1.SetActive (false);
		image2.SetActive (false);
		message.SetActive (false);
		reply.SetActive (false);
		phone.SetActive (false);
		phoneRing.SetActive (false);
		text1.SetActive (false);
		text2.SetActive (false);
		// The coroutine is started by its name, so renaming the method breaks this call without a
		// compile error.
		StartCoroutine ("PlayIntroAnimation");
	}

	IEnumerator PlayIntroAnimation()
	{
		yield return new WaitForSeconds(2);
		image1.SetActive (true);
		phone.SetActive (true);
		yield return new WaitForSeconds(3);
		phoneRing.SetActive (true);
		yield return new WaitForSeconds(5);
		image2.SetActive (true);
		phoneRing.SetActive (false);
		phone.SetActive (false);
		yield return new WaitForSeconds(2);
		message.SetActive (true);
		yield return new WaitForSeconds(1);
		text1.SetActive (true);
		yield return new WaitForSeconds(1);
		text2.SetActive (true);
		yield return new WaitForSeconds(4);
		reply.SetActive (true);
		yield return new WaitForSeconds(1.5f);
		PlayerPrefs.SetInt ("fisrtplay", 1);
		PlayerPrefs.SetInt ("gamestart", 0);
		SceneManager.LoadSceneAsync (0);
	
	}
	

	void Update () {
	
	}
}
