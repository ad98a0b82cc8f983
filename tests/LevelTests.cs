using UnityEngine;
using Xunit;

public class LevelTests : Play
{
	[Fact]
	public void ShootingEveryBirdOfLevel1CompletesIt()
	{
		Start("Level1", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "wait 4");
		Assert.Equal(6, GuiManager.instance.currentPanel);
		Assert.Equal(500, PlayerPrefs.GetInt("totalcurrency"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedlevel"));
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("1", GuiManager.instance.totalheadShotsRequired.text);
		Assert.Equal("2", GuiManager.instance.totalbodyShotsRequired.text);
	}

	[Fact]
	public void SaveScoreKeepsOnlyABetterKillCount()
	{
		Start("Level1", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore");
		Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("2", GuiManager.instance.highScore.text);
		Do("GuiManager.OnRestart", "GuiManager.OnBegin", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore", "wait 1", "GuiManager.Shoot", "GuiManager.SaveScore");
		Assert.Equal(2, PlayerPrefs.GetInt("highscore"));
		Assert.Equal("", GuiManager.instance.highScore.text);
	}
}
