using System.Collections.Generic;
using System.Linq;

public static class RandomGenerateUtils
{
    /// <summary>
    /// Picks one candidate with odds by its chance. As with perks: every candidate's chance grows by
    /// its delta, the picked one goes back to its base. Returns the picked index.
    /// </summary>
    public static int Pick(List<ConfigEntity> candidates, Dictionary<string, int> chances)
    {
        int roll = UnityEngine.Random.Range(0, candidates.Sum(c => chances[c.id.value]));
        int index = 0;
        for (; index < candidates.Count - 1; index++)
        {
            roll -= chances[candidates[index].id.value];
            if (roll < 0)
                break;
        }
        foreach (var candidate in candidates)
        {
            chances[candidate.id.value] += candidate.randomGenerate.chanceDelta;
        }
        chances[candidates[index].id.value] = candidates[index].randomGenerate.baseChance;
        return index;
    }

    /// <summary>
    /// Gives every configured id a count of 0 and its base chance, also in saves made before the
    /// id existed, as the callers index both by id without checking.
    /// </summary>
    public static void AddMissing(ConfigEntity[] configs, Dictionary<string, int> counts, Dictionary<string, int> chances)
    {
        foreach (var config in configs)
        {
            counts.TryAdd(config.id.value, 0);
            chances.TryAdd(config.id.value, config.randomGenerate.baseChance);
        }
    }
}
