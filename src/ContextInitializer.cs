/*
 * Stores analytics settings in the named analytics context through the framework's fluent builder:
 * production environment, application id, Adjust app and event tokens, a map from game event names
 * to Adjust event tokens, and asynchronous buffering.
 */
using System.Collections.Generic;
using BrataRen.Framework.Context;
using BrataRen.Framework.Services.Analytics;

public static class ContextInitializer
{
    public static void Initialize()
    {
        // BeginContext opens the named context, each PutData adds one key and value, and
        // EndContext closes it; GameServices.Initialize calls this before it constructs the
        // services, including the analytics service.
        ContextBuilder.Create()
            .BeginContext(AnalyticsServiceConstants.CONTEXT_NAME)
            .PutData(AnalyticsServiceConstants.ENVIRONMENT, Environment.Production, false)
            .PutData(AnalyticsServiceConstants.APPLICATION_ID, "YOUR_APPLICATION_ID", false)
            .PutData(AnalyticsServiceConstants.ADJUST_APP_TOKEN, "YOUR_ADJUST_APP_TOKEN", false)
            .PutData(AnalyticsServiceConstants.ADJUST_ATTRIBUTION_EVENT_TOKEN, string.Empty, false)
            .PutData(AnalyticsServiceConstants.ADJUST_REVENUE_EVENT_TOKEN, string.Empty, false)
            .PutData(AnalyticsServiceConstants.ADJUST_CUSTOM_EVENT_TOKEN_MAP, new Dictionary<string, string>
            {
                { "event_day_1", "YOUR_EVENT_TOKEN_DAY_1" },
                { "event_day_7", "YOUR_EVENT_TOKEN_DAY_7" },
                { "event_day_30", "YOUR_EVENT_TOKEN_DAY_30" },
                { "event_first_purchase", "YOUR_EVENT_TOKEN_FIRST_PURCHASE" }
            }, false)
            .PutData(AnalyticsServiceConstants.BUFFER_TYPE, BufferType.ASYNC, false)
            .EndContext();
    }
}
