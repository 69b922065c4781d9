/*
 * Notification provider contract extending IProvider: Init, RegisterNotificationService and a
 * settable isEnabled flag.
 */
using BrataRen.Framework.Services;

public interface INotification : IProvider
{
    void Init();
    void RegisterNotificationService();

    bool isEnabled { get; set; }
}
