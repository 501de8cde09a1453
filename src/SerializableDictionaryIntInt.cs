using System;

/// <summary>
/// Example implementation of serializable dictionary for use with <see cref="SerializableDictionaryPropertyDrawer"/>.
/// </summary>
[Serializable]
public class SerializableDictionaryIntInt : SerializableDictionary<int, int> { }
