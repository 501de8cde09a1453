using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using QUAVITO.DataIO;

namespace QUAVITO.Localisation
{
	/// <summary>
	/// Holds the game's text in the current language. Text may carry "${Key}" tokens, each replaced
	/// by the string stored under Key in Resources "Localisation/&lt;Language&gt;" (a plist dict);
	/// a language without its own table falls back to English.
	/// </summary>
	public class LocalisationConfigurator : MonoBehaviour
	{
		static SystemLanguage language = SystemLanguage.English;
		static Hashtable strings;

		static readonly Regex tokenPattern = new Regex(@"\$\{([^}]+)\}");

		public static void SetLanguageFromSystemLanguage()
		{
			language = Application.systemLanguage;
			strings = null;
		}

		static Hashtable Strings
		{
			get
			{
				if (strings == null)
				{
					Hashtable table = null;
					if (!PListManager.ParsePListFileInResourceFolder("Localisation/" + language, ref table))
						PListManager.ParsePListFileInResourceFolder("Localisation/" + SystemLanguage.English, ref table);
					strings = table ?? new Hashtable();
				}
				return strings;
			}
		}

		/// <summary>
		/// The text with every "${Key}" token replaced; a token without a string stays as it is.
		/// </summary>
		public string LocalisedString(string text)
		{
			if (text == null)
				return null;
			return tokenPattern.Replace(text, match => (Strings[match.Groups[1].Value] as string) ?? match.Value);
		}

		/// <summary>
		/// The string stored under key, or the key itself when there is none.
		/// </summary>
		public string StringForKey(string key)
		{
			return (Strings[key] as string) ?? key;
		}
	}
}
