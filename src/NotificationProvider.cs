using BrataRen.Framework.Services.Database;

/// <summary>
/// Device notifications with an on/off switch kept in the store; while on, the game is registered
/// with the device's notification plug-in.
/// </summary>
public class NotificationProvider : INotification
{
    const string ENABLED_KEY = "notifications_enabled";

    public void Awake() { }
    public void Start() { }
    public void Destroy() { }

    public void Init()
    {
        DeviceNotifications.Initialize();
    }

    public void RegisterNotificationService()
    {
        if (isEnabled)
            DeviceNotifications.Register();
    }

    public bool isEnabled
    {
        get { return GameServices.DB.GetBool(ENABLED_KEY, true); }
        set
        {
            ((IWDataStore)GameServices.DB).SetBool(ENABLED_KEY, value, true);
            if (value)
                DeviceNotifications.Register();
            else
                DeviceNotifications.Unregister();
        }
    }
}
