/*
 * Thin wrapper over Newtonsoft JsonConvert, with default settings, for turning objects into JSON
 * text and back.
 */
using UnityEngine;

using Newtonsoft.Json;

namespace BrataRen
{
    public static class Json
    {
        public static string Serialize(object anObject)
        {
            return JsonConvert.SerializeObject(anObject);
        }
        public static T Deserialize<T>(string jsonString)
        {
            return JsonConvert.DeserializeObject<T>(jsonString);
        }
    }
}
