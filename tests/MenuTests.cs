/*
 * Drives the main menu and the intro: panel navigation and Escape, level buttons following the
 * unlocked level, scene loads by name or index, an interstitial shown once, the daily countdown
 * and the intro's length.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests : Play
{
	[Fact]
	public void MenuPanelsButtonsAndHint()
	{
		// Play then Equip reach panel 2; back then About Us reach 8; About Us back plus a specs
		// page returns to panel 0 with only the second of three pages shown.
		Start("MainMenu", "GuiManager.OnPlay", "GuiManager.OnEquip");
		Assert.Equal(2, GuiManager.instance.currentPanel);
		Do("GuiManager.back", "GuiManager.OnAboutUs");
		Assert.Equal(8, GuiManager.instance.currentPanel);
		Assert.Equal("Version 1.0", GuiManager.instance.aboutUsVersionText.text);
		Do("GuiManager.OnAboutUsBack", "GuiManager.ShowSpecsPanel 1");
		Assert.Equal(0, GuiManager.instance.currentPanel);
		Assert.Equal(new[] { false, true, false }, Array.ConvertAll(GuiManager.instance.specsPanels, p => p.activeSelf));
		Do("GuiManager.SkipVideo", "GuiManager.OnStartLevel");
		Assert.False(Camera.main.GetComponent<Animator>().enabled);
		Assert.Equal(60f, Camera.main.fieldOfView);
		Assert.True(SoundManager.instance.ButtonAudioSource.isPlaying);
		Assert.True(GuiManager.instance.hintImage.activeSelf);
		Do("wait 10");
		Assert.False(GuiManager.instance.hintImage.activeSelf);
		Do("GuiManager.OnQuit");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void EscapeGoesBackFromTheShopQuitsFromTheTitleAndLeavesOtherPanels()
	{
		Start("MainMenu", "GuiManager.OnPlay");
		Assert.True(Get<GunSelection>().GunSelectionCam.activeSelf && !Get<GunSelection>().MainCam.activeSelf);
		// Escape from the gun shop returns to panel 0, on the equip panel it leaves panel 2, and
		// after About Us back it quits.
		Do("key Escape");
		Assert.Equal(0, GuiManager.instance.currentPanel);
		Do("GuiManager.OnEquip", "key Escape");
		Assert.Equal(2, GuiManager.instance.currentPanel);
		Assert.False(Engine.quit);
		Do("GuiManager.OnAboutUsBack", "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void LevelButtonsFollowTheUnlockedLevelAndLevelsLoadByNameOrIndex()
	{
		PlayerPrefs.SetInt("unlockedlevel", 1);
		Start("MainMenu");
		// An unlocked level of 1 enables the first two of three buttons; LoadLevel(2) shows
		// loading panel 11 before Level2 opens.
		Assert.Equal(new[] { true, true, false }, Array.ConvertAll(GuiManager.instance.levelButtons, b => b.interactable));
		GuiManager.instance.LoadLevel(2);
		Assert.Equal(11, GuiManager.instance.currentPanel);
		Do("wait 0.1");
		Assert.Equal("Level2", SceneManager.GetActiveScene().name);
		// Level9 is not in the build list, so the request only logs an error and the menu stays.
		Do("GuiManager.OnMainMenu", "GuiManager.LoadTerrain Level9", "wait 0.1");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Do("LevelManager.LoadLevel 3");
		Assert.Equal("Level3", SceneManager.GetActiveScene().name);
		Do("LevelManager.StartLevel");
		Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void AnInterstitialRequestedInALevelShowsOnceOnTheMenu()
	{
		string output = Start("Level1", "GuiManager.OnBegin", "GuiManager.OnPause", "GuiManager.OnMainMenu", "wait 1", "LevelManager.LoadLevel 0", "wait 1");
		// Splitting on the ad text gives two pieces exactly when it was printed once.
		Assert.Equal(2, output.Split("Advertisement shown").Length);
	}

	[Fact]
	public void TimeLeftIsTheSameOnEveryCall()
	{
		Start("MainMenu");
		DateTime now = DateTime.Now;
		// Seconds until 20:00: at 14:25, 19 − 14 = 5 hours and 60 − 25 = 35 minutes give 20100; at
		// 21:25, 43 − 21 = 22 hours.
		int hours = now.Hour <= 19 ? 19 - now.Hour : 43 - now.Hour;
		Assert.Equal(hours * 3600 + (60 - now.Minute) * 60, FindTimeLeft.instance.getTimer());
		Assert.Equal(FindTimeLeft.instance.getTimer(), FindTimeLeft.instance.getTimer());
	}

	[Fact]
	public void TheIntroPlaysForNineteenAndAHalfSecondsThenOpensTheMenu()
	{
		// At 19.4 s the intro still runs with its reply shown; by 19.6 s the menu is open and the
		// first-play pref is set.
		Start("Intro", "wait 19.4");
		Assert.True(Get<IntroAnimManager>().reply.activeSelf);
		Assert.Equal("Intro", SceneManager.GetActiveScene().name);
		Do("wait 0.2");
		Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
		Assert.Equal(1, PlayerPrefs.GetInt("fisrtplay"));
	}
}
