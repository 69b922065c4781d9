using Entitas;
using Entitas.CodeGeneration.Attributes;
using BrataRen.Framework.Services.StoreSystem.Unity;
using BrataRen.Framework.Util;

/// <summary>
/// A fieldless flag: Entitas generates an isRemoveAds bool on game entities.
/// </summary>
[Game]
public class RemoveAdsComponent : IComponent
{

}
