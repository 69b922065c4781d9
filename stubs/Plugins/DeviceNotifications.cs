// Stands in for the device local-notification plug-in that the game's NotificationProvider hands on to.
// No device is reached: it records whether it was initialized and whether the game is registered
// for notifications (registering asks the device and is granted; unregistering cancels them).
public static class DeviceNotifications
{
    public static bool Initialized { get; private set; }
    public static bool Registered { get; private set; }

    public static void Initialize()
    {
        Initialized = true;
    }

    public static void Register()
    {
        Registered = true;
    }

    public static void Unregister()
    {
        Registered = false;
    }
}
