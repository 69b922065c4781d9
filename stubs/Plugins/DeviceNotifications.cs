// Stands in for the device local-notification plug-in that the game's NotificationProvider hands on to.
// No device is reached: the calls do nothing.
public static class DeviceNotifications
{
    public static void Initialize() { }
    public static void Register() { }
    public static void Unregister() { }
}
