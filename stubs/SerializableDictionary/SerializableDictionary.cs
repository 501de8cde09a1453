// Stand-in for the SerializableDictionary asset: a dictionary that survives JsonUtility through key and value lists.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>A Dictionary&lt;TKey, TValue&gt; in a plain serializable class: JsonUtility writes only the
/// keys and values lists, filled before serializing and read back after deserializing.</summary>
[Serializable]
public class SerializableDictionary<TKey, TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    private List<TKey> keys = new List<TKey>();

    [SerializeField]
    private List<TValue> values = new List<TValue>();

    [NonSerialized]
    private Dictionary<TKey, TValue> dictionary;

    private Dictionary<TKey, TValue> Dictionary
    {
        get
        {
            if (dictionary == null)
            {
                dictionary = new Dictionary<TKey, TValue>();
            }
            return dictionary;
        }
    }

    public TValue this[TKey key]
    {
        get { return Dictionary[key]; }
        set { Dictionary[key] = value; }
    }

    public int Count
    {
        get { return Dictionary.Count; }
    }

    public bool ContainsKey(TKey key)
    {
        return Dictionary.ContainsKey(key);
    }

    public void OnBeforeSerialize()
    {
        keys = new List<TKey>(Dictionary.Keys);
        values = new List<TValue>(Dictionary.Values);
    }

    public void OnAfterDeserialize()
    {
        dictionary = new Dictionary<TKey, TValue>();
        if (keys == null || values == null)
        {
            return;
        }
        int count = Math.Min(keys.Count, values.Count);
        for (int i = 0; i < count; i++)
        {
            dictionary[keys[i]] = values[i];
        }
    }
}
