/*
 * Tests global upgrades, daily upgrade offers, challenges and toasts on a park past the tutorial
 * with ride1 bought. ParkWithRide1 builds that park and then sets exact gold and diamonds.
 * OnlyChance forces a weighted generator's next pick, and DailyOffer and Challenge use it by
 * destroying the current entities and running frames so the generators replace them. Assertions
 * read entity components, player currency and level, and the command screen text, whose upgrade
 * rows Rows counts.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BrataRen.Tutorial;
using UnityEngine;
using Xunit;

public class UpgradeTests
{
	/// <summary>A park past the tutorial with ride1 bought on slot1, then the given gold and diamonds.</summary>
	static Commands ParkWithRide1(double gold, double diamonds = 0)
	{
		var c = Park.New();
		// A regex pulls each "name" value out of the tutorial JSON, and every such event is marked
		// done. Events are then published until no step remains, so nothing covers the HUD.
		foreach (Match m in Regex.Matches(Resources.Load<TextAsset>("Data/tutorial").text, "\"name\":\\s*\"([^\"]+)\""))
			GameServices.TutorialManager.SetEventDone(m.Groups[1].Value);
		while (GameServices.TutorialManager.GetCurrentTutorialStepData() != null)
			TutorialController.Instance.PublishNextEvent();
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		// Currencies are set after the ride is bought, so the given amounts are exact whatever the
		// ride cost.
		PlayerUtils.SetCurrency("gold", gold);
		PlayerUtils.SetCurrency("diamond", diamonds);
		return c;
	}

	static GameEntity Ride1 => Commands.Views().First(v => v.entity.hasId && v.entity.id.value == "ride1").entity;
	static double Gold => PlayerUtils.GetCurrency("gold").value;
	static double Diamonds => PlayerUtils.GetCurrency("diamond").value;
	/// <summary>
	/// One buy button is counted per global upgrade row shown on screen.
	/// </summary>
	static int Rows(string screen) => Regex.Matches(screen, @"GlobalUpgradeItem#\d+/buyButton").Count;
	static GameContext Game => Contexts.sharedInstance.game;

	/// <summary>The next pick of a weighted generator is the given id: its chance alone is left.</summary>
	static void OnlyChance(System.Collections.Generic.Dictionary<string, int> chances, string id)
	{
		// The given id's weight becomes 10 and every other becomes 0. For example, {a:3, b:5} with
		// id b becomes {a:0, b:10}, so a weighted pick can only return b.
		foreach (var key in chances.Keys.ToList())
			chances[key] = key == id ? 10 : 0;
	}

	/// <summary>The current offer goes and the next one is the given daily upgrade.</summary>
	static GameEntity DailyOffer(Commands c, string id)
	{
		OnlyChance(Game.dailyUpgradeGenerator.upgradeChances, id);
		// Destroying the current offer and running a tenth of a second lets the generator create
		// the next offer, which OnlyChance has fixed.
		UpgradeUtils.GetDailyUpgradeEntity().isDestroy = true;
		c.Run("wait 0.1");
		return UpgradeUtils.GetDailyUpgradeEntity();
	}

	/// <summary>The slate is drawn again with the given challenge in it, as after removing each by ad.</summary>
	static GameEntity Challenge(string id)
	{
		// Every challenge on the slate is destroyed, and an entity with Time 0 and NewChallenge 0
		// is created in its place. Two frames then run so the new challenges are drawn, and Single
		// expects exactly one of them to have the given id.
		OnlyChance(Game.challengeGenerator.challengeChances, id);
		foreach (var challenge in ChallengeUtils.GetChallenges())
		{
			challenge.isDestroy = true;
			var next = Game.CreateEntity();
			next.AddTime(0);
			next.AddNewChallenge(0);
		}
		Commands.Frames(2);
		return ChallengeUtils.GetChallenges().Single(e => e.id.value == id);
	}

	// Job 11: the popup opens with four rows; gold buys a gold row and diamonds a diamond row, each with its effect and XP.
	[Fact]
	public void GoldAndDiamondTabsSpendTheirCurrencyApplyTheEffectAndGiveXp()
	{
		// 39 gold buys exactly the second gold row, and 10 diamonds buy exactly the first diamond
		// row.
		var c = ParkWithRide1(39, 10);
		double income = Ride1.income.value;
		c.Run("press UpgradeButton");
		Assert.Equal(4, Rows(c.Show()));
		Assert.StartsWith("pressed", c.Run("press GlobalUpgradeItem#2/buyButton"));  // More income +25% for 39 gold
		Assert.Equal(0, Gold);
		// A 25% raise, so an income of 4 would become 5.
		Assert.Equal(income * 1.25, Ride1.income.value, 6);
		Assert.Equal(5 + 3, Park.Player.level.xp);  // ride1 gave 5
		c.Run("press DiamondUpgradesTab");
		Assert.Contains("GlobalUpgradeItem#1/cost: 10 [diamond]", c.Show());
		c.Run("press GlobalUpgradeItem#1/buyButton");  // Stronger boost +100% for 10 diamonds
		Assert.Equal(0.4f, AttractionUtils.GetClickBoost(), 5);
		Assert.Equal((2, 3), (Park.Player.level.value, Park.Player.level.xp));  // 8 + 5 passes level 2 at 10
		// All 10 diamonds were spent, so the balance is exactly the level 2 bonus.
		Assert.Equal(PlayerUtils.GetDiamondBonusForLevel(2), Diamonds);
	}

	[Theory]
	[InlineData(1, "boost", 1.5)]
	[InlineData(2, "income", 1.25)]
	[InlineData(3, "period", 0.9)]
	public void GoldUpgradeRowAppliesItsEffect(int row, string effect, double factor)
	{
		var c = ParkWithRide1(1000);
		double Value() => effect == "boost" ? AttractionUtils.GetClickBoost() : effect == "income" ? Ride1.income.value : Ride1.period.value;
		double before = Value();
		c.Run("press UpgradeButton");
		c.Run($"press GlobalUpgradeItem#{row}/buyButton");
		// For the period row, for example, a period of 10 becomes 9.
		Assert.Equal(before * factor, Value(), 5);
	}

	[Fact]
	public void EachTabPricesByItsOwnCountAndRefillsWithTheRepetitionWhenFewerThanFourRemain()
	{
		var c = ParkWithRide1(1000);
		c.Run("press UpgradeButton");
		// Costs are rounded to 4 places so they compare exactly against the listed values.
		double[] Costs(GameEntity[] upgrades) => upgrades.Select(e => Math.Round(e.purchaseCost.value, 4)).ToArray();
		Assert.Equal(new[] { 20, 39, 67.6, 54.925 }, Costs(UpgradeUtils.GetAvaliableGlobalUpgrades()));
		Assert.Equal(new[] { 10, 22.5, 45, 33.75 }, Costs(UpgradeUtils.GetAvaliablePermanentUpgrades()));
		c.Run("press GlobalUpgradeItem#1/buyButton");
		Assert.Equal(980, Gold, 6);
		// After the 20-gold row is bought (1000 becomes 980), it leaves the list and the
		// repetition is appended. Each refill row costs 2.8561 (1.3 to the fourth) times its
		// first-set price, so 20 × 2.8561 = 57.122.
		Assert.Equal(new[] { 39, 67.6, 54.925, 57.122, 111.3879, 193.0724, 156.8713 }, Costs(UpgradeUtils.GetAvaliableGlobalUpgrades()));
		var screen = c.Show();
		Assert.Equal(4, Rows(screen));
		// Only four rows are shown, and the fourth row's cost appears rounded to two places.
		Assert.Contains("GlobalUpgradeItem#4/cost: 57.12 [gold]", screen);
	}

	[Fact]
	public void UnaffordableUpgradeIsOffAndSpendsNothing()
	{
		var c = ParkWithRide1(19, 4);
		c.Run("press UpgradeButton");
		// 19 gold is one short of the cheapest 20-gold row, and 4 diamonds cannot buy the daily
		// offer.
		Assert.Contains("not interactable", c.Run("press GlobalUpgradeItem#1/buyButton"));
		Assert.Contains("not interactable", c.Run("press DailyUpgradeBuyButton"));
		Assert.Equal(19, Gold);
		Assert.Equal(4, Diamonds);
		Assert.Equal(4, UpgradeUtils.GetAvaliableGlobalUpgrades().Length);
		Assert.False(UpgradeUtils.GetDailyUpgradeEntity().dailyUpgrade.isActive);
	}

	[Theory]
	[InlineData(0, 10, "DiamondUpgradesTab] (off)")]
	[InlineData(20, 10, "GoldUpgradesTab] (off)")]
	public void PopupOpensOnTheDiamondTabOnlyWhenOnlyDiamondsCanBuy(double gold, double diamonds, string selected)
	{
		var c = ParkWithRide1(gold, diamonds);
		c.Run("press UpgradeButton");
		Assert.Contains(selected, c.Show());
	}

	// Job 12: the ad activates the offer with a countdown; at its end the boost goes and a new offer comes.
	[Fact]
	public void DailyUpgradeByAdRunsItsTimeThenANewOfferComes()
	{
		var c = ParkWithRide1(0);
		double income = Ride1.income.value;
		var daily = DailyOffer(c, "dailyUpgrade2");  // all rides earn +100%
		c.Run("press UpgradeButton");
		c.Run("press DailyUpgradeRewardedButton");
		Assert.True(daily.dailyUpgrade.isActive);
		Assert.Equal(0, Diamonds);
		Assert.Equal(2 * income, Ride1.income.value, 6);
		var screen = c.Show();
		// While the offer runs, its countdown shows and the rewarded button is hidden.
		Assert.Contains("DailyUpgradeRemainingText: 00:59", screen);
		Assert.DoesNotContain("DailyUpgradeRewardedButton", screen);
		// After 60 seconds the boost ends, income returns to its old value, and a new inactive
		// offer brings back the ad button.
		c.Run("wait 60");
		var next = UpgradeUtils.GetDailyUpgradeEntity();
		Assert.NotSame(daily, next);
		Assert.False(next.dailyUpgrade.isActive);
		Assert.Equal(income, Ride1.income.value, 6);
		screen = c.Show();
		Assert.Contains("DailyUpgradeButtonContainer/DailyUpgradeRewardedButton]", screen);
		Assert.DoesNotContain("DailyUpgradeRemainingText", screen);
	}

	[Fact]
	public void DailyUpgradeBoughtWithDiamondsIsCountedAndHalvesThePeriod()
	{
		var c = ParkWithRide1(0, 7);
		float period = Ride1.period.value;
		DailyOffer(c, "dailyUpgrade3");  // ride time -50%
		c.Run("press UpgradeButton");
		c.Run("press DailyUpgradeBuyButton");
		// 7 diamonds minus 5 for the offer leaves 2.
		Assert.Equal(2, Diamonds);
		Assert.Equal(1, Game.dailyUpgradeGenerator.boughtUpgrades["dailyUpgrade3"]);
		Assert.Equal(period / 2, Ride1.period.value, 5);
	}

	// Job 13: play completes a challenge; claim gives its diamonds and XP; the ad brings the next one at once.
	[Fact]
	public void ChallengeFromPlayIsClaimedForDiamondsAndXpAndTheAdBringsTheNext()
	{
		var c = ParkWithRide1(0);
		var challenge = Challenge("challenge3");  // start a visitor rush
		c.Run("press VisitorRushButton");
		c.Run("press VisitorRushPopup/rewardedButton");
		c.Run("press VisitorRushPopup/closeButton");
		Assert.True(ChallengeUtils.IsChallengeCompleted(challenge));
		c.Run("press ChallengeButton");
		var row = ChallengeUtils.GetChallenges().IndexOf(challenge) + 1;
		int level = Park.Player.level.value, xp = Park.Player.level.xp;
		double reward = challenge.challengeDiamondReward.value;
		c.Run($"press ChallengeItem#{row}/readyContainer/claimButton");
		int levels = Park.Player.level.value - level;
		// If the XP from the claim levels the player up, the next level's bonus is added to the
		// diamond reward. Otherwise the XP must have risen by the challenge's XP reward.
		Assert.Equal(reward + (levels > 0 ? PlayerUtils.GetDiamondBonusForLevel(level + 1) : 0), Diamonds);
		Assert.True(levels > 0 || Park.Player.level.xp == xp + challenge.challengeXpReward.value);
		var screen = c.Show();
		Assert.Contains("title: Challenge Completed!", screen);
		Assert.Contains("Coming Soon...", screen);
		// The claimed challenge leaves two on the slate and a Coming Soon slot until the timer's
		// ad brings a third.
		Assert.Equal(2, ChallengeUtils.GetChallenges().Count);
		c.Run("press timerContainer/rewardedButton");
		Assert.Equal(3, ChallengeUtils.GetChallenges().Count);
		Assert.DoesNotContain("Coming Soon...", c.Show());
	}

	[Fact]
	public void RemoveByAdReplacesTheChallengeAndAnUnfinishedOneCannotBeClaimed()
	{
		var c = ParkWithRide1(0);
		var challenge = Challenge("challenge5");  // prestige once
		c.Run("press ChallengeButton");
		var row = ChallengeUtils.GetChallenges().IndexOf(challenge) + 1;
		// An unfinished challenge's claim button is not interactable and pays nothing.
		Assert.Contains("not interactable", c.Run($"press ChallengeItem#{row}/readyContainer/claimButton"));
		Assert.Equal(0, Diamonds);
		c.Run($"press ChallengeItem#{row}/readyContainer/removeButton");
		var now = ChallengeUtils.GetChallenges();
		Assert.Equal(3, now.Count);
		Assert.DoesNotContain(challenge, now);
	}

	[Fact]
	public void CountedChallengesAccumulateWhileStateChallengesFollowTheLatestValue()
	{
		ParkWithRide1(100);
		var gold = Challenge("challenge7");  // have *x* gold: starts at the gold held
		// A state challenge follows the latest balance: 100 gold, plus 400 and minus 300, reads
		// 200 rather than counting the 400 earned.
		Assert.Equal(100, gold.challenge.currentValue);
		Assert.InRange(gold.challenge.requiredValue, 600, 5100);
		PlayerUtils.EarnCurrency("gold", 400);
		Commands.Frames(1);
		PlayerUtils.SpendCurrency("gold", 300);
		Commands.Frames(1);
		Assert.Equal(200, gold.challenge.currentValue);
		var rides = Challenge("challenge6");  // buy *x* rides: counts from 0
		for (int i = 0; i < 2; i++)
			Game.CreateEntity().AddChallengeCommand("purchase_ride", 1);
		Commands.Frames(1);
		Assert.Equal(2, rides.challenge.currentValue);
	}

	// Job 27: a toast stays its configured time, then closes.
	[Fact]
	public void UpgradeToastStaysItsTimeThenCloses()
	{
		var c = ParkWithRide1(39);
		c.Run("press UpgradeButton");
		c.Run("press GlobalUpgradeItem#2/buyButton");
		Assert.Contains("text: All rides earn +25%", c.Show());
		// The toast is still shown at 2 seconds and gone by 3.
		c.Run("wait 2");
		Assert.Contains("text: All rides earn +25%", c.Show());
		c.Run("wait 1");
		Assert.DoesNotContain("toast", c.Show());
	}

	[Fact]
	public void NotificationsWithoutTimeShowThreeAtOnceAndTheRestAfter()
	{
		var c = ParkWithRide1(0);
		for (int i = 0; i < 4; i++)
			Game.CreateEntity().AddIngameNotification("Level up!", "Icons@Diamonds.png", "note " + i, 3, null);
		c.Run("wait 0.1");
		// Only lines that start with "toast" are counted, one per toast shown.
		int Toasts() => Regex.Matches(c.Show(), "^toast", RegexOptions.Multiline).Count;
		// Four notifications arrive without a time. Three show at once, and the fourth waits until
		// those close after 3 seconds, then appears alone.
		Assert.Equal(3, Toasts());
		Assert.DoesNotContain("note 3", c.Show());
		c.Run("wait 3");
		Assert.Equal(1, Toasts());
		Assert.Contains("text: note 3", c.Show());
	}
}
