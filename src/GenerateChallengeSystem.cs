using System;
using System.Collections.Generic;
using System.Linq;
using Entitas;

/// <summary>
/// Keeps the challenge slate full: counts each NewChallenge timer down by its Time and, when it
/// runs out, replaces it with a challenge picked by weighted chance, the way perks are picked.
/// </summary>
public class GenerateChallengeSystem : IInitializeSystem, IExecuteSystem
{
    /// <summary>
    /// Challenges on a new park. Each claim or removal creates one NewChallenge, so the count
    /// stays the same afterwards.
    /// </summary>
    const int CHALLENGE_COUNT = 3;

    private GameContext context;
    private IGroup<GameEntity> newChallengeGroup;
    private ConfigEntity[] configs;

    public GenerateChallengeSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        newChallengeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.NewChallenge, GameMatcher.Time).NoneOf(GameMatcher.Destroy));
        configs = Contexts.sharedInstance.config.GetGroup(ConfigMatcher.ChallengeConfig).GetEntities();

        if (!context.hasChallengeGenerator)
        {
            context.SetChallengeGenerator(new Dictionary<string, int>(), new Dictionary<string, int>(), true);
        }
        // ChallengeSystem and CompleteChallengeSystem index these by id.
        var generator = context.challengeGenerator;
        RandomGenerateUtils.AddMissing(configs, generator.completedChallenges, generator.challengeChances);

        if (generator.isFirstTime)
        {
            generator.isFirstTime = false;
            for (int i = 0; i < CHALLENGE_COUNT; i++)
            {
                var entity = context.CreateEntity();
                entity.AddTime(0);
                entity.AddNewChallenge(0);
            }
        }
    }

    public void Execute()
    {
        foreach (GameEntity entity in newChallengeGroup.GetEntities())
        {
            entity.newChallenge.timer = Math.Max(0, entity.newChallenge.timer - entity.time.value);
            // When nothing can be generated now (e.g. every ride-bound challenge lacks a ride), the
            // slot tries again next frame.
            if (entity.newChallenge.timer <= 0 && Generate())
            {
                entity.isDestroy = true;
            }
        }
    }

    bool Generate()
    {
        var candidates = new List<ConfigEntity>();
        var candidateRides = new List<string>();
        foreach (var config in configs)
        {
            string prefix = config.challengeConfig.triggerKeyPrefix;
            string ride = null;
            if (prefix.EndsWith("_"))
            {
                // A prefix ending in "_" takes a ride id, as the producers send "purchase_ride3".
                var rides = GetRides(prefix).Where(id => !IsActive(prefix + id)).ToList();
                if (rides.Count == 0)
                    continue;
                ride = rides[UnityEngine.Random.Range(0, rides.Count)];
            }
            else if (IsActive(prefix))
            {
                continue;
            }
            candidates.Add(config);
            candidateRides.Add(ride);
        }
        if (candidates.Count == 0)
            return false;

        int index = RandomGenerateUtils.Pick(candidates, context.challengeGenerator.challengeChances);
        CreateChallenge(candidates[index], candidateRides[index]);
        UIBind.Instance.Set("challenge_progression", null);
        return true;
    }

    void CreateChallenge(ConfigEntity config, string ride)
    {
        var cfg = config.challengeConfig;
        string key = cfg.triggerKeyPrefix + ride;
        // t says how hard the roll came out within [minValue, maxValue]; the rewards grow with it.
        float t = UnityEngine.Random.Range(0f, 1f);
        double amount = cfg.minValue + (cfg.maxValue - cfg.minValue) * t;
        if (cfg.minValue % 1 == 0 && cfg.maxValue % 1 == 0)
            amount = Math.Round(amount);
        // Keys that report a state (level, gold, multiplier) start from the current state and ask
        // for amount more; counted events start at 0.
        double current = GetCurrentValue(cfg.triggerKeyPrefix, ride);
        int xp = (int)Math.Round(cfg.xpReward * (cfg.minXpRewardRate + (1 - cfg.minXpRewardRate) * t));
        double diamonds = Math.Round((cfg.minDiamondReward + (cfg.maxDiamondReward - cfg.minDiamondReward) * t)
            * Math.Pow(cfg.diamondScaler, context.challengeGenerator.completedChallenges[config.id.value]));

        var entity = context.CreateEntity();
        entity.AddId(config.id.value);
        entity.AddChallengeTriggerKey(key);
        entity.AddChallenge(current, current + amount);
        entity.AddChallengeXpReward(xp);
        entity.AddChallengeDiamondReward(diamonds);
        if (ride != null)
        {
            entity.AddChallengeEffectedRide(ride);
        }
    }

    bool IsActive(string key)
    {
        return ChallengeUtils.GetChallenges().Any(c => c.challengeTriggerKey.value == key);
    }

    /// <summary>
    /// "purchase_" takes an unlocked ride that is neither built nor being built; "income_upgrade_"
    /// a built ride.
    /// </summary>
    IEnumerable<string> GetRides(string prefix)
    {
        var built = context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.GenerateCurrency)).GetEntities().Select(e => e.id.value);
        if (prefix == "income_upgrade_")
            return built;
        if (prefix == "purchase_")
        {
            var building = context.GetGroup(GameMatcher.RideConstruction).GetEntities().Select(e => e.rideConstruction.rideId);
            return context.playerEntity.attractionLevels.dict.Keys.Where(id => !built.Contains(id) && !building.Contains(id)).ToList();
        }
        return new string[0];
    }

    double GetCurrentValue(string prefix, string ride)
    {
        switch (prefix)
        {
            case "income_upgrade_":
                return context.GetGroup(GameMatcher.AllOf(GameMatcher.SlotItem, GameMatcher.IncomeLevel)).GetEntities().First(e => e.id.value == ride).incomeLevel.value;
            case "reach_gold":
                return PlayerUtils.GetCurrency("gold").value;
            case "reach_income_multiplier":
                return AttractionUtils.GetGlobalIncomeBoostValue();
            case "reach_time_multiplier":
                return 1 / AttractionUtils.GetGlobalPeriodBoostValue();
        }
        return 0;
    }
}
