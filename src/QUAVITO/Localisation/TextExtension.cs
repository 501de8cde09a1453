using QUAVITO.Localisation;

namespace UnityEngine.UI
{
	/// <summary>
	/// Sets a label's text, localised through the scene's LocalisationConfigurator.
	/// </summary>
	public static class TextExtension
	{
		/// <summary>
		/// The configurator tagged in the scene; one is made when the scene has none.
		/// </summary>
		public static LocalisationConfigurator FetchConfigurator()
		{
			GameObject configuratorObject = GameObject.FindGameObjectWithTag(Tags.localisationConfigurator);
			if (configuratorObject == null)
			{
				configuratorObject = new GameObject("LocalisationConfigurator");
				configuratorObject.tag = Tags.localisationConfigurator;
				Object.DontDestroyOnLoad(configuratorObject);
				return configuratorObject.AddComponent<LocalisationConfigurator>();
			}
			return configuratorObject.GetComponent<LocalisationConfigurator>();
		}

		public static void LocaliseAndSetText(this Text label, string text)
		{
			label.text = FetchConfigurator().LocalisedString(text);
		}

		public static void SetText(this Text label, string text)
		{
			label.text = text;
		}

		public static void SetEmpty(this Text label)
		{
			label.text = string.Empty;
		}

		public static string GetLocalisedStringForKey(this Text label, string key)
		{
			return FetchConfigurator().StringForKey(key);
		}
	}
}
