using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrataRen.Framework.Services.Database;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

public class ParkTests
{
	/// <summary>A new park past the tutorial, with the given gold.</summary>
	static Commands ParkWithGold(double gold)
	{
		var c = Park.New();
		foreach (Match m in Regex.Matches(Resources.Load<TextAsset>("Data/tutorial").text, "\"name\":\\s*\"([^\"]+)\""))
			GameServices.TutorialManager.SetEventDone(m.Groups[1].Value);
		while (GameServices.TutorialManager.GetCurrentTutorialStepData() != null)
			TutorialController.Instance.PublishNextEvent();
		PlayerUtils.SetCurrency("gold", gold);
		return c;
	}

	/// <summary>Taps the slot at the screen point and buys the nth ride of the list.</summary>
	static void BuyRide(Commands c, string slotPoint, int item)
	{
		c.Run("tap " + slotPoint);
		Assert.StartsWith("pressed", c.Run($"press AttractionItem#{item}/button"));
	}

	static GameEntity Entity(string id) => Contexts.sharedInstance.game.GetEntities().FirstOrDefault(e => e.hasId && e.id.value == id);
	static double Gold => PlayerUtils.GetCurrency("gold").value;
	static double Stored(GameEntity ride) => ride.currencyStorage.currencies.TryGetValue("gold", out var g) ? g.value : 0;

	// Job 1: the HUD with ride1's cost in gold, level 1, the slots, the first one purchasable.
	[Fact]
	public void NewParkOpensTheHudWithRide1sCostInGold()
	{
		var c = Park.New();
		Assert.IsType<InGameMenu>(MenuManager.GetInstance().GetCurrentMenu());
		Assert.Equal(AttractionUtils.GetPurchaseCost("ride1"), Gold);
		var screen = c.Show();
		Assert.Contains("GoldText: 10", screen);
		Assert.Contains("LevelText: 1", screen);
		Assert.Equal(6, Regex.Matches(screen, @"slot\d Slot tap").Count);
		Assert.True(Entity("slot1").isPurchasable);
		// gold just equal to ride1's cost buys it, so the slot plays its purchasable animation
		Assert.True(Commands.Views().First(v => v.entity == Entity("slot1")).view.GetComponent<SlotViewController>().slotAnimSprite.activeSelf);
	}

	// A gold listener may unbind itself while it is notified; the update still reaches the HUD.
	[Fact]
	public void GoldListenerThatUnbindsWhileNotifiedLeavesTheOthersUpdated()
	{
		var c = Park.New();
		int calls = 0;
		Action<object> listener = null;
		listener = _ => { if (++calls == 2) UIBind.Instance.Unbind("currency.gold", listener); };
		UIBind.Instance.Bind("currency.gold", listener);
		PlayerUtils.EarnCurrency("gold", 5);
		PlayerUtils.EarnCurrency("gold", 5);
		Assert.Equal(2, calls);
		Assert.Contains("GoldText: 20", c.Show());
	}

	// Job 2: a park with rides, upgrades, an attendant, a construction and a bought global upgrade
	// quits and comes back the same.
	[Fact]
	public void QuitAndRestartRestoresThePark()
	{
		var c = ParkWithGold(1000);
		PlayerUtils.SetCurrency("diamond", 100);
		BuyRide(c, "540 260", 1);
		foreach (var press in new[] { "ride1/RideUI/incomeBoostButton", "ride1/RideUI/periodBoostButton", "ride1/RideUI/automateButton",
			"automateGoldButton", "UpgradeButton", "GlobalUpgradeItem#2/buyButton", "GlobalUpgradePopup/closeButton" })
			Assert.StartsWith("pressed", c.Run("press " + press));
		BuyRide(c, "240 710", 2);
		var before = State();
		double gold = Gold, diamonds = PlayerUtils.GetCurrency("diamond").value;
		Park.Restart();
		Assert.Equal(before, State());
		Assert.InRange(Gold, gold, gold + 50);  // the attendant went on earning
		Assert.Equal(diamonds, PlayerUtils.GetCurrency("diamond").value);
	}

	/// <summary>The park's entities as text, less what moves with time or is drawn again at random.</summary>
	static string State()
	{
		var moving = new[] { "View", "Time", "Selected", "GenerateCurrency", "OfflineTime", "CurrencyStorage", "RideConstruction", "Challenge", "Prestige" };
		var game = Contexts.sharedInstance.game;
		return string.Join("\n", game.GetEntities()
			.Where(e => (e.hasId || e.hasGlobalUpgradePersistence || e.isPlayer) && !e.hasIdleCrowd)
			.Select(e => string.Join(" ", e.GetComponentIndices().Where(i => !moving.Contains(e.contextInfo.componentNames[i]))
				.Select(i => e.contextInfo.componentNames[i] + JsonConvert.SerializeObject(e.GetComponent(i)))))
			.OrderBy(s => s));
	}

	// Job 3, and can't afford -> nothing spent: with three rides placed, slot4 is bought for its cost.
	[Theory]
	[InlineData(150, true)]
	[InlineData(149, false)]
	public void TappingThePurchasableSlotBuysItWhenAffordable(double gold, bool bought)
	{
		var c = ParkWithGold(170);
		BuyRide(c, "540 260", 1);
		BuyRide(c, "240 710", 2);
		BuyRide(c, "840 1160", 3);
		var slot4 = Entity("slot4");
		Assert.True(slot4.isPurchasable && !slot4.isAvailable);
		PlayerUtils.SetCurrency("gold", gold);
		c.Run("tap 190 1860");
		Assert.Equal(bought, slot4.isAvailable);
		Assert.Equal(bought ? 0 : gold, Gold);
	}

	// Job 4 (as the tutorial plays it): the slot opens the list, the tile buys ride1: gold spent, XP, the ride on the slot.
	[Fact]
	public void BuyingRide1OnTheFirstSlotSpendsItsCostAndGivesXp()
	{
		var c = Park.New();
		c.Run("tap 540 260");
		Assert.Contains("popup AttractionPurchasePopup", c.Show());
		c.Run("press AttractionItem#1/button");
		Assert.Equal(0, Gold);
		Assert.Equal(Contexts.sharedInstance.config.levelConfig.ridePurchasedXp, Park.Player.level.xp);
		Assert.Equal("slot1", Entity("ride1").slotItem.slotId);
		Assert.DoesNotContain("AttractionPurchasePopup", c.Show());
	}

	// Rules: a ride the gold does not cover is off in the list; nothing is spent, nothing built.
	[Fact]
	public void UnaffordableRideTileBuysNothing()
	{
		var c = Park.New();
		c.Run("tap 540 260");
		PlayerUtils.SetCurrency("gold", 9);
		Assert.Contains("not interactable", c.Run("press AttractionItem#1/button"));
		Assert.Equal(9, Gold);
		Assert.Null(Entity("ride1"));
	}

	// Job 5, and the rule of timer vs ad: slot2 builds for its configured time, or at once after the ad.
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void ConstructionEndsWithItsTimerOrAtOnceByAd(bool ad)
	{
		var was = Console.Error;
		var log = new System.IO.StringWriter();
		Console.SetError(log);
		var c = ParkWithGold(50);
		BuyRide(c, "540 260", 1);
		BuyRide(c, "240 710", 2);
		Assert.Equal("ride2", Entity("ride_construction").rideConstruction.rideId);
		if (ad)
			Assert.StartsWith("pressed", c.Run("press ride_construction/rewardedButton"));
		else
		{
			c.Run("wait " + (ConfigManager.GetConfigEntity("slot2").rideConstructionCfg.time - 1));
			Assert.Null(Entity("ride2"));
			c.Run("wait 1");
		}
		Assert.Equal("slot2", Entity("ride2").slotItem.slotId);
		Assert.Null(Entity("ride_construction"));
		Console.SetError(was);
		// the ad's success is reported once it pays, and not when the construction shows
		Assert.Equal(ad ? 1 : 0, Regex.Matches(log.ToString(), "rewarded_funnel: type=ride, state=success").Count);
	}

	// Job 6: the ride fills once its period is over; the tap moves the stored gold to the player.
	[Fact]
	public void RideFillsOverItsPeriodAndTheTapCollects()
	{
		var c = ParkWithGold(10);
		BuyRide(c, "540 260", 1);
		var ride = Entity("ride1");
		c.Run("wait 1");
		Assert.Equal(0, Stored(ride));
		c.Run("wait 1");
		Assert.Equal(5, Stored(ride));
		c.Run("tap 540 260");
		Assert.Equal(5, Gold);
		Assert.Equal(0, Stored(ride));
	}

	// Rules: a manual ride holds one payout of its income (by its formula, here income level 2) however long it waits.
	[Fact]
	public void ManualRideHoldsOnePayoutOfItsIncome()
	{
		var c = ParkWithGold(15);
		BuyRide(c, "540 260", 1);
		c.Run("press ride1/RideUI/incomeBoostButton");
		var ride = Entity("ride1");
		var config = ConfigManager.GetConfigEntity("ride1").incomeConfig;
		c.Run("wait 8");
		Assert.Equal(config.value * config.modifier + config.sum, Stored(ride), 6);
		Assert.Equal(AttractionUtils.GetIncome("ride1", 2), ride.income.value, 6);
	}

	// Job 20: back from the background after two hours, an automated ride's earnings show on the popup; the ad doubles them.
	[Fact]
	public void ResumeAfterHoursShowsOfflineGainThatTheAdDoubles()
	{
		var c = ParkWithGold(100);
		BuyRide(c, "540 260", 1);
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press automateGoldButton");
		Assert.True(Entity("ride1").isAutomated);
		c.Run("pause");
		var save = GameServices.DataProvider.LoadGame();
		save.saveDate = DateTime.Now.AddHours(-2).ToString("o");
		((IWDataStore)GameServices.DB).SetString(Constants.DBKeys.SAVE_GAME, JsonConvert.SerializeObject(save), true);
		double gold = Gold;
		c.Run("resume");
		// 2 h weigh 1 h at full production and 1 h at half: 5400 s of ride1 (5 gold every 2 s).
		double gain = Gold - gold;
		Assert.InRange(gain, 13500, 13520);
		var screen = c.Show();
		Assert.Contains("popup OfflineGainPopup", screen);
		Assert.Contains("gainText: [sprite1] 13.5", screen);
		c.Run("press OfflineGainPopup/rewardedButton");
		Assert.InRange(Gold - gold, 2 * gain - 10, 2 * gain + 20);
	}

	// Rules: offline seconds weigh by the OfflineGainConfig brackets; a running visitor rush adds its overlap.
	[Theory]
	[InlineData(-5, 0, 0)]
	[InlineData(1800, 0, 1800)]
	[InlineData(7200, 0, 3600 + 3600 * 0.5)]
	[InlineData(20000, 0, 3600 + 10800 * 0.5 + 5600 * 0.25)]
	[InlineData(200000, 0, 3600 + 10800 * 0.5 + 72000 * 0.25)]
	[InlineData(5000, 1000, 3600 + 1400 * 0.5 + 1000)]
	public void OfflineTimeIsWeightedByTheConfiguredBrackets(double seconds, float rush, double expected)
	{
		ParkWithGold(0);
		if (rush > 0)
			Contexts.sharedInstance.game.CreateEntity().AddVisitorRush(2, rush);
		Assert.Equal(expected, OfflineGainSystem.CalculateOfflineTimeForRides(seconds), 1);
	}
}
