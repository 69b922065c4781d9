/*
 * Turns the player's offline time into progress when the player gains OfflineTime. The seconds are
 * converted into production-weighted time, which is added to ordinary slot attractions, and the
 * raw seconds count down the booster, prestige, challenge and daily-upgrade timers. The weighted
 * time is computed first, because it reads the remaining visitor-rush and daily-upgrade timers to
 * credit their overlap with the offline period. Two frames later, the gold gained is measured
 * against a snapshot, shown in a popup when large enough, and reported to analytics and the UI
 * binding.
 */
using Entitas;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class OfflineGainSystem : ReactiveSystem<GameEntity>
{
    private GameContext context;
    private IGroup<GameEntity> attractionGroup;
    /// <summary>
    /// Gold before the offline time is applied; Execute writes it and the delayed
    /// CalculateOfflineGain reads it, so each run overwrites the previous snapshot.
    /// </summary>
    private double oldAmount;

    public OfflineGainSystem(Contexts contexts) : base(contexts.game)
    {
        context = contexts.game;
        attractionGroup = context.GetGroup(
            GameMatcher.AllOf(GameMatcher.Time, GameMatcher.SlotItem)
            .NoneOf(GameMatcher.VisitorRush, GameMatcher.BoostPowerup, GameMatcher.BoosterPacks)
            );
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context)
    {
        return context.CreateCollector(GameMatcher.OfflineTime);
    }

    protected override bool Filter(GameEntity entity)
    {
        return entity.hasOfflineTime && entity.isPlayer;
    }

    protected override void Execute(List<GameEntity> entities)
    {
        foreach (GameEntity playerEntity in entities)
        {
            //Time passed in seconds
            float passedTime = CalculateOfflineTimeForRides(playerEntity.offlineTime.value);
            // Must follow the weighted-time calculation, which reads the visitor-rush and
            // daily-upgrade timers that this call shortens.
            AddOfflineTimeToBoosters(playerEntity.offlineTime.value);

            foreach (GameEntity attraction in attractionGroup)
            {
                attraction.time.value += passedTime;
            }
            oldAmount = PlayerUtils.GetCurrency("gold").value;

            // The gain is the change in gold over a two-frame delay, which gives other systems
            // time to act on the added attraction time before it is measured.
            Util.CallFrameDelayed(2, () =>
            {
                CalculateOfflineGain(playerEntity);
            });
        }
    }

    private void CalculateOfflineGain(GameEntity player)
    {
        var diff = PlayerUtils.GetCurrency("gold").value - oldAmount;

        Debug.Log(player.offlineTime.value + " " + diff);
        // The popup needs more than 300 offline seconds and more than 1 gold gained. It is not
        // stacked on an OfflineGainPopup that is already showing, but any other popup does not
        // block it.
        if (player.offlineTime.value > 300 && diff > 1)
        {
            if (Main.Instance.menuManager.GetPresentingPopup() != null && !Main.Instance.menuManager.GetPresentingPopup().GetType().Equals(typeof(OfflineGainPopup)))
            {
                Main.Instance.menuManager.Present<OfflineGainPopup>(false);
            }
            else if (Main.Instance.menuManager.GetPresentingPopup() == null)
            {
                Main.Instance.menuManager.Present<OfflineGainPopup>(false);
            }
        }

        AnalyticsUtils.SendStartEvent(SessionUtils.data.startGameType, diff);
        UIBind.Instance.Set("offline_gain", diff);
    }

    /// <summary>
    /// timeElapsed holds cumulative thresholds, and the seconds in each segment between thresholds
    /// count at that segment's production factor; seconds past the last threshold add nothing.
    /// Thresholds [3600, 7200] with production [1, 0.5] and 5400 seconds give 3600 plus 1800 times
    /// 0.5, or 4500. production must be at least as long as timeElapsed. With zero seconds, the
    /// result is 0.
    /// </summary>
    public static float CalculateOfflineTimeForRides(double offlineSeconds)
    {
        Debug.Log("Passed time: " + offlineSeconds);

        if (offlineSeconds < 0)
        {
            offlineSeconds = 0;
        }
        float finalResults = 0;
        var gameContext = Contexts.sharedInstance.game;
        var offlineConfig = Contexts.sharedInstance.config.offlineGainConfig;

        //Get values for currently running timers
        bool isVisitorRushOn = gameContext.hasVisitorRush;
        float timeSpentVisRush = 0;
        if (isVisitorRushOn)
        {
            timeSpentVisRush = gameContext.visitorRush.timer;
        }

        var dailyUpgradeEntity = UpgradeUtils.GetDailyUpgradeEntity();
        bool isDailyUpgradeOn = dailyUpgradeEntity != null && dailyUpgradeEntity.hasDailyUpgrade && dailyUpgradeEntity.dailyUpgrade.isActive;
        float timeSpentDailyUpgrade = 0;
        if (isDailyUpgradeOn)
        {
            timeSpentDailyUpgrade = dailyUpgradeEntity.dailyUpgrade.timer;
        }

        for (int i = 0; i < offlineConfig.timeElapsed.Length; i++)
        {
            //get a value between configured amounts
            var timeBetweenConfig = i == 0 ? offlineConfig.timeElapsed[i] : offlineConfig.timeElapsed[i] - offlineConfig.timeElapsed[i - 1];
            //just to check if current time is larger than config amount
            var lowerTimeAmount = offlineSeconds > timeBetweenConfig ? timeBetweenConfig : (float)offlineSeconds;

            // timeBetweenConfig is the segment length (the first threshold, then the differences
            // between thresholds); lowerTimeAmount is the share of the remaining offline seconds
            // that falls in this segment.
            finalResults += lowerTimeAmount * offlineConfig.production[i];
            offlineSeconds = Mathf.Clamp((float)offlineSeconds - timeBetweenConfig, 0, float.MaxValue);

            //Deduct passed time from the running timers
            if (timeSpentVisRush > 0)
            {
                // Seconds still covered by the visitor rush count a second time at the same rate:
                // with 60 rush seconds left and production 1, the first segment gains an extra 60.
                // The rush allowance then shrinks by the segment's share.
                var remainingTimerAmount = timeSpentVisRush > lowerTimeAmount ? lowerTimeAmount : timeSpentVisRush;
                finalResults += remainingTimerAmount * offlineConfig.production[i];
                timeSpentVisRush = Mathf.Clamp(timeSpentVisRush - lowerTimeAmount, 0, float.MaxValue);
            }

            if (timeSpentDailyUpgrade > 0)
            {
                // Daily-upgrade overlap adds the same seconds scaled by the coefficient, so a
                // coefficient of 0.5 over 100 seconds at production 1 adds 50.
                var dailyUpgradeCoefficient = CalculateDailyUpgradeCoefficient(dailyUpgradeEntity.id.value);
                var remainingTimerAmount = timeSpentDailyUpgrade > lowerTimeAmount ? lowerTimeAmount : timeSpentDailyUpgrade;
                finalResults += remainingTimerAmount * dailyUpgradeCoefficient * offlineConfig.production[i];
                timeSpentDailyUpgrade = Mathf.Clamp(timeSpentDailyUpgrade - lowerTimeAmount, 0, float.MaxValue);
            }

            if (Mathf.Approximately((float)offlineSeconds, 0))
            {
                break;
            }
        }

        Debug.Log("Adjusted passed time: " + finalResults);
        return finalResults;
    }

    /// <summary>
    /// Extra income factor of the daily upgrade relative to base idle income: 0 for dailyUpgrade1,
    /// 1 when base income is about zero, and otherwise boosted divided by base minus 1, so 150 over
    /// 100 gives 0.5.
    /// </summary>
    public static float CalculateDailyUpgradeCoefficient(string id)
    {
        if (id.Equals("dailyUpgrade1"))
        {
            return 0;
        }
        var baseGain = PlayerUtils.CalculateBaseIdleInfo();
        var boostedGain = PlayerUtils.CalculateIdleInfo();

        if (Mathf.Approximately((float)baseGain, 0))
        {
            return 1;
        }

        return (float)(boostedGain / baseGain) - 1;
    }

    /// <summary>
    /// Counts each timer down by the raw offline seconds and clamps it at zero, so a 120-second
    /// boost after 300 offline seconds ends at 0 rather than -180; negative input counts as zero.
    /// </summary>
    public static void AddOfflineTimeToBoosters(float offlineSeconds)
    {
        if (offlineSeconds < 0)
        {
            offlineSeconds = 0;
        }

        var gameContext = Contexts.sharedInstance.game;
        //BoostPowerup
        if (gameContext.hasBoostPowerup)
        {
            gameContext.boostPowerup.timer = Mathf.Clamp(gameContext.boostPowerup.timer - offlineSeconds, 0, float.MaxValue);
        }

        //VisitorRush
        if (gameContext.hasVisitorRush)
        {
            gameContext.visitorRush.timer = Mathf.Clamp(gameContext.visitorRush.timer - offlineSeconds, 0, float.MaxValue);
        }

        //BoosterPacks
        if (gameContext.hasBoosterPacks)
        {
            gameContext.boosterPacks.activePackTimer = Mathf.Clamp(gameContext.boosterPacks.activePackTimer - offlineSeconds, 0, float.MaxValue);
        }

        //FastForward
        if (gameContext.hasFastForward)
        {
            // The fast-forward cooldown and the prestige timer change only while positive; new
            // challenges always count down, and daily upgrades count down only while active.
            if (gameContext.fastForward.cooldown > 0)
            {
                gameContext.fastForward.cooldown = Mathf.Clamp(gameContext.fastForward.cooldown - offlineSeconds, 0, float.MaxValue);
            }
        }

        //Prestige
        if (gameContext.isPlayer)
        {
            if (gameContext.playerEntity.hasPrestige)
            {
                if (gameContext.playerEntity.prestige.timer > 0)
                {
                    gameContext.playerEntity.prestige.timer = Mathf.Clamp(gameContext.playerEntity.prestige.timer - offlineSeconds, 0, float.MaxValue);
                }
            }
        }

        //NewChallenge
        var newChallengeEntities = gameContext.GetGroup(GameMatcher.NewChallenge).GetEntities();
        foreach (GameEntity newChallengeEntity in newChallengeEntities)
        {
            newChallengeEntity.newChallenge.timer = Mathf.Clamp(newChallengeEntity.newChallenge.timer - offlineSeconds, 0, float.MaxValue);
        }

        //DailyUpgrade
        var dailyUpgradeEntities = gameContext.GetGroup(GameMatcher.DailyUpgrade).GetEntities();
        foreach (GameEntity dailyUpgradeEntity in dailyUpgradeEntities)
        {
            if (dailyUpgradeEntity.dailyUpgrade.isActive)
                dailyUpgradeEntity.dailyUpgrade.timer = Mathf.Clamp(dailyUpgradeEntity.dailyUpgrade.timer - offlineSeconds, 0, float.MaxValue);
        }
    }
}
