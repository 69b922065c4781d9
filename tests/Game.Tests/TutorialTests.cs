using System.Collections.Generic;
using System.Linq;
using BrataRen.MenuSystem;
using BrataRen.Tutorial;
using UnityEngine;
using Xunit;

public class TutorialTests
{
	static readonly string[] Events = { "gold_generated", "enough_gold_for_tlevel", "enough_gold_for_glevel", "enough_money_for_attendant",
		"money_to_buy_global", "enough_money_for_attupgrade", "unlocked_ride_4_attendant", "unlocked_ride_5_attendant" };

	static string Step => GameServices.TutorialManager.GetCurrentTutorialStepData()?.stepId;

	static bool Open<T>() => MenuManager.GetInstance().GetAllActivePopupTypes().Contains(typeof(T));

	static float Gold => (float)Park.Player.currencyStorage.currencies["gold"].value;

	static void Earn(double gold) => PlayerUtils.EarnCurrency("gold", gold);

	/// <summary>A park restarted with the first events done (as a player who went through them).</summary>
	static Commands ParkPast(int doneEvents)
	{
		Park.New();
		foreach (var name in Events.Take(doneEvents))
			GameServices.TutorialManager.SetEventDone(name);
		return Park.Restart();
	}

	[Fact]
	public void TutorialStepsAdvanceOnTheirActions()
	{
		var c = Park.New();
		Assert.Contains("text: Tap the empty slot", c.Show());
		c.Run("tap 540 260");
		Assert.Equal("buy_ride_1", Step);
		c.Run("press AttractionItem#1/button");
		Assert.Equal("collect_gold_1", Step);
		c.Run("wait 2");
		c.Run("tap 540 260");
		c.Run("wait 2");
		c.Run("tap 540 260");
		Assert.Equal("upgrade_speed_1", Step);
		c.Run("press periodBoostButton");
		c.Run("wait 2");
		c.Run("tap 540 260");
		Assert.Equal("upgrade_income_1", Step);
		c.Run("press incomeBoostButton");
		Earn(10);  // enough for the attendant, not yet for a global upgrade
		c.Run("wait 0.5");
		Assert.Equal("hire_attendant_1", Step);
		c.Run("press automateButton");
		c.Run("press automateGoldButton");
		Assert.True(GameServices.TutorialManager.IsEventDone("enough_money_for_attendant"));
		Earn(25);
		c.Run("wait 0.5");
		Assert.Equal("buy_global_1", Step);
		c.Run("press UpgradeButton");
		Assert.True(Open<GlobalUpgradePopup>());
		c.Run("press closeButton");
		Earn(100);
		c.Run("wait 0.5");
		Assert.Equal("upgrade_attendant_1", Step);
		c.Run("press automateButton");
		c.Run("press attendantUpgradeButton");
		Assert.True(GameServices.TutorialManager.IsEventDone("enough_money_for_attupgrade"));
		Assert.DoesNotContain("popup TutorialPopup", c.Show());
	}

	[Theory]
	[InlineData("unlocked_ride_4_attendant", "VisitorRushButton", "FastForwardButton", typeof(VisitorRushPopup))]
	[InlineData("unlocked_ride_5_attendant", "FastForwardButton", "VisitorRushButton", typeof(FastForwardPopup))]
	public void PowerupStepHighlightsItsHudButton(string name, string button, string other, System.Type popup)
	{
		var c = ParkPast(6);
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		Earn(AttractionUtils.GetAutomateCost("ride1"));  // the fast forward button shows once the park earns idle income
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press automateGoldButton");
		TutorialBus.PublishGameEvent(name);
		c.Run("wait 0.5");
		Assert.Contains("covered by", c.Run("press " + other));
		Assert.StartsWith("pressed", c.Run("press " + button));
		Assert.True(GameServices.TutorialManager.IsEventDone(name));
		Assert.Contains(popup, MenuManager.GetInstance().GetAllActivePopupTypes());
	}

	// The fast forward button waits for the global upgrade step, the prestige button for the attendant upgrade step.
	[Fact]
	public void FastForwardAndPrestigeButtonsFollowTheirOwnSteps()
	{
		var c = ParkPast(5);
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		Earn(AttractionUtils.GetAutomateCost("ride1"));
		c.Run("press ride1/RideUI/automateButton");
		c.Run("press automateGoldButton");
		c.Run("wait 0.5");
		Assert.Contains("[InGameMenu/FastForwardContainer/FastForwardButton]", c.Show());
		Assert.DoesNotContain("PrestigeButton]", c.Show());
	}

	[Fact]
	public void TapsOutsideTheHighlightAreIgnored()
	{
		var c = Park.New();
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		c.Run("wait 2");
		c.Run("tap 240 710");  // slot2 can be built on, but lies outside the highlight around ride1
		Assert.False(Open<AttractionPurchasePopup>());
		Assert.Contains("covered by", c.Run("press UpgradeButton"));
		Assert.Equal(0f, Gold);
		c.Run("tap 540 260");
		Assert.Equal(5f, Gold);
		Assert.True(GameServices.TutorialManager.IsEventDone("gold_generated"));
		c.Run("wait 2");
		c.Run("tap 540 260");
		Assert.Equal("upgrade_speed_1", Step);
		var level = Contexts.sharedInstance.game.GetEntities().First(e => e.hasIncomeLevel).incomeLevel.value;
		Assert.Contains("covered by", c.Run("press incomeBoostButton"));  // a part of the ride panel beside the highlighted one
		Assert.Equal(level, Contexts.sharedInstance.game.GetEntities().First(e => e.hasIncomeLevel).incomeLevel.value);
	}

	[Fact]
	public void PublishingARunningOrDoneEventAgainDoesNothing()
	{
		var c = Park.New();
		c.Run("tap 540 260");
		TutorialBus.PublishGameEvent("gold_generated");
		c.Run("wait 0.5");
		Assert.Equal("buy_ride_1", Step);
		c.Run("press AttractionItem#1/button");
		c.Run("wait 2");
		c.Run("tap 540 260");
		Assert.Null(Step);
		TutorialBus.PublishGameEvent("gold_generated");
		c.Run("wait 0.5");
		Assert.Null(Step);
		Assert.False(Open<TutorialPopup>());
	}

	[Theory]
	[InlineData(1, "tap_slot_1")]       // the purchase list a restart closed is opened again
	[InlineData(2, "collect_gold_1")]   // the ride bought stays bought
	[InlineData(4, null)]               // the event is done
	public void FinishedStepsStayFinishedAfterARestart(int commands, string stepAfter)
	{
		var c = Park.New();
		foreach (var line in new[] { "tap 540 260", "press AttractionItem#1/button", "wait 2", "tap 540 260" }.Take(commands))
			c.Run(line);
		c = Park.Restart();
		Assert.Equal(stepAfter, Step);
		Assert.Equal(stepAfter != null, c.Show().Contains("popup TutorialPopup"));
	}

	static float CameraY => Camera.main.transform.position.y;

	[Fact]
	public void CameraPansOnceTheTutorialAllowsIt()
	{
		var c = ParkPast(5);
		c.Run("drag 300 1000 300 900");
		Assert.Equal(0f, CameraY);
		GameServices.TutorialManager.SetEventDone("enough_money_for_attupgrade");
		c.Run("drag 300 1000 300 960");  // the finger goes 0.4 world units down, too slowly to glide on
		Assert.Equal(0.4f, CameraY, 3);  // the camera follows it up, the park stays under the finger
		c.Run("drag 1040 1260 1040 1160");  // starts on the visitor rush button
		Assert.Equal(0.4f, CameraY, 3);
		// a second finger that touches and lifts during a drag leaves the first finger's drag going
		var first = new Lean.LeanFinger { ScreenPosition = new Vector2(300, 1000) };
		var second = new Lean.LeanFinger { Index = 1, ScreenPosition = new Vector2(700, 1000) };
		Lean.LeanTouch.OnFingerDown(first);
		Lean.LeanTouch.OnFingerDown(second);
		Lean.LeanTouch.OnFingerSet(second);
		Lean.LeanTouch.OnFingerUp(second);
		first.ScreenPosition = new Vector2(300, 960);
		Lean.LeanTouch.OnFingerSet(first);
		Assert.Equal(0.8f, CameraY, 3);
	}

	[Fact]
	public void CameraStaysWithinTheUnlockedPark()
	{
		var c = ParkPast(6);
		var top = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.Slot).GetEntities().First(s => s.hasSlotCost).position.value.y - 9.6f + 2f;
		c.Run("drag 300 1500 300 300");
		Assert.Equal(top, CameraY, 3);
		c.Run("drag 300 300 300 1500");
		Assert.Equal(0f, CameraY, 3);
	}

	static List<GameEntity> Crowd => Contexts.sharedInstance.game.GetEntities().Where(e => e.hasIdleCrowd && !e.isDestroy).ToList();

	[Fact]
	public void IdleCrowdWalksThePark()
	{
		var c = ParkPast(6);
		Assert.Empty(Crowd);  // no ride, no visitors
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		c.Run("wait 2");
		Assert.Equal(2, Crowd.Count);  // two a ride
		Assert.Equal(2, Commands.Views().Count(v => v.entity.hasIdleCrowd));
		var before = Crowd.ToDictionary(e => e, e => e.position.value);
		c.Run("wait 0.5");
		Assert.All(before, p => Assert.NotEqual(p.Value, p.Key.position.value));
	}

	[Fact]
	public void IdleCrowdGoesFromNodeToNodeOfThePath()
	{
		Random.InitState(1);  // the same visitors every run
		var c = ParkPast(6);
		c.Run("tap 540 260");
		c.Run("press AttractionItem#1/button");
		var path = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.IdleCrowdPathConfig).GetEntities()[0].idleCrowdPathConfig;
		var node = new Dictionary<GameEntity, int>();
		var dirs = new HashSet<int>();
		var ends = new Dictionary<GameEntity, int>();
		int walked = 0;
		for (int frame = 0; frame < 660; frame++)
		{
			Commands.Frames(1);
			foreach (var gone in node.Keys.Where(e => !e.hasIdleCrowd || e.isDestroy).ToList())
			{
				Assert.Equal(ends[gone], node[gone]);  // leaves past the end it walks to
				node.Remove(gone);
			}
			foreach (var e in Crowd)
			{
				int dir = ConfigManager.GetConfigEntity(e.id.value).idleCrowdCharacterConfig.direction;
				int start = dir > 0 ? 0 : path.position.Count - 1;
				dirs.Add(dir);
				ends[e] = path.position.Count - 1 - start;
				if (!node.TryGetValue(e, out int last))
				{
					// enters at the end its direction starts from, reached at once
					Assert.Contains(e.idleCrowd.currentPathIndex, new[] { start, start + dir });
					node[e] = e.idleCrowd.currentPathIndex;
					continue;
				}
				if (e.idleCrowd.currentPathIndex == last)
					continue;
				Assert.Equal(last + dir, e.idleCrowd.currentPathIndex);
				var offset = e.position.value - path.position[last];
				Assert.True(Mathf.Abs(offset.x) <= path.radius[last] && Mathf.Abs(offset.y) <= path.radius[last]);
				node[e] = e.idleCrowd.currentPathIndex;
				if (last != start)
					walked++;
			}
		}
		Assert.True(walked > 0);  // some visitor got past a middle node
		Assert.Equal(2, dirs.Count);  // visitors of both directions were followed
	}
}
