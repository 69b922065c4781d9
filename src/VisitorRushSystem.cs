/*
 * While the game context holds a visitor rush, its timer is reduced each execute; once below zero
 * the rush entity is flagged to destroy, the attraction UI binding is reset, idle info refreshed,
 * and a challenge command is created with the current global income boost.
 */
using Entitas;
using BrataRen.Tutorial;
using UnityEngine;

public class VisitorRushSystem : IExecuteSystem {
    GameContext context;

    public VisitorRushSystem(Contexts contexts) {
        this.context = contexts.game;
    }

    public void Execute()
    {
        if (context.hasVisitorRush)
        {
            GameEntity entity = context.visitorRushEntity;
            // Example: timer 10 and time.value 0.5 reach 0 after 20 executes but go below zero
            // only on the 21st.
            entity.visitorRush.timer -= entity.time.value;
            if (entity.visitorRush.timer < 0f)
            {
                entity.isDestroy = true;
                UIBind.Instance.Set("update_attraction", 0);
                UIUtils.UpdateIdleInfo();
                GameEntity challengeEntity = Contexts.sharedInstance.game.CreateEntity();
                challengeEntity.AddChallengeCommand("reach_income_multiplier", AttractionUtils.GetGlobalIncomeBoostValue());
            }
        }
    }
}
