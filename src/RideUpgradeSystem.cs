/*
 * Applies queued ride upgrade commands: each income or period command raises the target ride's
 * level, recomputes the value through AttractionUtils, refreshes the ride's view and marks the
 * command for destruction. When the boost ratio at the new level is zero, the upgrade also grants
 * XP, plays the level-up animation and floating icon, and posts an in-game notification with the
 * gain. Income upgrades also create a challenge command entity. Each batch ends with one idle-info
 * refresh and a cleared collector.
 */
using Entitas;
using UnityEngine;

public class RideUpgradeSystem : IInitializeSystem, IExecuteSystem, ITearDownSystem
{
    private GameContext context;
    private ICollector<GameEntity> incomeCollector;
    private ICollector<GameEntity> periodCollector;

    public RideUpgradeSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        // The collectors are created in Initialize, skip commands already marked Destroy, and stay
        // active until TearDown.
        incomeCollector = context.CreateCollector(GameMatcher.AllOf(GameMatcher.RideIncomeUpgradeCommand).NoneOf(GameMatcher.Destroy));
        periodCollector = context.CreateCollector(GameMatcher.AllOf(GameMatcher.RidePeriodUpgradeCommand).NoneOf(GameMatcher.Destroy));
    }

    public void Execute()
    {
        if (incomeCollector.count > 0)
        {
            foreach (GameEntity e in incomeCollector.collectedEntities)
            {
                GameEntity rideEntity = e.rideIncomeUpgradeCommand.rideEntity;
                // The old income is kept so the notification can show the increase after the
                // recomputation.
                double oldIncome = rideEntity.income.value;
                rideEntity.incomeLevel.value++;
                rideEntity.income.value = AttractionUtils.GetIncomeOfEntity(rideEntity);

                GameEntity challengeEntity = Contexts.sharedInstance.game.CreateEntity();
                // The challenge key joins income_upgrade_ with the ride id, as in
                // income_upgrade_ride1, and carries the new income level.
                challengeEntity.AddChallengeCommand("income_upgrade_" + rideEntity.id.value, rideEntity.incomeLevel.value);

                float incomeBoostRatio = AttractionUtils.GetIncomeUpgradeBoostRatio(rideEntity.incomeLevel.value);
                if (Mathf.Approximately(incomeBoostRatio, 0))
                {
                    LevelConfigComponent lc = Contexts.sharedInstance.config.levelConfig;
                    PlayerUtils.AddXp(lc.rideIncomeLevelUpXp);
                    AttractionViewController avc = (AttractionViewController)rideEntity.view.controller;
                    avc.UpgradeAnimation();
                    FloatingImageManager.Instance.Fly("level", avc.transform.position);

                    var rideConfigEntityInfo = ConfigManager.GetConfigEntity(rideEntity.id.value).info;
                    var rideConfigEntityNotificationInfo = ConfigManager.GetConfigEntity("income_upgrade").notificationInfo;

                    // The *x* placeholder in the configured text becomes the minified income gain.
                    IngameNotificationSystem.CreateIngameNotification(rideConfigEntityInfo.title, rideConfigEntityInfo.sprite,
                        rideConfigEntityNotificationInfo.text.Replace("*x*", CurrencyUtils.Minify(rideEntity.income.value - oldIncome)),
                        rideConfigEntityNotificationInfo.time);
                }

                ((AttractionViewController)rideEntity.view.controller).UpdateUI();
                // Marking Destroy takes the command out of the collector's group; the collected
                // list is cleared after the loop.
                e.isDestroy = true;

            }
            UIUtils.UpdateIdleInfo();
            incomeCollector.ClearCollectedEntities();
        }

        if (periodCollector.count > 0)
        {
            foreach (GameEntity e in periodCollector.collectedEntities)
            {
                GameEntity rideEntity = e.ridePeriodUpgradeCommand.rideEntity;
                float oldPeriod = rideEntity.period.value;
                // Period upgrades create no challenge command.
                rideEntity.periodLevel.value++;
                rideEntity.period.value = AttractionUtils.GetPeriodOfEntity(rideEntity);

                float periodBoostRatio = AttractionUtils.GetPeriodUpgradeBoostRatio(rideEntity.periodLevel.value);
                if (Mathf.Approximately(periodBoostRatio, 0))
                {
                    LevelConfigComponent lc = Contexts.sharedInstance.config.levelConfig;
                    PlayerUtils.AddXp(lc.ridePeriodLevelUpXp);
                    AttractionViewController avc = (AttractionViewController)rideEntity.view.controller;
                    avc.UpgradeAnimation();
                    FloatingImageManager.Instance.Fly("level", avc.transform.position);

                    // The notification appears only when the period got shorter; the drop is shown
                    // with up to two decimals and an s suffix, so 0.333 becomes 0.33s.
                    if (oldPeriod - rideEntity.period.value > 0)
                    {
                        var rideConfigEntityInfo = ConfigManager.GetConfigEntity(rideEntity.id.value).info;
                        var rideConfigEntityNotificationInfo = ConfigManager.GetConfigEntity("period_upgrade").notificationInfo;

                        IngameNotificationSystem.CreateIngameNotification(rideConfigEntityInfo.title, rideConfigEntityInfo.sprite,
                            rideConfigEntityNotificationInfo.text.Replace("*x*", (oldPeriod - rideEntity.period.value).ToString("0.##s")),
                            rideConfigEntityNotificationInfo.time);
                    }
                }

                ((AttractionViewController)rideEntity.view.controller).UpdateUI();
                e.isDestroy = true;
            }
            UIUtils.UpdateIdleInfo();
            periodCollector.ClearCollectedEntities();
        }
    }

    public void TearDown()
    {
        // Both collectors are cleared and deactivated, so they stop gathering commands.
        incomeCollector.ClearCollectedEntities();
        incomeCollector.Deactivate();
        periodCollector.ClearCollectedEntities();
        periodCollector.Deactivate();
    }
}
