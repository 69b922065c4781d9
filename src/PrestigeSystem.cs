/*
 * Counts down the player's prestige timer by the player entity's per-frame time and makes prestige
 * available once the timer is at or below zero and goldAmount exceeds the requirement.
 */
using Entitas;
using UnityEngine;

public class PrestigeSystem : IInitializeSystem, IExecuteSystem
{
    private GameContext context;
    private GameEntity playerEntity;

    public PrestigeSystem(Contexts contexts)
    {
        context = contexts.game;
    }

    public void Initialize()
    {
        playerEntity = context.playerEntity;
        // The player entity must exist before this runs; TimeSystem advances the Time component
        // added here.
        if (!playerEntity.hasTime)
        {
            playerEntity.AddTime(0);
        }
    }

    public void Execute()
    {
        if (!playerEntity.prestige.isAvailable)
        {
            if (playerEntity.prestige.timer <= 0 && playerEntity.prestige.goldAmount > PrestigeUtils.GetPrestigeRequirement())
            {
                playerEntity.prestige.isAvailable = true;
            }

            if (playerEntity.prestige.timer > 0)
            {
                playerEntity.prestige.timer -= playerEntity.time.value;
            }
        }
    }
}
