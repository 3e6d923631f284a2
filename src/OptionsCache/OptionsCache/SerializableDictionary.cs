/*
 * Thread-safe dictionary subclass that adds only the Serializable attribute.
 */
using System;
using System.Collections.Concurrent;

namespace OptionsCache
{
    [Serializable]
    public class SerializableDictionary<TKey, TValue> : ConcurrentDictionary<TKey, TValue>
    {
    }
}
