/*
 * Plays the game's levels through user commands and checks their rules: finishing and failing, the
 * briefing and HUD, walking and running, head shots, zoom, bird flight and death, the kill goal,
 * the level timer, pause, the high score, health and the enemy. Each test reads the managers'
 * singletons and Engine.objects directly.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using Xunit;

public class LevelTests : Play
{
	/// <summary>
	/// Every object named "Bird" with its DeerAnimator, in the order the scene created them, so [0]
	/// and Last() name fixed birds.
	/// </summary>
	static DeerAnimator[] Birds() { return Engine.objects.Where(o => o.name == "Bird").Select(o => o.GetComponent<DeerAnimator>()).ToArray(); }

	[Fact]
	public void ShootingEveryBirdOfLevel1CompletesIt()
	{
		// Three shots a second apart kill every bird; the four-second wait lets the win show panel
		// 6 with the reward paid, level 1 unlocked and time stopped.
		string output = Start("Level1", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "wait 4");
		Assert.Equal(6, GuiManager.instance.currentPanel);
		Assert.Equal(500, PlayerPrefs.GetInt("totalcurrency"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedlevel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1", GuiManager.instance.totalheadShotsRequired.text);
		Assert.Equal("2", GuiManager.instance.totalbodyShotsRequired.text);
		Assert.Contains("Analytics complete", output);
	}

	[Fact]
	public void TheBriefingThenTheHudBirdsAndBullets()
	{
		Start("Level1");
		Assert.Equal(12, GuiManager.instance.currentPanel);
		// At 0.4 s after Begin the HUD is up while the birds' parent and the action camera stay
		// hidden; both show by 0.6 s.
		Do("GuiManager.OnBegin", "wait 0.4");
		Assert.Equal(3, GuiManager.instance.currentPanel);
		Assert.False(LevelManager.instance.animalParentObj.activeSelf || GuiManager.instance.actionCam.activeSelf);
		Do("wait 0.2");
		Assert.True(LevelManager.instance.animalParentObj.activeSelf && GuiManager.instance.actionCam.activeSelf);
		Assert.Equal("10", GuiManager.instance.bulletsLeft.text);
		// The gun stored in prefs is picked up by the restart, which turns the bullet label to
		// "Infinite".
		PlayerPrefs.SetInt("gunIndex", 2);
		Do("GuiManager.OnRestart", "wait 0.6");
		Assert.Equal("Infinite", GuiManager.instance.bulletsLeft.text);
	}

	[Fact]
	public void WalkRunAndStop()
	{
		Start("Level1", "GuiManager.OnBegin", "hold GuiManager.Walk 1");
		Transform player = GameObject.FindGameObjectWithTag("Player").transform;
		Assert.Equal(5f, player.position.z, 3);
		// The second of walking ends at z = 5; one frame with Run then adds 2.7 × 5 / 30 = 0.45.
		Engine.Frame(() => { GuiManager.instance.Run(); GuiManager.instance.Walk(); });
		Assert.Equal(5f + 2.7f * 5f / 30f, player.position.z, 3);
		Assert.True(GuiManager.instance.runFlag && SoundManager.instance.RunningAudioSource.isPlaying && SoundManager.instance.RunningAudioSource.loop);
		// With no further Run the run flag drops within 0.2 s, yet the running sound plays on
		// until Stop.
		Do("wait 0.2");
		Assert.False(GuiManager.instance.runFlag);
		Assert.True(SoundManager.instance.RunningAudioSource.isPlaying);
		Do("GuiManager.Stop");
		Assert.False(SoundManager.instance.RunningAudioSource.isPlaying);
	}

	[Fact]
	public void AHeadShotShowsThePopupAndPlaysTheHitSound()
	{
		Start("Level2", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "wait 1");
		Assert.False(GuiManager.instance.headShot.activeSelf);
		// The voice is taken from the last bird before the second shot, the head shot; two shots
		// leave eight rounds.
		RandomlyActivate voice = Birds().Last().GetComponent<RandomlyActivate>();
		Do("GuiManager.Shoot");
		Assert.True(GuiManager.instance.headShot.activeSelf);
		Assert.Equal(1, LevelManager.instance.headShots);
		Assert.Same(voice.hitSound, voice.zombieAD.clip);
		Assert.True(voice.zombieAD.isPlaying && !voice.zombieAD.loop);
		Assert.Equal(8, GuiManager.instance.gunHanddle.CurrentGun.Clip);
	}

	[Fact]
	public void AnEmptyClipFailsTheLevelThreeSecondsLater()
	{
		// Holding Shoot for 0.34 s spans just over ten frames of 1/30 s, enough to empty the clip;
		// the fail panel comes between 2.9 s and 3.1 s later.
		string output = Start("Level1", "GuiManager.OnBegin", "hold GuiManager.Shoot 0.34", "wait 2.9");
		Assert.Equal(3, GuiManager.instance.currentPanel);
		output += Do("wait 0.2");
		Assert.Equal(5, GuiManager.instance.currentPanel);
		Assert.Equal("0", GuiManager.instance.bulletsLeft.text);
		Assert.Contains("Analytics fail", output);
	}

	[Fact]
	public void ZoomStepsThroughTheGunsFieldsOfView()
	{
		Start("Level1", "GuiManager.OnBegin", "GuiManager.Zoom");
		Assert.True(GuiManager.instance.zoomSlider.gameObject.activeSelf);
		Assert.Equal(40f, Camera.main.fieldOfView);
		Do("GuiManager.ZoomIn", "GuiManager.ZoomIn");
		Assert.Equal(30f, Camera.main.fieldOfView);
		Do("GuiManager.ZoomOut");
		Assert.Equal(40f, Camera.main.fieldOfView);
		Do("Slider.set_value 1");
		Assert.Equal(30f, Camera.main.fieldOfView);
		Do("GuiManager.Zoom");
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.False(GuiManager.instance.zoomSlider.gameObject.activeSelf);
	}

	[Fact]
	public void BirdsFlyToTheSharedTargetWhichMovesOnArrivalAndDeadBirdsFall()
	{
		Start("Level1", "GuiManager.OnBegin", "wait 0.6");
		DeerAnimator near = Birds()[0];
		Transform target = near.target;
		Assert.True(near.transform.position.z > 20f && near.transform.forward == Vector3.forward);
		// Up to 300 frames, ten seconds, waiting for the shared target to leave (0, 0, 60) once a
		// bird reaches it.
		for (int i = 0; i < 300 && target.position == new Vector3(0, 0, 60); i++) Engine.Frame();
		Assert.Equal(20f, target.position.y);
		Assert.Contains(Birds(), b => b.initialposition + new Vector3(20, 20, 0) == target.position);
		Do("wait 60");
		Assert.All(Birds(), b => Assert.Equal(0f, b.initialposition.y));
		Assert.True(target.position.y <= 20f);
		Start("Level1", "GuiManager.OnBegin", "wait 0.6");
		near = Birds()[0];
		// The second Death counts nothing more; the bird sinks below −4 within a second and is
		// destroyed within five, so its bool turns false.
		near.Death();
		near.Death();
		Assert.Equal(1, LevelManager.instance.animalKilled);
		Assert.False(near.GetComponent<MapMarker>().isActive);
		Do("wait 1");
		Assert.True(near.transform.position.y < -4f);
		Do("wait 4");
		Assert.False(near);
	}

	[Fact]
	public void CheckLevelKillsJudgesAtTheGoalAndFailsAMissedShotGoal()
	{
		Start("Level3", "GuiManager.OnBegin");
		LevelManager level = LevelManager.instance;
		// Level3's goal, per its pause text, is three birds with two body shots: two kills judge
		// 0, three with two body shots judge 1, three with one judge 0.
		level.animalKilled = 2;
		level.bodyShots = 2;
		Assert.Equal(0, level.CheckLevelKills());
		level.animalKilled = 3;
		Assert.Equal(1, level.CheckLevelKills());
		Start("Level3", "GuiManager.OnBegin");
		LevelManager.instance.animalKilled = 3;
		LevelManager.instance.bodyShots = 1;
		Assert.Equal(0, LevelManager.instance.CheckLevelKills());
		Start("Level2", "GuiManager.OnBegin");
		LevelManager.instance.animalKilled = 2;
		Assert.Equal(0, LevelManager.instance.CheckLevelKills());
		Do("wait 3.1");
		Assert.Equal(5, GuiManager.instance.currentPanel);
	}

	[Fact]
	public void TheTimerRunsOnlyOnTheHudAndFailsTheLevelAtZero()
	{
		// The two seconds before Begin do not count: sixty seconds on the HUD leave the indicator
		// at 60 / 120 = 0.5, and just past 120 s the HUD closes.
		Start("Level1", "wait 2", "GuiManager.OnBegin", "wait 60");
		Assert.Equal(0.5f, GuiManager.instance.timeIndicator.fillAmount, 2);
		Do("wait 60.1");
		Assert.False(GuiManager.instance.uiPanels[3].activeSelf);
		Do("wait 3.1");
		Assert.Equal(5, GuiManager.instance.currentPanel);
	}

	[Fact]
	public void PauseResumeRestartMenuAndNext()
	{
		Start("Level3", "GuiManager.OnApplicationFocus false");
		Assert.Equal(12, GuiManager.instance.currentPanel);
		// Losing focus on the briefing keeps panel 12; on the HUD Escape pauses to panel 4 with
		// time stopped, and Escape again resumes.
		Do("GuiManager.OnBegin", "key Escape");
		Assert.Equal(4, GuiManager.instance.currentPanel);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("Shoot 3 birds, 2 in the body", GuiManager.instance.missionDescriptionOnPause.text);
		Do("key Escape");
		Assert.Equal(3, GuiManager.instance.currentPanel);
		Assert.True(Time.timeScale == 1f && GuiManager.instance.actionCam.activeSelf);
		Do("GuiManager.OnApplicationFocus false");
		Assert.Equal(4, GuiManager.instance.currentPanel);
		Assert.False(GuiManager.instance.NextButton.interactable);
		Do("GuiManager.OnRestart");
		Assert.True(GuiManager.instance.currentPanel == 12 && Time.timeScale == 1f);
		Do("GuiManager.OnMainMenu", "LevelManager.LoadLevel 1", "GuiManager.OnNext", "wait 0.1");
		Assert.Equal("Level2", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.True(GuiManager.instance.NextButton.interactable);
	}

	[Fact]
	public void SaveScoreKeepsOnlyABetterKillCount()
	{
		Start("Level1", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore");
		Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("2", GuiManager.instance.highScore.text);
		// On the replay neither SaveScore beats the stored 2, so the value stays and the label is
		// left empty.
		Do("GuiManager.OnRestart", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore");
		Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("", GuiManager.instance.highScore.text);
	}

	[Fact]
	public void HealthEndsTheGameBelowMinusOneAndSwingsBetweenBounds()
	{
		// Two hits keep the HUD with minimum 0; 2.1 s later the bounds have swapped to maximum 0
		// and minimum 100, and a third hit ends on panel 5.
		Start("Level1", "GuiManager.OnBegin", "PlayerHealth.ReduceHealth", "PlayerHealth.ReduceHealth");
		Assert.Equal(3, GuiManager.instance.currentPanel);
		Assert.Equal(0f, PlayerHealth.instance.minimum);
		Do("wait 2.1");
		Assert.True(PlayerHealth.instance.maximum == 0f && PlayerHealth.instance.minimum == 100f);
		Do("PlayerHealth.ReduceHealth");
		Assert.Equal(5, GuiManager.instance.currentPanel);
	}

	[Fact]
	public void TheEnemyWalksRunsThenStopsByThePlayerAndCallsOnLoop()
	{
		Start("Level1");
		// The first object with a NavMeshAgent: it walks at 1.5, runs at 7.5 after 10.5 s, stops
		// within six units of the origin, and faces −x after LookAtPlayer.
		NavMeshAgent enemy = Get<NavMeshAgent>();
		RandomlyActivate voice = enemy.GetComponent<RandomlyActivate>();
		Assert.Equal(1.5f, enemy.speed);
		Assert.True(voice.zombieAD.isPlaying && voice.zombieAD.loop && voice.zombieSounds.Contains(voice.zombieAD.clip));
		Do("wait 10.5");
		Assert.Equal(7.5f, enemy.speed);
		Do("wait 3");
		Assert.Equal(0f, enemy.speed);
		Assert.True(Vector3.Distance(enemy.transform.position, Vector3.zero) <= 6f);
		Do("NavigationScript.LookAtPlayer");
		Assert.Equal(-1f, enemy.transform.forward.x, 3);
	}
}
