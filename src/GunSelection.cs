/*
 * Every frame, shows the gun-selection camera and hides the main one while GuiManager's current
 * panel is 1, and does the reverse otherwise.
 */
using UnityEngine;

public class GunSelection : MonoBehaviour {

	public GameObject GunSelectionCam;
	public GameObject MainCam;
	public int[] gunPrices;


	public static GunSelection instance {get;set;}


	void Awake () {
		instance = this;
	}
	
	void Start () {
	}

	void Update () {

		if (GuiManager.instance.currentPanel==1)
		{
			GunSelectionCam.SetActive(true);
			MainCam.SetActive(false);
		}
		else
		{
			GunSelectionCam.SetActive(false);
			MainCam.SetActive(true);
			}
		}
}
