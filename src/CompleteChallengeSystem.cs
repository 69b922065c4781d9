/*
 * Handles each entity flagged as a completed challenge. It grants the XP and diamond rewards,
 * shows a notification and creates a timed entity that requests a new challenge. It then reports
 * analytics and marks the completed entity for destruction. The analytics events carry the
 * completion count from before this claim, and the counter is raised afterwards.
 */
using System.Collections.Generic;
using Entitas;

public class CompleteChallengeSystem : ReactiveSystem<GameEntity> {
    private GameContext gameContext;

    public CompleteChallengeSystem(Contexts contexts) : base(contexts.game) {
        gameContext = contexts.game;
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.CompleteChallengeCommand);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.isCompleteChallengeCommand;
    }

    protected override void Execute(List<GameEntity> entities) {
        foreach (GameEntity entity in entities) {
            var reward = entity.challengeDiamondReward.value;

            PlayerUtils.AddXp(entity.challengeXpReward.value);
            PlayerUtils.EarnCurrency("diamond", reward);

            var notification = gameContext.CreateEntity();
            notification.AddIngameNotification("Challenge Completed!", "Icons@Diamonds.png", "Earned " + CurrencyUtils.Minify(entity.challengeDiamondReward.value) + " diamonds", 3.0f, null);

            var nextChallengeEntity = gameContext.CreateEntity();
            nextChallengeEntity.AddTime(0.0f);
            nextChallengeEntity.AddNewChallenge(86400.0f);

            string challengeId = entity.id.value;

            // Both events use the pre-increment count: a challenge completed twice before reports
            // "2", then the counter becomes 3.
            AnalyticsUtils.SendChallengeEvent("claim", challengeId, gameContext.challengeGenerator.completedChallenges[challengeId].ToString());
            AnalyticsUtils.SendEconEarnEvent("challenge", "diamond", challengeId, gameContext.challengeGenerator.completedChallenges[challengeId].ToString(), reward.ToString());
            // The dictionary must already contain this id, or the indexer throws.
            gameContext.challengeGenerator.completedChallenges[entity.id.value]++;
            entity.isDestroy = true;
            UIBind.Instance.Set("challenge_progression", null);
        }
    }
}
