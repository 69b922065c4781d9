/*
 * Applies ChallengeCommand entities to every Challenge whose trigger key matches the command's
 * key. Commands come from other systems, such as the global upgrade purchases. Progress is either
 * accumulated or overwritten, depending on the challenge id. An analytics "available" event fires
 * on the update that first brings progress up to the requirement. Cleanup then marks every command
 * for destruction, so each command is applied in one frame only.
 */
using Entitas;
using System.Collections.Generic;

public class ChallengeSystem : ReactiveSystem<GameEntity>, ICleanupSystem {
    private IGroup<GameEntity> challengeGroup;
    private IGroup<GameEntity> challengeCommandGroup;
    private GameContext gameContext;

    public ChallengeSystem(Contexts contexts) : base(contexts.game) {
        gameContext = contexts.game;
        challengeGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.Challenge));
        challengeCommandGroup = gameContext.GetGroup(GameMatcher.AllOf(GameMatcher.ChallengeCommand));
    }

    protected override ICollector<GameEntity> GetTrigger(IContext<GameEntity> context) {
        return context.CreateCollector(GameMatcher.ChallengeCommand);
    }

    protected override bool Filter(GameEntity entity) {
        return entity.hasChallengeCommand;
    }

    protected override void Execute(List<GameEntity> entities) {
        GameEntity[] challenges = challengeGroup.GetEntities();
        foreach (var entity in entities) {
            foreach (GameEntity challenge in challenges) {
                if (challenge.challengeTriggerKey.value == entity.challengeCommand.triggerKey) {
                    ProcessChallenge(challenge, entity);
                }
            }
        }
    }

    void ProcessChallenge(GameEntity challenge, GameEntity command) {
        // Captured before the update so the event fires only on the transition from below the
        // requirement to at or above it.
        bool available = challenge.challenge.currentValue >= challenge.challenge.requiredValue;
        //has to be one of the challenges that cumulates its progression
        if(challenge.id.value == "challenge5" || challenge.id.value == "challenge6") {
            challenge.challenge.currentValue += command.challengeCommand.value;
        }
        else {
            // Other challenges keep only the latest reported value, so their progress can go down:
            // with 8 of 10 done, a command of 3 leaves 3, while a cumulative challenge would reach
            // 11 and fire the event.
            challenge.challenge.currentValue = command.challengeCommand.value;
        }

        if(challenge.challenge.currentValue >= challenge.challenge.requiredValue && !available) {
            string challengeId = challenge.id.value;
            // The completion counter must already hold this challenge id; the dictionary indexer
            // throws otherwise.
            AnalyticsUtils.SendChallengeEvent("available", challengeId, gameContext.challengeGenerator.completedChallenges[challengeId].ToString());
        }

        UIBind.Instance.Set("challenge_progression", null);
    }

    public void Cleanup() {
        // Every command is marked, matched or not, so unmatched commands are discarded as well.
        var commands = challengeCommandGroup.GetEntities();
        foreach (var challengeCommand in commands) {
            challengeCommand.isDestroy = true;
        }
    }
}
