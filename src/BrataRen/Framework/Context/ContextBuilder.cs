using System.Collections.Generic;

namespace BrataRen.Framework.Context
{
    /// <summary>
    /// Named bags of settings, filled before the services that read them are built:
    /// Create().BeginContext(name).PutData(key, value, overwrite)...EndContext(), read with GetData.
    /// </summary>
    public class ContextBuilder
    {
        static readonly Dictionary<string, Dictionary<string, object>> contexts = new Dictionary<string, Dictionary<string, object>>();

        string name;
        Dictionary<string, object> data;

        public static ContextBuilder Create()
        {
            return new ContextBuilder();
        }

        /// <summary>
        /// Opens the named context; one filled earlier keeps its values.
        /// </summary>
        public ContextBuilder BeginContext(string contextName)
        {
            name = contextName;
            Dictionary<string, object> existing;
            data = contexts.TryGetValue(contextName, out existing) ? new Dictionary<string, object>(existing) : new Dictionary<string, object>();
            return this;
        }

        /// <summary>
        /// Without overwrite, a key the context already holds keeps its value.
        /// </summary>
        public ContextBuilder PutData(string key, object value, bool overwrite)
        {
            if (overwrite || !data.ContainsKey(key))
                data[key] = value;
            return this;
        }

        public void EndContext()
        {
            contexts[name] = data;
        }

        /// <summary>
        /// The value under key in the named context, or default when either is missing.
        /// </summary>
        public static T GetData<T>(string contextName, string key)
        {
            Dictionary<string, object> context;
            object value;
            if (contexts.TryGetValue(contextName, out context) && context.TryGetValue(key, out value) && value is T)
                return (T)value;
            return default(T);
        }
    }
}
