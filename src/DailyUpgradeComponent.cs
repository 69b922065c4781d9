/*
 * Component in both config and game contexts with an active flag and a float timer.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config, Game]
public class DailyUpgradeComponent : IComponent
{
    public bool isActive;
    public float timer;
}
