/*
 * Spends one click-boost charge per frame: while the player's counter is positive, the boost is
 * added to the time of every generating slot item and the counter drops by one. A counter of 3
 * therefore boosts three consecutive frames.
 */
using Entitas;

public class ClickBoostSystem : IExecuteSystem {
    private GameContext context;
    private GameEntity gameEntity;

    private IGroup<GameEntity> timeGroup;
    public ClickBoostSystem(Contexts contexts) {
        context = contexts.game;
        gameEntity = context.gameEntity;

        timeGroup = context.GetGroup(GameMatcher.AllOf(GameMatcher.Time, GameMatcher.SlotItem, GameMatcher.GenerateCurrency));
    }

    public void Execute() {
        GameEntity playerEntity = context.playerEntity;
        if (playerEntity.clickBoostCounter.value > 0) {
            var boost = AttractionUtils.GetClickBoost();
            foreach (var entity in timeGroup) {
                entity.time.value += boost;
                if (entity.hasAttendant && entity.attendant.id.Equals("attendant7")) {
                    // attendant7 adds a share of the boost on top: an effect value of 0.5 makes
                    // the total 1.5 times the boost.
                    entity.time.value += boost * (float)entity.attendant.effectValue;
                }
            }

            playerEntity.clickBoostCounter.value--;
        }
    }
}
