/*
 * Each run, counts the unique boost powerup timer down by the entity's Time value, and flags the
 * entity for destruction once the timer drops below zero.
 */
using Entitas;

public class BoostPowerupSystem : IExecuteSystem
{
    GameContext context;

    public BoostPowerupSystem(Contexts contexts) {
        context = contexts.game;
    }

    public void Execute() {
        if(context.hasBoostPowerup) {
            var powerupEntity = context.boostPowerupEntity;

            powerupEntity.boostPowerup.timer -= powerupEntity.time.value;

            if(powerupEntity.boostPowerup.timer < 0) {
                powerupEntity.isDestroy = true;
            }
        }
    }
}
