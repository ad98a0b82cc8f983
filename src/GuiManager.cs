/*
 * Drives the game's menus and in-level HUD by keeping exactly one entry of uiPanels active, and
 * routes button presses to the player's movement, gun and zoom components. Saved PlayerPrefs
 * values (currency, owned guns, chosen gun index, high score) are read in Start and written when a
 * gun is bought or a level is completed. Level scenes find the player in Start, and level end goes
 * through delayed Invoke calls to OnGameOver or OnLevelComplete, which show result panels, request
 * interstitials and send analytics. Scene loads run in the LevelLoad coroutine, and Update fills
 * the loading bar from its progress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using UnityEngine.Advertisements;

using Firebase.Analytics;
public class GuiManager : MonoBehaviour
{

    /// <summary>
    /// Set once Update has shown an ad in scene 0, so later frames stop trying.
    /// </summary>
    public bool unityAdsOnce = false;

    /// <summary>
    /// Panel indices used below: 0 main menu, 1 after Play, 2 equip, 3 in-game HUD, 4 pause, 5 game
    /// over, 6 level complete, 8 about us, 11 loading, 12 level start.
    /// </summary>
    public GameObject[] uiPanels;
    public GameObject[] specsPanels;


    public GunHanddle gunHanddle;
    public FPSController FPSmotor;
    public Slider zoomSlider;

    public GameObject actionCam;

    public Button NextButton;
    public Button buyButton;


    public Button[] levelButtons;
    /// <summary>
    /// Written only by SetUiPanels and read by the Escape handling in Update.
    /// </summary>
    public int currentPanel;

   


    public Text aboutUsVersionText;

    public int monstersKilled;
    /// <summary>
    /// 1 while running and 0 after Stop; passed to SoundManager.PlayerRunning.
    /// </summary>
    public float moveForward;


    public Text level6Kills;
    public Text gunPriceOnSelection;
    public Text descriptionText;
    public Text highScore;
    public Text bulletsLeft;
    public Text missionDescriptionOnPause;
    public Text totalCurrencyOnMenu;
    public Text totalCurrencyOnGunSelection;

    public Text totalkillsRequired;
    public Text totalheadShotsRequired;
    public Text totalbodyShotsRequired;

    public GameObject headShot;
    public GameObject hintImage;
    public GameObject ZoomInImage;
    public GameObject ZoomOutImage;
    public GameObject removeAdsButton;

    /// <summary>
    /// Run sets this and schedules RunFalse 0.2 seconds later, so it stays true only while Run
    /// keeps being called.
    /// </summary>
    public bool runFlag;

    public bool isFireSound;

    public ScrollRect textDesc;

    /// <summary>
    /// Counts pauses and wraps back to 0 on the second one.
    /// </summary>
    private int adCounter;

    private static GuiManager Instance;

	public static GuiManager instance
	{

		get{
			return Instance;
		}

	}


	/// <summary>
	/// The last GuiManager to wake becomes the static instance that other code reaches through
	/// instance.
	/// </summary>
	void Awake(){
		Instance = this;
	}

    void OnApplicationQuit()
    {
    }


	void OnApplicationFocus(bool hasFocus)
	{
		// Losing focus while the HUD (panel 3) is up auto-pauses, stopping movement first so the
		// running sound ends.
		if (!hasFocus) {
            if (uiPanels[3].activeSelf){
                RunFalse();
                Stop();
                OnPause();
            }

		}
	}

    void Start()
    {
       totalCurrencyOnMenu.text = "" + PlayerPrefs.GetInt("totalcurrency");
       totalCurrencyOnGunSelection.text = "" + PlayerPrefs.GetInt("totalcurrency");

        adCounter = 0;

        Debug.Log("Time " + System.DateTime.Now);

		RunFalse ();

        Invoke("DisableHint", 10);

        PlayerPrefs.SetInt("gamestart", 1);

        PlayerPrefs.SetInt("fisrtplay", 1);

		
		// Build index 0 is the menu scene; any other index is a level with a tagged Player.
		if (SceneManager.GetActiveScene().buildIndex != 0) {

			FPSmotor = GameObject.FindGameObjectWithTag ("Player").GetComponent<FPSController> ();

			gunHanddle = GameObject.FindGameObjectWithTag ("Player").GetComponent<GunHanddle> ();

			// The slider ranges over zoom indices, e.g. 4 FOV entries give 0 to 3.
			zoomSlider.maxValue = gunHanddle.Guns [PlayerPrefs.GetInt ("gunIndex")].ZoomFOVLists.Length-1;

			SetUiPanels (12);

            Time.timeScale = 0;

		} else {

			SetUiPanels (0);


		}



		monstersKilled =  0;

        aboutUsVersionText.text = "Version " + Application.version;

		// When the scene index equals the number of level buttons, this is the last level, so Next
		// is disabled.
		if (SceneManager.GetActiveScene().buildIndex == levelButtons.Length) {

			NextButton.interactable = false;

		}

        actionCam = GameObject.FindGameObjectWithTag("actioncam");
		actionCam.SetActive (false);



		zoomSlider.gameObject.SetActive (false);

		zoomSlider.onValueChanged.AddListener((float a)=>{

			ZoomValueChangeCheck();
		});

        // Bullets are shown only in level scenes, where gunHanddle has been found.
        if (SceneManager.GetActiveScene().buildIndex > 0)
        {
            Invoke("ShowBullets", 0.5f);    
        }

        Time.timeScale = 1;
    }

	/// <summary>
	/// Value is an offset such as +1 or -1; GunIndex is read back after the switch, so any clamping
	/// done by SwitchGun is reflected.
	/// </summary>
	public void SwitchGun(int Value){
        
		int index = gunHanddle.GunIndex + Value;

		gunHanddle.SwitchGun (index);

		// Gun 0 is owned from the start, any other once bought; only an owned gun is saved for the levels.
		gunPriceOnSelection.text = "" + GunSelection.instance.gunPrices [gunHanddle.GunIndex];
		bool owned = gunHanddle.GunIndex == 0 || PlayerPrefs.GetInt ("locklevelgun" + gunHanddle.GunIndex) == 1;
		buyButton.gameObject.SetActive (!owned);
		if (owned) {
			PlayerPrefs.SetInt ("gunIndex", gunHanddle.GunIndex);
		}
	}

    /// <summary>
    /// Buying needs a balance at least equal to the price, e.g. 3000 against 2500 leaves 500, then
    /// marks the gun owned and selects it.
    /// </summary>
    public void BuyGun()
    {
		if (PlayerPrefs.GetInt ("totalcurrency") >= GunSelection.instance.gunPrices [gunHanddle.GunIndex]) {

            
            PlayerPrefs.SetInt ("totalcurrency",PlayerPrefs.GetInt("totalcurrency") - GunSelection.instance.gunPrices [gunHanddle.GunIndex]);
            totalCurrencyOnGunSelection.text = "" + PlayerPrefs.GetInt("totalcurrency");
			PlayerPrefs.SetInt("locklevelgun"+gunHanddle.GunIndex,1);
			PlayerPrefs.SetInt("gunIndex", gunHanddle.GunIndex);
			buyButton.gameObject.SetActive (false);
		}
    }

    public void CamAnimatorOff()
    {
        PlayerPrefs.SetInt("gamestart", 1);
    }

	public void ZoomValueChangeCheck(){

		// The float slider value is truncated to an int zoom index.
		gunHanddle.CurrentGun.IndexZoom = (int)zoomSlider.value;
	}


    void Update()
    {

        // Shows one Unity ad in the menu scene as soon as one is ready.
        if(!unityAdsOnce)
            if(SceneManager.GetActiveScene().buildIndex==0)
            if (Advertisement.IsReady())
            {

                Advertisement.Show();
                unityAdsOnce = true;
                Debug.Log("Ads");

            }
		// isLoading is set by LevelLoad, which also creates loadingProgress.
		if (loadingBar.fillAmount < 1 && isLoading) {
			loadingBar.fillAmount = loadingProgress.progress;
		}

        // Escape goes back from panel 1 to the menu, pauses from the HUD, resumes from pause, and
        // quits from the menu; other panels ignore it.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (currentPanel == 1)
            {
                SetUiPanels(0);

            }
            else if (currentPanel == 3)
            {
                OnPause();

            }
            else if (currentPanel == 4)
            {

                OnResume();
            }else if (currentPanel == 0)
            {
                Application.Quit();
            }

        }

    }


	public void Walk(){

		FPSmotor.Move(new Vector3(0, 0, 1));

	}

    public void back()
    {
        SetUiPanels(1);
        SoundManager.instance.ButtonAudioSource.Play();

    }

	public void Run(){
		runFlag = true;
		Invoke ("RunFalse", 0.2f);
		moveForward = 1;
		FPSmotor.Boost (2.7f);

		SoundManager.instance.PlayerRunning (moveForward);
        // Clears UI selection so the run button does not stay selected.
        EventSystem.current.SetSelectedGameObject(null);

    }

	public void RunFalse(){
		runFlag = false;

	}

    public void OnBegin()
    {

        SetUiPanels(3);

        Time.timeScale = 1;
        // Animals and the action camera appear 0.5 seconds after the HUD is shown.
        StartCoroutine("ActivateAnimal");


    }

	public void Stop(){
		moveForward = 0;

		FPSmotor.Boost (2.7f);
		SoundManager.instance.PlayerRunning (moveForward);

    }

	public void Shoot(){
		

		gunHanddle.Shoot ();
		ShowBullets ();

		// An empty clip schedules the failure screen 3 seconds later.
		if (gunHanddle.CurrentGun.Clip < 1) {
			
			OnLevelFailedDM ();
			
		}

	}

	public void ShowBullets(){

		// A clip size of 100 or more is treated as unlimited.
		if (gunHanddle.CurrentGun.ClipSize <100) {
			instance.bulletsLeft.text = "" + gunHanddle.CurrentGun.Clip;
            

		} else {

			instance.bulletsLeft.text = "Infinite";
		}
	}

    public void LoadTerrain(string name)
    {
        StartCoroutine("LevelLoad", name);
    }

    public void LoadLevel(int levelNo)
    {

        // Scene names follow "Level" plus the number, e.g. 3 loads "Level3".
        StartCoroutine("LevelLoad", "Level" + levelNo);

    }

	public void Zoom(){
		
		

		gunHanddle.Zoom();

		// The zoom slider is visible only while the gun is zoomed.
		if (gunHanddle.CurrentGun.Zooming) {
			zoomSlider.gameObject.SetActive(true);


		} else {
			
			zoomSlider.gameObject.SetActive(false);
		}

	}

	public void ZoomIn(){

		gunHanddle.ZoomAdjust(1);



	}

	public void ZoomOut(){

		gunHanddle.ZoomAdjust(-1);
	}


    /// <summary>
    /// Exactly one panel ends up active; an index outside the array hides them all but is still
    /// stored in currentPanel.
    /// </summary>
    public void SetUiPanels(int value)
    {

        currentPanel = value;

        for (int i = 0; i < uiPanels.Length; i++)
        {
            if (i == value)
                uiPanels[i].SetActive(true);
            else
                uiPanels[i].SetActive(false);
        }

    }



    public void OnPlay()
    {

        SetUiPanels(1);

        SoundManager.instance.ButtonAudioSource.Play();


    }

    public void OnEquip()
    {
        SetUiPanels(2);
        SoundManager.instance.ButtonAudioSource.Play();
    }

    public void OnGameOver()
    {

        SetUiPanels(5);

		actionCam.SetActive (false);

        if (AdsManager.instance)
        {

            AdsManager.instance.RequestInterstitial();

        }


        if (AnalyticsManager.instance)
        {

            AnalyticsManager.instance.SendAnalyticsHit("fail");

        }


        FirebaseAnalytics.LogEvent("onFail", "percent1", 2.4f);

    }

    public void OnLevelComplete()
    {

        Debug.Log("Level complete GUI");
        
        SetUiPanels(6);


        actionCam.SetActive (false);

        Invoke("ShowInterstitialAd", 0.1f);

        // The reward is the scene's build index times 500, e.g. 1500 for index 3.
        PlayerPrefs.SetInt("totalcurrency", PlayerPrefs.GetInt("totalcurrency") + SceneManager.GetActiveScene().buildIndex * 500);

        LevelManager.instance.LevelUnlocking();

        if (AdsManager.instance)
        {

            AdsManager.instance.RequestInterstitial();
        }

        if (AnalyticsManager.instance)
        {

            AnalyticsManager.instance.SendAnalyticsHit("complete");

        }


        FirebaseAnalytics.LogEvent("onComplete", "percent1", 2.4f);

    }


    /// <summary>
    /// Invoke runs on scaled time, so these delayed screens do not appear while timeScale is 0.
    /// </summary>
    public void OnLevelCompleteDM()
    {
        Invoke("OnLevelComplete", 3f);
    }

    public void OnLevelFailedDM()
    {
        
        Invoke("OnGameOver", 3f);
    }




    public void OnAboutUsBack()
    {
        SetUiPanels(0);
    }

    public void OnAboutUs()
    {

        SetUiPanels(8);
    }

	public void OnQuit(){

		Application.Quit ();
	}



    public void SkipVideo()
    {
        // Stops the camera's intro animation and resets its field of view to 60 before showing the
        // menu.
        Camera.main.GetComponent<Animator>().enabled = false;
        Camera.main.fieldOfView = 60;
        SetUiPanels(0);
    }

	public void OnStartLevel(){

        SoundManager.instance.ButtonAudioSource.Play();

	}

  

    public void OnPause()
    {
		
        RunFalse();

		Stop ();


        SoundManager.instance.ButtonAudioSource.Play();

        SetUiPanels(4);

		actionCam.SetActive (false);


        adCounter += 1;

        missionDescriptionOnPause.text = "" + LevelManager.instance.levelDescription;


        if (adCounter == 2)
        {
            adCounter = 0;
        }


        // Freezing time also halts Invoke timers and WaitForSeconds coroutines until OnResume
        // restores it.
        Time.timeScale = 0;



        if (AdsManager.instance)
        {
            AdsManager.instance.RequestInterstitial();

        }

        if (AnalyticsManager.instance)
        {

            AnalyticsManager.instance.SendAnalyticsHit("pause");

        }


        FirebaseAnalytics.LogEvent("onPause", "percent1", 2.4f);

    }

    public void OnResume()
    {
        SoundManager.instance.ButtonAudioSource.Play();

        Time.timeScale = 1;


        SetUiPanels(3);

		actionCam.SetActive (true);


    }

    public void OnRestart()
    {
        // timeScale is global and survives scene loads, so it is restored before reloading.
        Time.timeScale = 1;
        SoundManager.instance.ButtonAudioSource.Play();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnMainMenu()
    {
        SoundManager.instance.ButtonAudioSource.Play();
        Time.timeScale = 1;
        SceneManager.LoadScene("MainMenu");
    }

    public void OnNext()
    {

        Time.timeScale = 1;
        SoundManager.instance.ButtonAudioSource.Play();
        // Relies on the next build index matching the number in the next level's scene name.
        LoadLevel(SceneManager.GetActiveScene().buildIndex + 1);
    }




    public void ShowInterstitialAd()
    {
        // Invoked 0.1 seconds after level completion and only freezes time.
        Time.timeScale = 0;
    }

    public void unityAd()
    {
        Time.timeScale = 0;

    }


    public void ShowHeadShot()
    {
        // Deactivating first makes the activation take effect even if the object is already
        // active, so its OnEnable runs again.
        headShot.SetActive(false);
		headShot.SetActive (true);
	}

	public void SaveScore(){

		// Only a count above the stored best is saved and shown; a missing key reads as 0.
		if (monstersKilled > PlayerPrefs.GetInt ("highscore")) {

			PlayerPrefs.SetInt ("highscore", monstersKilled);
			highScore.text = "" + PlayerPrefs.GetInt ("highscore");
		}

	}

	public void DisableHint(){

		// Invoked 10 seconds after Start.
		hintImage.SetActive (false);
	}

    public void ShowSpecsPanel(int value)
    {
        // Same single-active pattern as SetUiPanels, over specsPanels.
        for (int i = 0; i < specsPanels.Length; i++)
        {
            if (i == value)
                specsPanels[i].SetActive(true);
            else
                specsPanels[i].SetActive(false);
        }

    }



	public Image loadingBar;
	public Image timeIndicator;
	bool isLoading;
	AsyncOperation loadingProgress;

	/// <summary>
	/// Shows the loading panel (11) and sets isLoading so Update fills the bar until the new scene
	/// replaces this one.
	/// </summary>
	IEnumerator LevelLoad(string levelName){
		isLoading = true;
		loadingProgress = Application.LoadLevelAsync (levelName);
		SetUiPanels (11);
		Debug.Log ("in LOAD LEVEL");
		yield return loadingProgress;


	}





    IEnumerator ActivateAnimal(){

		// WaitForSeconds uses scaled time, so a paused game delays this.
		yield return new WaitForSeconds (0.5f);
		LevelManager.instance.animalParentObj.SetActive (true);
		actionCam.SetActive (true);
	}


}
