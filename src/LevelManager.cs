/*
 * Tracks one level: kill, head-shot and body-shot counts that other components raise, a countdown
 * that runs while GuiManager shows panel 3, and the unlock count kept in PlayerPrefs. Each kill
 * calls CheckLevelKills, which refreshes the result texts and reports success or failure to
 * GuiManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour {

	private static LevelManager Instance;

	public static LevelManager instance {
		get{ return Instance;}
	}

	public int currentlevelNo;
	public int killsRequired;
	public int headShotRequired;
	public int bodyShotRequired;
	public int animalKilled;
	public int headShots;
	public int bodyShots;
	public bool onceFlag;
	public bool isLevelCompleted;
	public float levelTimer;
	private float levelTimeAvailable;
	public string levelDescription;

	public GameObject animalParentObj;

	void Awake()
	{
		Instance = this;
		if(animalParentObj)
		{
			animalParentObj.SetActive(false);
		}
	}

	void Start () {
		Debug.Log("UnlockedLevel "+PlayerPrefs.GetInt("unlockedlevel"));
		// Keeps the full duration so the indicator fill runs from 1 down to 0; with 60 seconds,
		// after 15 seconds it shows 45 / 60 = 0.75.
		levelTimeAvailable=levelTimer;
		ResetLevelButtons();
		isLevelCompleted =false;
		onceFlag =true;
		ShowResults();
	}

	void Update () {

		if (GuiManager.instance.currentPanel==3)
		{
			levelTimer -= Time.deltaTime;
	
			GuiManager.instance.timeIndicator.fillAmount = levelTimer / levelTimeAvailable;

			if(levelTimer <0)
			{
				GuiManager.instance.uiPanels[3].SetActive(false);
				GuiManager.instance.OnLevelFailedDM();
			}
		}
	}

	public void LoadLevel(int levelNo)
	{
		SoundManager.instance.ButtonAudioSource.Play ();
		currentlevelNo = levelNo;
		SceneManager.LoadScene (levelNo);
		GuiManager.instance.SetUiPanels (2);	
	}


	public int CheckLevelKills()
	{
		ShowResults();
		// Exact equality: the goals are judged only on the kill that makes the count equal to
		// killsRequired, and until then the method returns 0.
		if (killsRequired == animalKilled )
		{
			isLevelCompleted =true;
			Debug.Log("isLevelCompleted 1 "+isLevelCompleted);

			// A requirement of 0 or less is skipped. Example: 5 kills with 2 head shots required
			// but only 1 made fails the level.
			if (headShotRequired > 0)
			{
				if (headShotRequired <= headShots)
				{
					isLevelCompleted =true;
					Debug.Log("isLevelCompleted 2 "+isLevelCompleted);
				}
				else
				{
					GuiManager.instance.OnLevelFailedDM();
					Debug.Log("LevelFailed");
					return 0;
				}
			}
			if (bodyShotRequired > 0)
			{
				if (bodyShotRequired <= bodyShots)
				{
					isLevelCompleted =true;
					Debug.Log("isLevelCompleted 3 "+isLevelCompleted);
				} 
				else
				{
					GuiManager.instance.OnLevelFailedDM();
					Debug.Log("LevelFailed");
					return 0;
				}
			}
			if(isLevelCompleted)
			{
				GuiManager.instance.OnLevelCompleteDM();
				Debug.Log("LevelComplete");
				return 1;
			}						
		}
		return 0;

	}

	public void StartLevel()
	{
		SceneManager.LoadScene ("MainScene");
	}
	
	public void LevelUnlocking()
	{
		// Raises the unlock count only from the scene that follows the last unlocked one, and only
		// once per instance: with unlockedlevel 3, scene 4 sets it to 4.
		if (SceneManager.GetActiveScene().buildIndex == PlayerPrefs.GetInt("unlockedlevel")+1 && onceFlag)
		{
			Debug.Log("LevelUnlocked");
			PlayerPrefs.SetInt("unlockedlevel",  PlayerPrefs.GetInt("unlockedlevel")+1);
			ResetLevelButtons();
			onceFlag =false;
		}

	}

	public void ResetLevelButtons()
	{
		    
	for (int i=0; i < GuiManager.instance.levelButtons.Length;i++)
		{
	
			// GetInt returns 0 when the key is missing, so button 0 is always enabled; with
			// unlockedlevel 2, buttons 0 to 2 are enabled.
			if (i <= PlayerPrefs.GetInt ("unlockedlevel")) {
				GuiManager.instance.levelButtons[i].interactable = true;
			}
			else{
				GuiManager.instance.levelButtons[i].interactable = false;		
			}
		}
	}
	
	public void ShowResults()
	{
		GuiManager.instance.descriptionText.text =  string.Empty + levelDescription;
		GuiManager.instance.totalkillsRequired.text =  string.Empty + animalKilled + " / " + killsRequired;
		GuiManager.instance.totalbodyShotsRequired.text = string.Empty + bodyShots;
		GuiManager.instance.totalheadShotsRequired.text =  string.Empty + headShots;
	}

}
