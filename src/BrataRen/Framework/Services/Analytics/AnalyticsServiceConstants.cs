/*
 * Holds the analytics context name and the keys of its settings. AnalyticsService reads the
 * context named CONTEXT_NAME when given no name.
 */
namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// The analytics context's name and the keys of its settings (filled by ContextInitializer).
    /// </summary>
    public static class AnalyticsServiceConstants
    {
        public const string CONTEXT_NAME = "analytics";
        public const string ENVIRONMENT = "environment";
        public const string APPLICATION_ID = "application_id";
        public const string ADJUST_APP_TOKEN = "adjust_app_token";
        public const string ADJUST_ATTRIBUTION_EVENT_TOKEN = "adjust_attribution_event_token";
        public const string ADJUST_REVENUE_EVENT_TOKEN = "adjust_revenue_event_token";
        /// <summary>
        /// AnalyticsService.Awake reads this setting as a map from event name to Adjust token.
        /// </summary>
        public const string ADJUST_CUSTOM_EVENT_TOKEN_MAP = "adjust_custom_event_token_map";
        public const string BUFFER_TYPE = "buffer_type";
    }

    public enum BufferType
    {
        ASYNC
    }

    public enum Environment
    {
        Production
    }
}
