/*
 * Drives the unique fast-forward entity through two phases. While its timer is positive, it speeds
 * the engine's time scale and advances the timer and every slot item's time by the frame time
 * times a ratio. Once the timer runs out, it resets the time scale and starts the cooldown. The
 * cooldown then counts down at normal rate, and the entity is destroyed when it drops below zero.
 */
using Entitas;
using UnityEngine;

public class FastForwardSystem : IExecuteSystem {
    private GameContext context;
    private float animationDuration = 5.0f;

    public FastForwardSystem(Contexts contexts) {
        context = contexts.game;
    }

    public void Execute() {
        if (context.hasFastForward) {
            var entity = context.fastForwardEntity;
            var powerUpConfig = ConfigManager.GetConfigEntity("fastForward");
            if (entity.fastForward.timer > 0) {
                // For example, a configured duration of 60 gives a ratio of 12, so a frame time of
                // 0.1 advances the timer and every attraction by 1.2.
                float ratio = powerUpConfig.powerUpConfig.duration / animationDuration;
                Time.timeScale = 25 * 1;
                entity.fastForward.timer -= entity.time.value * ratio;
                // Every SlotItem entity must carry Time, since its value is read without a check.
                var attractions = context.GetGroup(GameMatcher.SlotItem).GetEntities();
                foreach (var attraction in attractions) {
                    attraction.time.value += entity.time.value * ratio;
                }
                if (entity.fastForward.timer <= 0) {
                    Time.timeScale = 1;
                    entity.fastForward.cooldown = powerUpConfig.powerUpConfig.cooldown;
                Main.Instance.menuManager.Present<BrataRen.MenuSystem.InGameMenu>(false);        }
            }
            else if (entity.fastForward.cooldown >= 0) {
                entity.fastForward.cooldown -= entity.time.value;
                if (entity.fastForward.cooldown < 0) {
                    entity.isDestroy = true;
                }
            }
        }
    }
}
