/*
 * Boots the framework service locator with one provider per service type and exposes static
 * accessors that resolve services from it. Initialize first writes the analytics context, then
 * constructs and registers the providers, including a multi-backend data store, ads, store,
 * tutorial, data and notification services, then links the user service to the data store and
 * advertising to analytics. Every accessor queries ServiceLocator.Instance on each access, so they
 * return services only after Initialize has run.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.AudioService;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.UserService;
using BrataRen.Framework.Services.Advertising;
using BrataRen.Framework.Services.StoreSystem;
public static class GameServices
{
    /// <summary>
    /// The calls after Boot go through the locator properties, so they must stay after it;
    /// Notification.Init runs before RegisterNotificationService.
    /// </summary>
    public static void Initialize()
    {
        ContextInitializer.Initialize();
        // The data store is a MultiBackendDatabase with a single PlayerPrefsDB backend.
        ServiceLocator.Boot(new Dictionary<Type, IProvider>
        {
            {
                typeof(IDataStore),
                new MultiBackendDatabase(
                    new PlayerPrefsDB(false, string.Empty)
                )
            },
            {
                typeof(IUserService),
                new UserProvider()
            },
            {
                typeof(IAudio),
                new AudioProvider()
            },
            {
                typeof(IAnalytics),
                new AnalyticsService(null)
            },
            {
                typeof(TutorialManager),
                new TutorialManager()
            },
            {
                typeof(DataProvider),
                new DataProvider()
            },
            {
                typeof(IAdvertising),
                InitAdProvider()
            },
            {
                typeof(AdManager),
                new AdManager()
            },
            {
                typeof(IStore),
                InitStoreProvider()
            },
            {
                typeof(StoreManager),
                new StoreManager()
            },
            {
                typeof(INotification),
                new NotificationProvider()
            }
        }, null);
        User.RegisterProvider(DB);
        Advertising.RegisterProvider(Analytics);
        Notification.Init();
        Notification.RegisterNotificationService();
    }
    /// <summary>
    /// Generic lookup for any registered provider type, such as StoreManager, which has no
    /// dedicated property.
    /// </summary>
    public static T GetService<T>() where T : IProvider
    {
        return ServiceLocator.Instance.GetService<T>();
    }
    public static IDataStore DB => ServiceLocator.Instance.GetService<IDataStore>();
    public static IAudio Audio => ServiceLocator.Instance.GetService<IAudio>();
    public static IUserService User => ServiceLocator.Instance.GetService<IUserService>();
    public static IAnalytics Analytics => ServiceLocator.Instance.GetService<IAnalytics>();
    public static TutorialManager TutorialManager => ServiceLocator.Instance.GetService<TutorialManager>();
    public static DataProvider DataProvider => ServiceLocator.Instance.GetService<DataProvider>();
    public static IAdvertising Advertising => ServiceLocator.Instance.GetService<IAdvertising>();
    public static AdManager AdManager => ServiceLocator.Instance.GetService<AdManager>();
    public static INotification Notification => ServiceLocator.Instance.GetService<INotification>();

    /// <summary>
    /// Builds the MoPub adapter with configured ad unit ids, a "BANNER" placement, one
    /// "INTERSTITIAL" placement and the configured test mode.
    /// </summary>
    static IAdvertising InitAdProvider()
    {
        return new MoPubAdapter(MoPubAdConfig.IDs,
                                "BANNER", true,
                                new[] {
                                    "INTERSTITIAL"
                                }, null, MoPubAdConfig.TestMode, null);
    }

    /// <summary>
    /// GameController.Start casts Store to AndroidStoreAdapter, which holds because this is the
    /// adapter registered.
    /// </summary>
    static IStore InitStoreProvider()
    {
        return new AndroidStoreAdapter(new StoreConfig());
    }

    public static BrataRen.Framework.Services.StoreSystem.IStore Store => ServiceLocator.Instance.GetService<BrataRen.Framework.Services.StoreSystem.IStore>();
}
