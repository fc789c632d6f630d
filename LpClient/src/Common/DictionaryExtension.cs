/*
 * Adds a merge helper for dictionaries.
 */
using System;
using System.Collections.Generic;

namespace Common
{
    public static class DictionaryExtension
    {
        /// <summary>
        /// Copies entries from collection into source. A null collection throws
        /// ArgumentNullException.
        /// </summary>
        public static void AddRange<T, S>(this Dictionary<T, S> source, Dictionary<T, S> collection)
        {
            if (collection == null)
            {
                throw new ArgumentNullException("Collection is null");
            }

            foreach (var item in collection)
            {
                // Existing keys keep the value already in source, so duplicate keys are skipped
                // instead of throwing.
                if (!source.ContainsKey(item.Key))
                {
                    source.Add(item.Key, item.Value);
                }
            }
        }
    }
}
