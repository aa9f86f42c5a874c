/*
 * Wraps collections so Unity's serializer can store them: a list is held in one serialized field,
 * and a dictionary is copied into parallel key and value lists before serialization and rebuilt
 * from them afterwards.
 */
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Xml.Serialization;

namespace HookMaster
{
    // For serializing lists
    [Serializable]
    public class Serialization<T>
    {
        [SerializeField]
        List<T> target;
        /// <summary>
        /// Returns the same list that was passed in, not a copy.
        /// </summary>
        public List<T> ToList() { return target; }

        public Serialization(List<T> target)
        {
            this.target = target;
        }
    }

    // For serializing dictionaries
    [Serializable]
    public class Serialization<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        List<TKey> keys;
        [SerializeField]
        List<TValue> values;
        Dictionary<TKey, TValue> target;
        public Dictionary<TKey, TValue> ToDictionary() { return target; }
        public Serialization(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }

        public void OnBeforeSerialize()
        {
            // Keys and Values enumerate in matching order, so keys[i] pairs with values[i]; a null
            // target throws here.
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }

        public void OnAfterDeserialize()
        {
            // Entries beyond the shorter list are dropped: 3 keys and 2 values give a 2-entry
            // dictionary, and a repeated key makes Add throw.
            var count = Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; ++i)
            {
                target.Add(keys[i], values[i]);
            }
        }
    }

}
