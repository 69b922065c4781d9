/*
 * Reads challenge entities from the game context, leaving out those flagged for destroy:
 * challenges in creation order, new challenges by ascending timer, and whether any challenge has
 * met its target.
 */
using System.Collections.Generic;
using System.Linq;
using Entitas;
using BrataRen.MenuSystem;
using UnityEngine;

public static class ChallengeUtils
{
    public static bool IsChallengeCompleted(GameEntity challengeEntity)
    {
        // A challenge is complete once its current value meets or exceeds the required one, e.g.
        // 10 of 10.
        return challengeEntity.challenge.currentValue >= challengeEntity.challenge.requiredValue;
    }
    
    public static List<GameEntity> GetNewChallenges()
    {
        var group = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.NewChallenge).NoneOf(GameMatcher.Destroy));
        return group.OrderBy(arg => arg.newChallenge.timer).ToList();
    }
    
    public static List<GameEntity> GetChallenges()
    {
        var group = Contexts.sharedInstance.game.GetGroup(GameMatcher.AllOf(GameMatcher.Challenge).NoneOf(GameMatcher.Destroy));
        return group.OrderBy(arg => arg.creationIndex).ToList();
    }
    
    public static bool CanCompleteAnyChallenge()
    {
        var challenges = GetChallenges();
        // Stops at the first completed challenge.
        foreach (var challenge in challenges)
        {
            if (IsChallengeCompleted(challenge))
            {
                return true;
            }
        }
        return false;
    }
}
