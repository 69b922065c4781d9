/*
 * Dictionary helpers for writing a key whether or not it exists and for reading with a fallback.
 */
using System.Collections.Generic;

public static class DictionaryExtension
{
    public static void AddOrUpdate<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue value)
    {
        if (dict.ContainsKey(key))
        {
            dict[key] = value;
        }
        else
        {
            dict.Add(key, value);
        }
    }

    /// <summary>
    /// Missing keys give defaultValue without being added, so the dictionary is left unchanged.
    /// </summary>
    public static TValue Get<TKey, TValue>(this Dictionary<TKey, TValue> dict, TKey key, TValue defaultValue)
    {
        if (dict.ContainsKey(key))
        {
            return dict[key];
        }

        return defaultValue;
    }

    /// <summary>
    /// A missing currency reads as zero.
    /// </summary>
    public static Currency Get(this Dictionary<string, Currency> dict, string key)
    {
        // A fresh Currency(0) is built on every call, whether the key is found or not.
        return dict.Get(key, new Currency(0));
    }
}
