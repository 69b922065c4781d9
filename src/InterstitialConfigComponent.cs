/*
 * Config-context interstitial ad settings: enabled flag, first-store-click rule and time limit.
 */
using Entitas;
using Entitas.CodeGeneration.Attributes;

[Config]
public class InterstitialConfigComponent : IComponent
{
    public bool enabled;
    public bool showOnFirstStoreClick;
    public float timeLimit;
}
