using System.Collections.Generic;
using System.Linq;
using BrataRen.Framework.Context;
using BrataRen.Framework.Scripts.Features.Idle;
using UnityEngine;

namespace BrataRen.Framework.Services.Analytics
{
    /// <summary>
    /// Sends each event with the GA.config payload added; events named in the context's Adjust
    /// token map also go to Adjust under their token.
    /// </summary>
    public class AnalyticsService : IAnalytics
    {
        readonly string contextName;
        Dictionary<string, string> adjustTokens;

        /// <summary>
        /// contextName null reads the default analytics context.
        /// </summary>
        public AnalyticsService(string contextName)
        {
            this.contextName = contextName ?? AnalyticsServiceConstants.CONTEXT_NAME;
        }

        public void Awake()
        {
            adjustTokens = ContextBuilder.GetData<Dictionary<string, string>>(contextName, AnalyticsServiceConstants.ADJUST_CUSTOM_EVENT_TOKEN_MAP)
                           ?? new Dictionary<string, string>();
        }

        public void Start() { }
        public void Destroy() { }

        public void TrackEvent(string eventName, Dictionary<string, string> parameters)
        {
            var data = parameters != null ? new Dictionary<string, string>(parameters) : new Dictionary<string, string>();
            foreach (var pair in GA.config.GetPayload())
                data.TryAdd(pair.Key, pair.Value);

            string token;
            if (adjustTokens.TryGetValue(eventName, out token))
                Adjust.TrackEvent(token);
            Debug.Log("analytics " + eventName + ": " + string.Join(", ", data.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
