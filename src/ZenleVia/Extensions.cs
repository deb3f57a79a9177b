/*
 * Adds an upsert for dictionaries whose keys and values share one type: it overwrites an existing
 * key's value or adds the key.
 */
namespace ZenleVia
{
    using System.Collections.Generic;

    public static class Extensions
    {
        public static void AddOrUpdate<T>(this Dictionary<T, T> dict, T key, T newValue)
        {
            if (dict.ContainsKey(key))
            {
                dict[key] = newValue;
            }
            else
            {
                dict.Add(key, newValue);
            }
        }
    }
}
