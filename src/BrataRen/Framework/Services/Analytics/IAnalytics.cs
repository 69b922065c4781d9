using System.Collections.Generic;

namespace BrataRen.Framework.Services.Analytics
{
    public interface IAnalytics : IProvider
    {
        /// <summary>
        /// parameters may be null.
        /// </summary>
        void TrackEvent(string eventName, Dictionary<string, string> parameters);
    }
}
