using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrataRen.MenuSystem;
using UnityEngine;
using Xunit;

public class RideTests
{
	/// <summary>A park past the tutorial with ride1 bought on slot1 (5 XP), then the given gold.</summary>
	static Commands ParkWithRide1(double gold)
	{
		Park.New();
		foreach (Match m in Regex.Matches(Resources.Load<TextAsset>("Data/tutorial").text, "\"name\":\\s*\"([^\"]+)\""))
			GameServices.TutorialManager.SetEventDone(m.Groups[1].Value);
		var c = Park.Restart();
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		PlayerUtils.EarnCurrency("gold", gold);
		return c;
	}

	static GameEntity Ride1 => Commands.Views().First(v => v.entity.hasId && v.entity.id.value == "ride1").entity;
	static double Gold => Park.Player.currencyStorage.currencies["gold"].value;
	static double Diamonds => Park.Player.currencyStorage.currencies.TryGetValue("diamond", out var d) ? d.value : 0;
	static double IncomeCost(int level) => AttractionUtils.GetIncomeUpgradeCost("ride1", level);
	static double PeriodCost(int level) => AttractionUtils.GetPeriodUpgradeCost("ride1", level);

	// Job 7: each level costs its price; the milestone level (5) doubles income, gives XP and a toast.
	[Fact]
	public void HoldingIncomeButtonBuysLevelsUpToTheMilestoneWithXpAndToast()
	{
		var c = ParkWithRide1(0);
		PlayerUtils.EarnCurrency("gold", IncomeCost(1) + IncomeCost(2) + IncomeCost(3) + IncomeCost(4) + 0.01);
		double before = Ride1.income.value;
		c.Run("hold ride1/RideUI/incomeBoostButton 1.5");
		Assert.Equal(5, Ride1.incomeLevel.value);
		Assert.Equal(0.01, Gold, 6);
		Assert.Equal(AttractionUtils.GetIncome("ride1", 5), Ride1.income.value, 6);
		Assert.True(Ride1.income.value > 2 * before);
		Assert.Equal(2, Park.Player.level.value);  // 5 XP for the ride + 5 for the milestone
		Assert.Contains("text: Income +", c.Show());
	}

	// Job 8: the speed button shortens the period until the minimum, then shows MAX and is off.
	[Fact]
	public void SpeedButtonShortensPeriodDownToTheMinimumThenMax()
	{
		var c = ParkWithRide1(1000);
		float start = Ride1.period.value;
		c.Run("press ride1/RideUI/periodBoostButton");
		Assert.True(Ride1.period.value < start);
		c.Run("hold ride1/RideUI/periodBoostButton 3");
		float min = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost.minimumPeriod;
		Assert.Equal(min, Ride1.period.value);
		int level = Ride1.periodLevel.value;
		double gold = Gold;
		var screen = c.Show();
		Assert.Contains("RideUI/periodBoostCost: MAX", screen);
		Assert.Contains("[ride1/RideUI/periodBoostButton] (off)", screen);
		Assert.Contains("not interactable", c.Run("press ride1/RideUI/periodBoostButton"));
		Assert.Equal(level, Ride1.periodLevel.value);
		Assert.True(Gold >= gold);
	}

	// Job 9: the attendant collects by itself and the HUD's gold per second rises.
	[Fact]
	public void HiringAnAttendantWithGoldAutomatesTheRide()
	{
		var c = ParkWithRide1(AttractionUtils.GetAutomateCost("ride1"));
		Assert.Contains("GoldInfoText: 0/s", c.Show());
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press ride1/RideUI/automateGoldButton");
		Assert.True(Ride1.isAutomated);
		Assert.Equal("attendant1", Ride1.attendant.id);
		Assert.Equal(0, Gold, 6);
		c.Run("wait 3");
		Assert.True(Gold >= Ride1.income.value);
		Assert.DoesNotContain("GoldInfoText: 0/s", c.Show());
	}

	// Job 10: the gold upgrade draws a special attendant, shown on the wheel once it stops.
	[Fact]
	public void AttendantUpgradeDrawsASpecialAttendantShownOnTheWheel()
	{
		var c = ParkWithRide1(AttractionUtils.GetAutomateCost("ride1"));
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press ride1/RideUI/automateGoldButton");
		double cost = ConfigManager.GetConfigEntity("ride1").automateUpgradeCost.value;
		PlayerUtils.EarnCurrency("gold", cost);
		c.Run("press ride1/RideUI/automateButton");
		double gold = Gold;
		c.Run("press ride1/RideUI/attendantUpgradeButton");
		var attendant = Ride1.attendant;
		Assert.NotEqual("attendant1", attendant.id);
		Assert.Equal(1, attendant.boughtCount);
		Assert.True(Gold <= gold - cost + Ride1.income.value);
		Assert.IsType<AttendantWheelPopup>(Main.Instance.menuManager.GetPresentingPopup());
		Assert.DoesNotContain("attendantId:", c.Show());
		CloseWheel(c);
	}

	/// <summary>Waits for the wheel to stop on the ride's attendant, checks what it shows and closes it.</summary>
	static void CloseWheel(Commands c)
	{
		for (int i = 0; i < 40 && !c.Show().Contains("okButton]"); i++)
			c.Run("wait 0.5");
		var info = ConfigManager.GetConfigEntity(Ride1.attendant.id).info;
		var screen = c.Show();
		Assert.Contains("attendantId: " + info.title, screen);
		Assert.Contains("boostInfo: " + info.description.Replace("*x*", ((int)(Ride1.attendant.effectValue * 100)).ToString()), screen);
		Assert.Contains("pressed", c.Run("press AttendantWheelPopup/okButton"));
		Assert.Null(Main.Instance.menuManager.GetPresentingPopup());
	}

	// Job 14: XP from a ride purchase and a speed milestone reaches level 2: diamonds and a toast.
	[Fact]
	public void XpFromPlayLevelsUpWithDiamondsAndAToast()
	{
		var c = ParkWithRide1(PeriodCost(1) + PeriodCost(2) + PeriodCost(3) + PeriodCost(4) + 0.01);
		Assert.Equal(1, Park.Player.level.value);
		c.Run("hold ride1/RideUI/periodBoostButton 1.5");
		Assert.Equal(5, Ride1.periodLevel.value);
		Assert.Equal(2, Park.Player.level.value);
		Assert.Equal(PlayerUtils.GetDiamondBonusForLevel(2), Diamonds);
		var screen = c.Show();
		Assert.Contains("LevelText: 2", screen);
		Assert.Contains("title: Level up!", screen);
	}

	// Job 15: each boost press adds the click boost's seconds to every ride's timer.
	[Fact]
	public void BoostPressAddsSecondsOfProductionToTheRides()
	{
		var c = ParkWithRide1(0);
		float timer = Ride1.generateCurrency.timer;
		c.Run("press BoostButton");
		Assert.Equal(timer + 20 / 60f + AttractionUtils.GetClickBoost(), Ride1.generateCurrency.timer, 3);
	}

	// Rules: a level costs value * modifier^(level-1); without the gold nothing is spent.
	[Theory]
	[InlineData("incomeBoostButton")]
	[InlineData("periodBoostButton")]
	public void UpgradeCostsRiseByLevelAndShortGoldBuysNothing(string button)
	{
		bool income = button == "incomeBoostButton";
		double Cost(int level) => income ? IncomeCost(level) : PeriodCost(level);
		int Level() => income ? Ride1.incomeLevel.value : Ride1.periodLevel.value;
		var config = ConfigManager.GetConfigEntity("ride1");
		double value = income ? config.incomeUpgradeCost.value : config.periodUpgradeCost.value;
		double modifier = income ? config.incomeUpgradeCost.modifier : config.periodUpgradeCost.modifier;
		Assert.Equal(value * modifier * modifier, Cost(3), 9);
		var c = ParkWithRide1(Cost(1) + Cost(2) - 0.01);
		c.Run("press ride1/RideUI/" + button);
		Assert.Equal(2, Level());
		c.Run("press ride1/RideUI/" + button);
		Assert.Equal(2, Level());
		Assert.Equal(Cost(2) - 0.01, Gold, 6);
	}

	// Rules: income and period at a level, with the milestone boosts of upgradeBoost.
	[Fact]
	public void IncomeAndPeriodFollowTheirFormulasAndMilestones()
	{
		ParkWithRide1(0);
		var config = ConfigManager.GetConfigEntity("ride1");
		var boost = Contexts.sharedInstance.config.upgradeBoostEntity.upgradeBoost;
		var ic = config.incomeConfig;
		Assert.Equal(ic.value * Math.Pow(ic.modifier, 3) + 3 * ic.sum, AttractionUtils.GetIncome("ride1", 4), 6);
		Assert.Equal((ic.value * Math.Pow(ic.modifier, 4) + 4 * ic.sum) * boost.incomeModifiers[0], AttractionUtils.GetIncome("ride1", 5), 6);
		var pc = config.periodConfig;
		Assert.Equal(pc.value / Math.Pow(pc.modifier, 4) * boost.periodModifiers[0], AttractionUtils.GetPeriod("ride1", 5), 4);
		Assert.Equal(boost.minimumPeriod, AttractionUtils.GetPeriod("ride1", 40));
	}

	// Rules: the automate button without the gold neither spends nor automates.
	[Fact]
	public void HiringWithoutEnoughGoldDoesNothing()
	{
		var c = ParkWithRide1(AttractionUtils.GetAutomateCost("ride1") - 1);
		c.Run("press ride1/RideUI/automateButton");
		Assert.Contains("not interactable", c.Run("press ride1/RideUI/automateGoldButton"));
		Assert.False(Ride1.isAutomated);
		Assert.Equal(AttractionUtils.GetAutomateCost("ride1") - 1, Gold, 6);
	}

	// Rules: each attendant scales what its description names, and nothing else.
	[Theory]
	[InlineData("attendant2", true, false, false, false)]
	[InlineData("attendant3", false, true, false, false)]
	[InlineData("attendant4", false, false, true, false)]
	[InlineData("attendant5", false, false, false, true)]
	[InlineData("attendant6", true, true, false, false)]
	public void AttendantScalesWhatItNames(string id, bool incomeCost, bool periodCost, bool income, bool period)
	{
		var c = ParkWithRide1(0);
		AttractionUtils.AddAttendant(Ride1, id);
		c.Run("wait 0.1");
		double f = Ride1.attendant.effectValue;
		Assert.NotEqual(1, f);
		Assert.Equal(IncomeCost(1) * (incomeCost ? f : 1), AttractionUtils.GetIncomeUpgradeCostOfEntity(Ride1), 6);
		Assert.Equal(PeriodCost(1) * (periodCost ? f : 1), AttractionUtils.GetPeriodUpgradeCostOfEntity(Ride1), 6);
		Assert.Equal(AttractionUtils.GetIncome("ride1", 1) * (income ? f : 1), Ride1.income.value, 6);
		Assert.Equal(AttractionUtils.GetPeriod("ride1", 1) * (period ? f : 1), Ride1.period.value, 4);
	}

	// Rules: attendant7 adds its share of every boost press on top of the boost.
	[Fact]
	public void Attendant7AddsItsShareOfEachBoost()
	{
		var c = ParkWithRide1(0);
		AttractionUtils.AddAttendant(Ride1, "attendant7");
		CloseWheel(c);
		c.Run("tap 540 260");  // collects the full ride, so its timer runs again
		float timer = Ride1.generateCurrency.timer;
		c.Run("press BoostButton");
		float boost = AttractionUtils.GetClickBoost();
		Assert.Equal(timer + 20 / 60f + boost * (1 + (float)Ride1.attendant.effectValue), Ride1.generateCurrency.timer, 3);
	}

	// Rules: a diamond re-roll costs diamondCost + diamondScaler^boughtCount; short diamonds buy nothing.
	[Fact]
	public void DiamondRerollCostGrowsWithAttendantsBought()
	{
		var c = ParkWithRide1(AttractionUtils.GetAutomateCost("ride1"));
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press ride1/RideUI/automateGoldButton");
		AttractionUtils.SelectAttendant(Ride1);
		CloseWheel(c);
		var cost = ConfigManager.GetConfigEntity("ride1").automateUpgradeCost;
		double reroll = cost.diamondCost + Math.Pow(cost.diamondScaler, 1);
		PlayerUtils.EarnCurrency("diamond", reroll);
		c.Run("press ride1/RideUI/automateButton");
		Assert.Contains("pressed", c.Run("press ride1/RideUI/attendantRerollDiamondButton"));
		Assert.Equal(2, Ride1.attendant.boughtCount);
		Assert.Equal(0, Diamonds, 6);
		CloseWheel(c);
		PlayerUtils.EarnCurrency("diamond", cost.diamondCost + Math.Pow(cost.diamondScaler, 2) - 1);
		c.Run("press ride1/RideUI/automateButton");
		Assert.Contains("not interactable", c.Run("press ride1/RideUI/attendantRerollDiamondButton"));
		Assert.Equal(2, Ride1.attendant.boughtCount);
	}

	// Rules: XP overflows across levels (10, then 20 XP), each paying its diamonds; the curve stops at xpStopLevel.
	[Fact]
	public void XpOverflowsAcrossLevelsAndTheCurveStops()
	{
		ParkWithRide1(0);
		var lc = Contexts.sharedInstance.config.levelConfig;
		Assert.Equal(10, PlayerUtils.GetRequiredXpForLevel(2));
		Assert.Equal(Mathf.RoundToInt(lc.baseXp * lc.xpModifier + lc.xpSum), PlayerUtils.GetRequiredXpForLevel(3));
		Assert.Equal(PlayerUtils.GetRequiredXpForLevel(lc.xpStopLevel), PlayerUtils.GetRequiredXpForLevel(lc.xpStopLevel + 5));
		Assert.Equal(lc.baseDiamond * lc.diamondModifier + lc.diamondSum, PlayerUtils.GetDiamondBonusForLevel(3), 4);
		PlayerUtils.AddXp(PlayerUtils.GetRequiredXpForLevel(2) - 5 + PlayerUtils.GetRequiredXpForLevel(3) + 3);
		Assert.Equal(3, Park.Player.level.value);
		Assert.Equal(3, Park.Player.level.xp);
		Assert.Equal(PlayerUtils.GetDiamondBonusForLevel(2) + PlayerUtils.GetDiamondBonusForLevel(3), Diamonds, 4);
	}
}
