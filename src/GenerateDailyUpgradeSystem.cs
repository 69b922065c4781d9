using System.Collections.Generic;
using System.Linq;
using Entitas;

/// <summary>
/// Keeps one daily upgrade offer: when there is none, picks one of the configured daily upgrades by
/// weighted chance; once bought (isActive) its timer runs down by its Time, then it expires and a
/// new offer follows on a later frame.
/// </summary>
public class GenerateDailyUpgradeSystem : IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private ConfigEntity[] configs;

    public GenerateDailyUpgradeSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        configs = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.DailyUpgrade).GetEntities();
        if (!context.hasDailyUpgradeGenerator)
        {
            context.SetDailyUpgradeGenerator(new Dictionary<string, int>(), new Dictionary<string, int>());
        }
        // GlobalUpgradePopup counts purchases by id.
        var generator = context.dailyUpgradeGenerator;
        RandomGenerateUtils.AddMissing(configs, generator.boughtUpgrades, generator.upgradeChances);
    }

    public void Execute()
    {
        GameEntity entity = UpgradeUtils.GetDailyUpgradeEntity();
        if (entity == null)
        {
            Generate();
            return;
        }

        if (entity.dailyUpgrade.isActive)
        {
            entity.dailyUpgrade.timer -= entity.time.value;
            if (entity.dailyUpgrade.timer <= 0)
            {
                // The boost ends: rides, idle income and the multiplier challenges see the values
                // without it, as when a visitor rush ends.
                entity.isDestroy = true;
                UIBind.Instance.Set("update_attraction", 0);
                UIUtils.UpdateIdleInfo();
                context.CreateEntity().AddChallengeCommand("reach_time_multiplier", 1 / AttractionUtils.GetGlobalPeriodBoostValue());
                context.CreateEntity().AddChallengeCommand("reach_income_multiplier", AttractionUtils.GetGlobalIncomeBoostValue());
            }
        }
    }

    void Generate()
    {
        var built = context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency)).GetEntities();
        // A ride income upgrade needs a built ride to apply to.
        var candidates = configs.Where(c => !c.hasRideIncomeIncrease || built.Length > 0).ToList();
        if (candidates.Count == 0)
            return;

        var config = candidates[RandomGenerateUtils.Pick(candidates, context.dailyUpgradeGenerator.upgradeChances)];

        // The config timer is the active duration; activation only sets isActive, so it is set
        // here. No GlobalUpgrade, Purchased or Permanent flag: this is not a global upgrade.
        var entity = context.CreateEntity();
        entity.AddId(config.id.value);
        entity.AddDailyUpgrade(false, config.dailyUpgrade.timer);
        entity.AddPurchaseCost(config.purchaseCost.value);
        entity.AddTime(0);
        if (config.hasEnergyIncrease)
            entity.AddEnergyIncrease(config.energyIncrease.value);
        if (config.hasIncomeIncrease)
            entity.AddIncomeIncrease(config.incomeIncrease.value);
        if (config.hasPeriodDecrease)
            entity.AddPeriodDecrease(config.periodDecrease.value);
        if (config.hasRideIncomeIncrease)
            entity.AddRideIncomeIncrease(config.rideIncomeIncrease.value, built[UnityEngine.Random.Range(0, built.Length)].id.value);
    }
}
