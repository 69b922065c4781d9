namespace BrataRen.Framework.Services
{
    /// <summary>
    /// A service registered with ServiceLocator: Awake and Start run at boot, Destroy when it is replaced.
    /// </summary>
    public interface IProvider
    {
        void Awake();
        void Start();
        void Destroy();
    }
}
