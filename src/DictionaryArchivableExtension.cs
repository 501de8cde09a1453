/*
 * Wraps a DictionaryArchivable's Save and Load so that its keys carry a prefix. Saving prepends
 * the prefix to every key, and loading strips it before handing the entries on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class DictionaryArchivableExtension {
	public static Dictionary<string,string> SaveAddingKeyPrefix(this DictionaryArchivable archivable, string prefix) {
		var savedDictionary = archivable.Save ();
		var outDictionary = new Dictionary<string, string> ();
		foreach (var entry in savedDictionary) {
			outDictionary [prefix + entry.Key] = entry.Value;
		}
		return outDictionary;
	}
	public static void LoadRemovingKeyPrefix(this DictionaryArchivable archivable, Dictionary<string,string> input, string prefix) {
		var outDictionary = new Dictionary<string, string> ();
		foreach (var entry in input) {
			// Keys without the prefix pass through unchanged. With prefix "a.", the keys "a.x" and
			// "x" both become "x", and the one enumerated later wins.
			if (entry.Key.StartsWith (prefix))
				outDictionary [entry.Key.Substring (prefix.Length)] = entry.Value;
			else
				outDictionary [entry.Key] = entry.Value;
		}
		archivable.Load (outDictionary);
	}
}
