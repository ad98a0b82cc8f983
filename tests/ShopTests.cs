/*
 * Tests the main-menu gun shop: each test seeds PlayerPrefs, starts the scene with a list of
 * GuiManager commands, then checks shop text, the buy button and saved prefs.
 */
using UnityEngine;
using Xunit;

public class ShopTests : Play
{
	[Fact]
	public void ALockedGunShowsItsPriceAndIsNeverSaved()
	{
		Start("MainMenu", "GuiManager.OnPlay", "GuiManager.SwitchGun 1");
		Assert.Equal("500", GuiManager.instance.gunPriceOnSelection.text);
		Assert.True(GuiManager.instance.buyButton.gameObject.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("gunIndex"));
		// Stepping back twice from gun 1 lands on gun 2, so the selection wraps below index 0.
		Do("GuiManager.SwitchGun -1", "GuiManager.SwitchGun -1");
		Assert.Equal(2, Get<GunHanddle>().GunIndex);
		Assert.Equal("1500", GuiManager.instance.gunPriceOnSelection.text);
	}

	[Fact]
	public void BuyingWithTooLittleCurrencyChangesNothing()
	{
		// This is one below gun 1's price of 500.
		PlayerPrefs.SetInt("totalcurrency", 499);
		Start("MainMenu", "GuiManager.SwitchGun 1", "GuiManager.BuyGun");
		Assert.Equal(499, PlayerPrefs.GetInt("totalcurrency"));
		Assert.Equal(0, PlayerPrefs.GetInt("locklevelgun1"));
		Assert.True(GuiManager.instance.buyButton.gameObject.activeSelf);
	}

	[Fact]
	public void ABoughtGunIsTheOneTheLevelsUse()
	{
		PlayerPrefs.SetInt("totalcurrency", 600);
		// The second BuyGun targets gun 2 at 1500, which the 100 left after buying gun 1 cannot
		// cover, so only gun 1 is bought.
		Start("MainMenu", "GuiManager.SwitchGun 1", "GuiManager.BuyGun", "GuiManager.SwitchGun 1", "GuiManager.BuyGun");
		Assert.Equal(100, PlayerPrefs.GetInt("totalcurrency"));
		Assert.Equal("100", GuiManager.instance.totalCurrencyOnGunSelection.text);
		Do("GuiManager.SwitchGun -1");
		Assert.False(GuiManager.instance.buyButton.gameObject.activeSelf);
		Do("GuiManager.LoadLevel 3");
		Assert.Equal(1, Get<GunHanddle>().GunIndex);
		Assert.Equal(20, Get<GunHanddle>().CurrentGun.Clip);
	}
}
