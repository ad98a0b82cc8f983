using System;
using System.IO;
using UnityEngine;
using Velnotia.CrossPromo;
using Xunit;

public class PromoTests : Play
{
	readonly string server = Directory.CreateTempSubdirectory().FullName;
	string Descriptor { get { return Path.Combine(server, "descriptor.json"); } }

	// The promo server's descriptor and icon, reached by file://.
	public PromoTests()
	{
		// A four-byte icon; the test later finds these same four bytes in the loaded texture.
		File.WriteAllBytes(Path.Combine(server, "icon.png"), new byte[] { 137, 80, 78, 71 });
		File.WriteAllText(Descriptor, "{ \"IsEnabled\": true, \"App-Android\": { \"AppTitle\": \"Other\", \"Id\": \"com.example.other\", \"IconUrl\": \""
			+ new Uri(Path.Combine(server, "icon.png")).AbsoluteUri + "\" }, \"FrameColor\": \"#FF8000\", \"NewTextColor\": \"00FF00\", \"PlayBtnColor\": \"#0000FF\", \"PlayBtnTextColor\": \"#808080\" }");
		Environment.SetEnvironmentVariable("PROMO_URL", new Uri(Descriptor).AbsoluteUri);
	}

	/// <summary>
	/// Clears both shown-once flags so each menu visit may show the windows again, then gives them
	/// half a second to load.
	/// </summary>
	static void Menu()
	{
		CrossPromoController.AdShown = CrossPromoControllerNew.AdShown = false;
		Start("MainMenu", "wait 0.5");
	}

	[Fact]
	public void BothWindowsShowTheDescriptorsColoursThenComeFromTheCache()
	{
		Menu();
		CrossPromoController promo = Get<CrossPromoController>();
		CrossPromoControllerNew promoNew = Get<CrossPromoControllerNew>();
		Assert.True(promo.PromoWindow.activeSelf && promoNew.PromoWindow.activeSelf);
		// Hex channels map to n / 255: 80 is 128, and 128 / 255 gives 0.502; NewTextColor has no #
		// and still reads as green.
		Assert.Equal("RGBA(1.000, 0.502, 0.000, 1.000)", promo.FrameImage.color.ToString());
		Assert.Equal("RGBA(0.000, 1.000, 0.000, 1.000)", promo.NewTextImage.color.ToString());
		Assert.Equal("RGBA(0.000, 0.000, 1.000, 1.000)", promo.PlayBtn.image.color.ToString());
		Assert.Equal("RGBA(0.502, 0.502, 0.502, 1.000)", promo.PlayBtnText.color.ToString());
		Assert.Equal("RGBA(1.000, 0.502, 0.000, 1.000)", promoNew.FrameImage.color.ToString());
		Assert.Equal("RGBA(0.000, 1.000, 0.000, 1.000)", promoNew.NewTextImage.color.ToString());
		Assert.Equal(4, promo.PromoImage.sprite.texture.data.Length);
		Assert.Equal(DateTime.Now.Day, PlayerPrefs.GetInt("Cached_date"));

		// With the descriptor deleted, both windows still show, served from the cache.
		File.Delete(Descriptor);
		Menu();
		Assert.True(Get<CrossPromoController>().PromoWindow.activeSelf && Get<CrossPromoControllerNew>().PromoWindow.activeSelf);

		// An image file 25 hours old is dropped and the new window stays hidden.
		File.SetLastWriteTimeUtc(Utils.GetImagePath(), DateTime.UtcNow.AddHours(-25));
		Menu();
		Assert.False(File.Exists(Utils.GetImagePath()) || Get<CrossPromoControllerNew>().PromoWindow.activeSelf);

		File.WriteAllBytes(Utils.GetImagePath(), new byte[] { 1 });
		Environment.SetEnvironmentVariable("PROMO_DELETE_FILE", "1");
		Menu();
		Assert.False(File.Exists(Utils.GetImagePath()));
	}

	[Fact]
	public void CloseAndPlayButtonsAndAnInstalledApp()
	{
		Menu();
		Do("CrossPromoControllerNew.OnCloseButtonClick");
		Assert.False(Get<CrossPromoControllerNew>().PromoWindow.activeSelf);
		// Only the new controller adds a referrer to the store link; the old one's printed line
		// ends right after the id.
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.other&referrer=utm_source", Do("CrossPromoControllerNew.on_play_btn_click"));
		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.other\n", Do("CrossPromoController.on_play_btn_click"));

		// With the advertised app among the installed packages, the new window is not shown.
		Environment.SetEnvironmentVariable("INSTALLED_PACKAGES", "com.example.game,com.example.other");
		Menu();
		Assert.False(Get<CrossPromoControllerNew>().PromoWindow.activeSelf);
	}

	[Fact]
	public void ADescriptorThatFailsOrIsDisabledShowsNothing()
	{
		File.WriteAllText(Descriptor, File.ReadAllText(Descriptor).Replace("true", "false"));
		Menu();
		Assert.False(Get<CrossPromoController>().PromoWindow.activeSelf || Get<CrossPromoControllerNew>().PromoWindow.activeSelf);

		Environment.SetEnvironmentVariable("PROMO_URL", new Uri(Path.Combine(server, "missing.json")).AbsoluteUri);
		Menu();
		Assert.False(Get<CrossPromoController>().PromoWindow.activeSelf || CrossPromoController.AdShown || CrossPromoControllerNew.AdShown);
	}
}
