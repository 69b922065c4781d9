/*
 * Unique game component holding completed challenges and challenge chances, both keyed by string,
 * plus a first-time flag.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
[Unique]
public class ChallengeGeneratorComponent : IComponent
{
    public Dictionary<string, int> completedChallenges;
    public Dictionary<string, int> challengeChances;
    public bool isFirstTime;
}
