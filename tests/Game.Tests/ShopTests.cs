// Jobs 21-26, 31, 32: shop, booster pack, remove ads, ads by rules, settings, messages, main menu
// and end screens, text effects; and the store and ad rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrataRen;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds a fresh park and checks the shown screen text, the player's currencies and the
/// ad state. Because xUnit disposes the test class after every test, Dispose is the place to reset
/// the static purchase flag that some tests set.
/// </summary>
public class ShopTests : IDisposable
{
	/// <summary>
	/// These are the ad unit ids that the assertions compare AdsSdk.banner and AdsSdk.shown
	/// against. While ads are not removed, the banner holds Banner.
	/// </summary>
	const string Banner = "YOUR_BANNER_AD_UNIT_ID", Interstitial = "YOUR_INTERSTITIAL_AD_UNIT_ID";

	/// <summary>
	/// The flag is static, so a paid purchase set by one test would otherwise carry over into later
	/// tests run in the same process.
	/// </summary>
	public void Dispose() => Prime31.GoogleIAB.testPaysPurchases = false;

	/// <summary>A new park with every tutorial event done, so the HUD takes any tap.</summary>
	static Commands Open()
	{
		var c = Park.New();
		var tutorial = GameServices.TutorialManager;
		// Marks every event named in the tutorial data as done, then publishes events until no
		// current step remains, so no tutorial highlight covers the HUD buttons the tests press.
		foreach (var e in Json.Deserialize<List<TutorialEventData>>(Resources.Load<TextAsset>("Data/tutorial").text))
			tutorial.SetEventDone(e.name);
		while (tutorial.GetCurrentTutorialStepData() != null)
			TutorialController.Instance.PublishNextEvent();
		c.Run("wait 0.5");
		return c;
	}

	/// <summary>
	/// Reads 0 when the player has no diamond entry yet, so a test can assert on diamonds before
	/// any were granted.
	/// </summary>
	static double Diamonds => Park.Player.currencyStorage.currencies.TryGetValue("diamond", out var d) ? d.value : 0;
	static bool AdsRemoved => GameServices.GetService<StoreManager>().hasRemoveAds;
	/// <summary>
	/// A presented popup wins over the current menu, so the menu-type assertions check what sits on
	/// top.
	/// </summary>
	static Menu Top => MenuManager.GetInstance().GetPresentingPopup() ?? MenuManager.GetInstance().GetCurrentMenu();

	/// <summary>What the game prints (opened URLs) while running a command.</summary>
	static string Printed(Commands c, string line)
	{
		// Console.Out is swapped for a StringWriter during one command and restored in finally,
		// even if Run throws, so the opened-URL lines can be asserted.
		var was = Console.Out;
		var sw = new StringWriter();
		Console.SetOut(sw);
		try { c.Run(line); } finally { Console.SetOut(was); }
		return sw.ToString();
	}

	/// <summary>
	/// Both purchases of ShopItem#1 count toward the expected total. The paid case ends at 200
	/// diamonds and the unpaid case at 0, and neither case turns remove-ads on.
	/// </summary>
	[Theory]
	[InlineData(false, "Purchase Failure", 0)]
	[InlineData(true, "Purchase Completed", 200)]
	public void ShopBuyFailsUnpaidAndGrantsDiamondsOnlyWhenPaid(bool pays, string message, double diamonds)
	{
		var c = Open();
		Prime31.GoogleIAB.testPaysPurchases = pays;
		c.Run("press ShopButton");
		c.Run("press ShopItem#1/purchaseButton");
		Assert.Contains("text: " + message, c.Show());
		// Closing the result popup is what lets the shop item be pressed a second time.
		c.Run("press GenericPopup/button");
		c.Run("press ShopItem#1/purchaseButton");  // a consumable can be bought again
		Assert.Equal(diamonds, Diamonds);
		Assert.False(AdsRemoved);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void BoosterPackOfferSellsItsPerksAndRemoveAdsOnlyWhenPaid(bool pays)
	{
		Open();
		// Before the save date is moved back, a fresh park offers no booster pack.
		Assert.DoesNotContain("BoosterPackButton", new Commands().Show());
		// A save made three days ago offers booster_pack2 on the next start.
		((IWDataStore)GameServices.DB).SetString("savecreatedate", DateTime.Now.AddDays(-3).ToString("o"), true);
		// The restart reloads the save, so the offer is chosen from the altered creation date.
		var c = Park.Restart();
		Prime31.GoogleIAB.testPaysPurchases = pays;
		c.Run("press BoosterPackButton");
		var popup = c.Show();
		Assert.Contains("packName: Booster Pack", popup);
		Assert.Contains("text: Remove Ads", popup);
		c.Run("press BoosterPackPopup/purchaseButton");
		Assert.Contains(pays ? "text: Purchase Completed" : "text: Purchase Failure", c.Show());
		// The short wait runs frames after the purchase so its grants are in place before currency
		// and ads are checked.
		c.Run("wait 0.1");
		// A paid pack grants 600 diamonds, removes ads, clears the banner and ends the active
		// pack. An unpaid one leaves all of these as they were, with booster_pack2 still active.
		Assert.Equal(pays ? 600 : 0, Diamonds);
		Assert.Equal(pays, AdsRemoved);
		Assert.Equal(pays ? null : Banner, AdsSdk.banner);
		Assert.Equal(!pays, Contexts.sharedInstance.game.boosterPacks.activePack == "booster_pack2");
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void RemoveAdsFromSettingsHidesTheBannerForGoodOnlyWhenPaid(bool pays)
	{
		var c = Open();
		// The banner is up from the start, before any purchase.
		Assert.Equal(Banner, AdsSdk.banner);
		Prime31.GoogleIAB.testPaysPurchases = pays;
		c.Run("press SettingsButton");
		c.Run("press removeAds");
		c.Run("press RemoveAdsMenu/button");
		Assert.Contains(pays ? "RemoveAdsMenu/successContainer" : "RemoveAdsMenu/failedContainer", c.Show());
		Assert.Equal(pays, AdsRemoved);
		Assert.Equal(pays ? null : Banner, AdsSdk.banner);
		// After the restart the remove-ads state must still hold: the banner stays as it was left,
		// and the shop offers its remove-ads button only when nothing was paid.
		c = Park.Restart();
		Assert.Equal(pays ? null : Banner, AdsSdk.banner);
		c.Run("press ShopButton");
		Assert.Equal(!pays, c.Show().Contains("[ShopPopup/RemoveAdsContainer/RemoveAdsButton]"));
	}

	[Fact]
	public void RideBoughtWithinTheIntervalShowsNoInterstitialButTheBannerStays()
	{
		var c = Open();
		// Buying ride 1 spends all the starting gold. The only ad shown is the banner, because the
		// interstitial interval has not passed.
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		Assert.Equal(0, Park.Player.currencyStorage.currencies["gold"].value);
		Assert.Equal(new[] { Banner }, AdsSdk.shown);
		Assert.Equal(Banner, AdsSdk.banner);
	}

	/// <summary>interstitialCfg: shown when enabled, ads not removed and its interval has passed.</summary>
	[Theory]
	[InlineData(true, false, -1, 1)]
	[InlineData(true, false, 60, 0)]
	[InlineData(false, false, -1, 0)]
	[InlineData(true, true, -1, 0)]
	public void InterstitialFollowsItsRules(bool enabled, bool adsRemoved, float interval, int shown)
	{
		// Row one is enabled, keeps ads and has a -1 interval, so one interstitial shows. Row two
		// waits 60 seconds, row three is disabled and row four has ads removed, so each of those
		// shows none.
		Open();
		var cfg = ConfigManager.GetConfigEntity("interstitialCfg").interstitialConfig;
		cfg.enabled = enabled;
		cfg.timeLimit = interval;
		if (adsRemoved)
			GameServices.GetService<StoreManager>().BuyProduct("com.idlepark.removeads");
		GameServices.AdManager.ShowInterstitialWithRules();
		GameServices.AdManager.ShowInterstitialWithRules();  // the one loaded was used up
		// Only interstitial entries are counted, so the banner shown at start does not affect the
		// result.
		Assert.Equal(shown, AdsSdk.shown.Count(a => a == Interstitial));
	}

	[Fact]
	public void SettingsTogglesAreKeptAndLinksOpen()
	{
		var c = Open();
		c.Run("press SettingsButton");
		// Both toggles are switched off here and read back after the restart below.
		c.Run("press SettingsMenu/sound");
		c.Run("press SettingsMenu/notifications");
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=" + Application.identifier, Printed(c, "press SettingsMenu/rate"));
		var mail = Printed(c, "press contactUs");
		Assert.Contains("open url: mailto:", mail);
		Assert.Contains(GameServices.User.GetUserID(), mail);
		Assert.Contains(AppSettings.version, mail);
		c.Run("press SettingsMenu/credits");
		// Passing true includes inactive children, so the credits component is found wherever the
		// menu object sits.
		var credits = Main.Instance.menuManager.GetComponentsInChildren<CreditsMenu>(true)[0].credits;
		c.Run("wait 2");
		Assert.True(credits.gameObject.activeInHierarchy && credits.transform.position.y > -40);
		c.Run("press CreditsMenu/backButton");
		Assert.IsType<SettingsMenu>(Top);

		// After the restart the settings read OFF and audio is muted, so both toggles were saved.
		c = Park.Restart();
		c.Run("press SettingsButton");
		var show = c.Show();
		Assert.Contains("soundText: OFF", show);
		Assert.Contains("notificationText: OFF", show);
		Assert.True(GameServices.Audio.IsMuted());
	}

	[Fact]
	public void MessageShowsItsTextAndOkOrCloseDismissesIt()
	{
		var c = Open();
		// A popup with no button text and the last flag false shows nothing that can be pressed.
		UIUtils.ShowGenericPopup("Info", "Transactions in progress...", null, null, false);
		c.Run("wait 0.5");
		Assert.DoesNotContain("[GenericPopup/", c.Show());  // no way to close it
		UIUtils.ShowGenericPopup("Something went wrong", "Video failed to load.", "Okay");
		c.Run("wait 0.5");
		var show = c.Show();
		Assert.Contains("text: Video failed to load.", show);
		Assert.Contains("buttonText: Okay", show);
		c.Run("press GenericPopup/button");
		Assert.IsType<InGameMenu>(Top);
		UIUtils.ShowGenericPopup("Info", "Purchase Failure", "OK!");
		c.Run("wait 0.5");
		// The close button dismisses the popup just as the main button does.
		c.Run("press GenericPopup/closeButton");
		Assert.IsType<InGameMenu>(Top);
	}

	[Fact]
	public void MainMenuAndEndScreensLeadToTheirMenus()
	{
		var c = Open();
		// Ending the game returns to the main menu.
		Main.Instance.EndGame(true);
		c.Run("wait 0.5");
		Assert.IsType<MainMenu>(Top);
		c.Run("press MainMenu/sound");
		Assert.True(GameServices.Audio.IsMuted());
		Assert.Contains("open url: https://play.google.com/store/apps/details?id=", Printed(c, "press MainMenu/rate"));
		// The first tutorial page shows next but no previous, and previous appears after one press
		// of next.
		c.Run("press MainMenu/howToPlay");
		Assert.IsType<TutorialMenu>(Top);
		Assert.Contains("TutorialMenu/next", c.Show());
		Assert.DoesNotContain("TutorialMenu/previous", c.Show());
		c.Run("press TutorialMenu/next");
		Assert.Contains("TutorialMenu/previous", c.Show());
		c.Run("press TutorialMenu/close");
		c.Run("press MainMenu/play");
		Assert.IsType<InGameMenu>(Top);

		// Each end-screen button is tried from a freshly presented EndGameMenu, and the menu it
		// leads to is checked.
		foreach (var (button, menu) in new[] { ("replay", typeof(InGameMenu)), ("home", typeof(MainMenu)), ("howToPlay", typeof(TutorialMenu)) })
		{
			MenuManager.GetInstance().Present<EndGameMenu>();
			c.Run("wait 0.5");
			c.Run("press EndGameMenu/" + button);
			Assert.IsType(menu, Top);
		}
		// CloseAll closes every open popup and leaves the menu under them on top
		MenuManager.GetInstance().Present<InGameMenu>();
		MenuManager.GetInstance().Present<ShopPopup>();
		MenuManager.GetInstance().Present<SettingsMenu>();
		c.Run("wait 0.5");
		MenuManager.GetInstance().CloseAll();
		c.Run("wait 0.5");
		Assert.Empty(MenuManager.GetInstance().GetAllActivePopupTypes());
		Assert.IsType<InGameMenu>(Top);
		Assert.DoesNotContain("popup", c.Show());
	}

	[Fact]
	public void TextEffectsShakeCharactersAndCountNumbers()
	{
		var c = Open();
		var go = new GameObject("effects", typeof(RectTransform));
		var tmp = go.AddComponent<TextMeshProUGUI>();
		tmp.text = "SHAKE";
		go.AddComponent<VertexShakeB>();
		var number = new GameObject("number", typeof(RectTransform)).AddComponent<Text>();
		number.text = "0";
		var animated = number.gameObject.AddComponent<AnimatedText>();
		// Two frames run before SetInt, so counting starts from the shown 0.
		Commands.Frames(2);
		animated.SetInt(100);
		Commands.Frames(15);
		// Fifteen frames in, the count lies strictly between the old 0 and the target 100, and it
		// reaches 100 within half a second.
		Assert.InRange(int.Parse(number.text), 1, 99);
		c.Run("wait 0.5");
		Assert.Equal("100", number.text);
		var info = tmp.textInfo;
		// VertexShakeB has moved the mesh vertices away from those kept in the text info, so the
		// first twenty differ.
		Assert.NotEqual(info.meshInfo[0].vertices.Take(20), info.meshInfo[0].mesh.vertices.Take(20));
	}
}
