using System.Collections.Generic;

namespace BrataRen.Framework.Services.Advertising
{
    /// <summary>
    /// Ad unit per placement. The ids are placeholders, like the tree's other YOUR_... values.
    /// </summary>
    public static class MoPubAdConfig
    {
        public static readonly Dictionary<string, string> IDs = new Dictionary<string, string>
        {
            { "BANNER", "YOUR_BANNER_AD_UNIT_ID" },
            { "INTERSTITIAL", "YOUR_INTERSTITIAL_AD_UNIT_ID" },
            { "REWARDED_VID", "YOUR_REWARDED_AD_UNIT_ID" }
        };

        public static readonly bool TestMode = true;
    }
}
