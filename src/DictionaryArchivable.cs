using System.Collections.Generic;

/// <summary>
/// An object that saves itself as string pairs and loads itself back from them.
/// </summary>
public interface DictionaryArchivable
{
    Dictionary<string, string> Save();
    void Load(Dictionary<string, string> dict);
}
