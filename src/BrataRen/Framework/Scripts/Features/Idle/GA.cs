using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Scripts.Features.Idle
{
    /// <summary>
    /// Analytics settings shared by every event: config holds the payload added to each one.
    /// </summary>
    public static class GA
    {
        public static readonly GAConfig config = new GAConfig();
    }

    public class GAConfig
    {
        readonly Dictionary<string, Func<string>> payload = new Dictionary<string, Func<string>>();

        /// <summary>
        /// The value is read when an event is sent. Adding a key again replaces it.
        /// </summary>
        public void AddToPayload(string key, Func<string> value)
        {
            payload[key] = value;
        }

        /// <summary>
        /// Current payload values. A value that cannot be read now (e.g. no park loaded yet) is left out.
        /// </summary>
        public Dictionary<string, string> GetPayload()
        {
            var values = new Dictionary<string, string>();
            foreach (var pair in payload)
            {
                try
                {
                    values[pair.Key] = pair.Value();
                }
                catch (Exception)
                {
                }
            }
            return values;
        }
    }
}
