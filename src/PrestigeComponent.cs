/*
 * Game-context prestige state: a count, a gold amount, the selected perks, an availability flag
 * and a float timer.
 */
using System.Collections.Generic;
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Game]
public class PrestigeComponent : IComponent
{
    public int count;
    public double goldAmount;
    public List<PerkData> selectedPerks;
    public bool isAvailable;
    public float timer;
}
