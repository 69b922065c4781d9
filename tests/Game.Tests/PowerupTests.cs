using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using BrataRen.MenuSystem;
using UnityEngine;
using Xunit;

public class PowerupTests
{
	/// <summary>A park past the tutorial; with a ride, ride1 is bought on slot1 (its cost is the starting gold).</summary>
	static Commands NewPark(bool ride = true)
	{
		Park.New();
		foreach (Match m in Regex.Matches(Resources.Load<TextAsset>("Data/tutorial").text, "\"name\":\\s*\"([^\"]+)\""))
			GameServices.TutorialManager.SetEventDone(m.Groups[1].Value);
		var c = Park.Restart();
		if (ride)
			BuyRide1(c);
		return c;
	}

	static void BuyRide1(Commands c)
	{
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
	}

	static GameContext Game => Contexts.sharedInstance.game;
	static GameEntity Ride1 => Commands.Views().Select(v => v.entity).FirstOrDefault(e => e.hasId && e.id.value == "ride1");
	static double Gold => Park.Player.currencyStorage.currencies["gold"].value;
	static double Diamonds => Park.Player.currencyStorage.currencies.TryGetValue("diamond", out var d) ? d.value : 0;
	static Menu Screen => MenuManager.GetInstance().GetCurrentMenu();

	// Job 16: the ad starts a rush that doubles income; the HUD shows its time left.
	[Fact]
	public void VisitorRushAdDoublesIncomeWithItsTimeOnTheHud()
	{
		var c = NewPark();
		c.Run("press VisitorRushButton");
		Assert.Equal("pressed VisitorRushPopup/rewardedButton\n", c.Run("press VisitorRushPopup/rewardedButton"));
		Assert.Equal(10, Ride1.income.value);
		var show = c.Show();
		Assert.Contains("visitorRushText: 1h59m", show);
		Assert.Contains("IncomePercentage: [gold]x2", show);
	}

	// Each ad adds two hours; above 23 hours left the ad is refused; when the time is out income is back.
	[Fact]
	public void VisitorRushAdsAddTwoHoursUpTo23HoursLeftThenTheRushEnds()
	{
		var c = NewPark();
		c.Run("press VisitorRushButton");
		c.Run("press VisitorRushPopup/rewardedButton");
		c.Run("press VisitorRushPopup/rewardedButton");
		var rush = Game.visitorRush;
		Assert.InRange(rush.timer, 14399, 14400);
		rush.timer = 82801;
		c.Run("press VisitorRushPopup/rewardedButton");
		Assert.Contains("Visitor rush cannot exceed 24 hours.", c.Show());
		Assert.InRange(rush.timer, 82800, 82801);
		rush.timer = 0.1f;
		c.Run("wait 0.5");
		Assert.False(Game.hasVisitorRush);
		Assert.Equal(5, Ride1.income.value);
	}

	/// <summary>Seconds a ride's timer moves over one boost press (the press and the frames after it).</summary>
	static float BoostPress(Commands c)
	{
		float before = Ride1.generateCurrency.timer;
		c.Run("press BoostButton");
		return Ride1.generateCurrency.timer - before;
	}

	const float PressFrames = 20 / 60f;

	// Job 17: the ad gives a boost to claim; while it runs each boost tap gives twice the seconds.
	[Fact]
	public void BoostPowerupClaimedAfterTheAdDoublesBoostTaps()
	{
		var c = NewPark(ride: false);
		c.Run("press BoostPowerupButton");
		c.Run("press BoostPowerupPopup/rewardedButton");
		Assert.Equal("pressed BoostPowerupPopup/claimButton\n", c.Run("press BoostPowerupPopup/claimButton"));
		c.Run("press BoostPowerupPopup/closeButton");
		BuyRide1(c);
		Assert.Equal(PressFrames + 0.2f * 2, BoostPress(c), 3);
		Assert.Contains("boostPowerupTimeText: 00:2", c.Show());
	}

	// A second claim extends the running boost by the configured duration; when it is out taps are single again.
	[Fact]
	public void ASecondBoostPowerupAddsItsDurationAndTheBoostEnds()
	{
		var c = NewPark();
		float duration = ConfigManager.GetConfigEntity("boostPowerup").powerUpConfig.duration;
		c.Run("press BoostPowerupButton");
		c.Run("press BoostPowerupPopup/rewardedButton");
		c.Run("press BoostPowerupPopup/claimButton");
		float left = Game.boostPowerup.timer;
		c.Run("press BoostPowerupPopup/rewardedButton");
		c.Run("press BoostPowerupPopup/claimButton");
		Assert.Equal(left + duration - 2 * PressFrames, Game.boostPowerup.timer, 2);
		Assert.Equal(0, Game.activateBoostPowerup.value);
		c.Run("press BoostPowerupPopup/closeButton");
		c.Run($"wait {2 * duration}");
		Assert.False(Game.hasBoostPowerup);
		c.Run("tap 540 260");
		Assert.Equal(PressFrames + 0.2f, BoostPress(c), 3);
	}

	/// <summary>ride1 with an attendant: 5 gold every 2 s.</summary>
	static Commands AutomatedPark(Commands c = null)
	{
		c ??= NewPark();
		PlayerUtils.EarnCurrency("gold", AttractionUtils.GetAutomateCost("ride1"));
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press automateGoldButton");
		Assert.True(Ride1.isAutomated);
		return c;
	}

	// Job 18: fast forward is offered only with idle income; after the ad, claim shows the animation
	// counting down, earns the configured time of income, goes back to the HUD and starts the cooldown.
	[Fact]
	public void FastForwardEarnsItsDurationOfIncomeThenCoolsDown()
	{
		var c = NewPark();
		Assert.Equal("InGameMenu/FastForwardContainer/FastForwardButton: not active\n", c.Run("press FastForwardButton"));
		AutomatedPark(c);
		c.Run("press FastForwardButton");
		c.Run("press FastForwardPopup/rewardedButton");
		double before = Gold;
		c.Run("press FastForwardPopup/claimButton");
		Assert.IsType<FastForwardAnimationPopup>(Screen);
		Assert.Contains("countdownText: 09:2", c.Show());
		c.Run("wait 5");
		Assert.IsType<InGameMenu>(Screen);
		float duration = ConfigManager.GetConfigEntity("fastForward").powerUpConfig.duration;
		Assert.InRange(Gold - before, duration * 2.5, (duration + 10) * 2.5);
		c.Run("press FastForwardButton");
		var show = c.Show();
		Assert.Contains("[FastForwardPopup/rewardedButton] (off)", show);
		Assert.Contains("countdownText: 00:5", show);
	}

	// The cooldown is the configured time; then fast forward can be had again.
	[Fact]
	public void FastForwardIsOfferedAgainWhenItsCooldownIsOut()
	{
		var c = AutomatedPark();
		c.Run("press FastForwardButton");
		c.Run("press FastForwardPopup/rewardedButton");
		c.Run("press FastForwardPopup/claimButton");
		c.Run("wait 5");
		float cooldown = ConfigManager.GetConfigEntity("fastForward").powerUpConfig.cooldown;
		c.Run($"wait {cooldown - 1}");
		Assert.True(Game.hasFastForward);
		c.Run("wait 1");
		Assert.False(Game.hasFastForward);
		c.Run("press FastForwardButton");
		Assert.Contains("[FastForwardPopup/rewardedButton]\n", c.Show());
	}

	static List<PerkData> Perks(params string[] ids) => ids.Select(id => new PerkData { id = id }).ToList();

	// Job 19: the ad unlocks prestige early; one perk picked; the park is reset, the perk kept, the recap shown.
	[Fact]
	public void PrestigeUnlockedByAdWithOnePerkResetsTheParkAndKeepsThePerk()
	{
		var c = NewPark();
		c.Run("press PrestigeButton");
		Assert.Contains("[PrestigePopup/prestigeButton] (off)", c.Show());
		c.Run("press PrestigePopup/rewardedButton");
		Park.Player.prestige.selectedPerks = Perks("perk_income", "perk_energy");
		c.Run("press PrestigePopup/prestigeButton");
		c.Run("wait 1");
		var culture = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
		culture.NumberFormat.NumberDecimalSeparator = ",";  // a device that writes 0,25 still reads the config's 0.25
		culture.NumberFormat.NumberGroupSeparator = ".";
		var was = System.Globalization.CultureInfo.CurrentCulture;
		System.Globalization.CultureInfo.CurrentCulture = culture;
		try { c.Run("press Perk#1/selectButton"); }
		finally { System.Globalization.CultureInfo.CurrentCulture = was; }
		var show = c.Show();
		Assert.Contains("popup PrestigeCompletedPopup\n    text: Income +25%", show.Replace("\r", ""));
		Assert.Null(Ride1);
		Assert.True(Game.GetGroup(GameMatcher.Slot).GetEntities().First(s => s.id.value == "slot1").isPurchasable);
		Assert.Equal(AttractionUtils.GetPurchaseCost("ride1"), Gold);
		Assert.Equal(1, Park.Player.prestige.count);
		Assert.Equal(1.25, AttractionUtils.GetGlobalIncomeBoostValue(), 6);
		Assert.Equal(0.2f, AttractionUtils.GetClickBoost(), 6);
		c.Run("press PrestigeCompletedPopup/background");
		c.Run("wait 1");
		Assert.IsType<InGameMenu>(Screen);
		Assert.Empty(MenuManager.GetInstance().GetAllActivePopupTypes());
	}

	// Diamonds are (log2(income level x period level) x worth)^0.5, the permanent gold boost their
	// square root in percent; both and the perks (both by the ad) stay after a restart.
	[Fact]
	public void PrestigePaysDiamondsAndAGoldBoostKeptWithBothAdPerksAfterRestart()
	{
		var c = NewPark();
		PlayerUtils.EarnCurrency("gold", 20);
		for (int i = 0; i < 3; i++)
			c.Run("press ride1/RideUI/incomeBoostButton");
		Assert.Equal(4, Ride1.incomeLevel.value);
		Park.Player.prestige.goldAmount = 1800;
		c.Run("wait 0.1");
		c.Run("press PrestigeButton");
		Assert.Contains("diamondText: 60 diamonds", c.Show());
		Assert.Contains("goldBoostText: 7.75% gold boost", c.Show());
		Park.Player.prestige.selectedPerks = Perks("perk_income", "perk_energy");
		c.Run("press PrestigePopup/prestigeButton");
		c.Run("press PickPerkPopup/rewardedButton");
		double levelUp = Enumerable.Range(2, Park.Player.level.value - 1).Sum(PlayerUtils.GetDiamondBonusForLevel);
		Assert.Equal(60 + levelUp, Diamonds, 6);
		Park.Restart();
		Assert.Equal(60 + levelUp, Diamonds, 6);
		Assert.Equal(1 + 0.25 + Math.Sqrt(60) / 100, AttractionUtils.GetGlobalIncomeBoostValue(), 6);
		Assert.Equal(0.2f * 1.5f, AttractionUtils.GetClickBoost(), 6);
	}

	// Prestige needs worth above reqStart x reqMod^count and its cooldown (time) out after the last one.
	[Theory]
	[InlineData(0, 999, 0, false)]
	[InlineData(0, 1001, 0, true)]
	[InlineData(1, 9999, 0, false)]
	[InlineData(1, 10001, 1, false)]
	[InlineData(1, 10001, 0, true)]
	public void PrestigeIsAvailableAboveTheRequirementOnceTheCooldownIsOut(int count, double worth, float timer, bool available)
	{
		var c = NewPark(ride: false);
		var prestige = Park.Player.prestige;
		prestige.count = count;
		prestige.goldAmount = worth;
		prestige.timer = timer;
		c.Run("wait 0.5");
		Assert.Equal(available, prestige.isAvailable);
	}

	// Tiers are drawn by start x mod^(prestiges + 1) within start..end: the top tier grows with
	// prestiges; the two perks offered differ; the slot perk waits for more rides than the park has.
	[Fact]
	public void PerkTiersFavourTheTopTierAfterPrestigesAndOfferTwoDifferentPerks()
	{
		NewPark(ride: false);
		var top = ConfigManager.GetConfigEntity("perk_tier3").perkTier.perks;
		int TopDraws(int prestiges)
		{
			Park.Player.prestige.count = prestiges;
			UnityEngine.Random.InitState(7);
			int n = 0;
			for (int i = 0; i < 500; i++)
			{
				var first = PerkUtils.GetRandomPrestigePerk();
				var second = PerkUtils.GetRandomPrestigePerk(first);
				Assert.NotEqual(first.id, second.id);
				Assert.NotEqual("perk_slot", first.id);
				n += top.Contains(first.id) ? 1 : 0;
			}
			return n;
		}
		Assert.InRange(TopDraws(0), 10, 50);    // 4 of 69
		Assert.InRange(TopDraws(10), 70, 110);  // 20 of 110
		// a tier left with one perk: the perk after that one comes from another tier
		ConfigManager.GetConfigEntity("perk_tier3").perkTier.perks = new List<string> { "perk_gold_big" };
		var previous = new PerkData { id = "perk_gold_big" };
		var draws = System.Threading.Tasks.Task.Run(() => Enumerable.Range(0, 100).Select(_ => PerkUtils.GetRandomPrestigePerk(previous).id).ToList());
		Assert.True(draws.Wait(10000));
		Assert.DoesNotContain("perk_gold_big", draws.Result);
	}
}
