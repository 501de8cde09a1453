using UnityEngine;
using System;
using System.Collections;
using System.Globalization;
using System.Xml;

namespace QUAVITO.DataIO
{
	/// <summary>
	/// Reads Apple XML property lists shipped in the Resources folder: a dict becomes a Hashtable,
	/// an array an ArrayList, a real a boxed float, an integer a boxed int, true/false a bool and
	/// anything else its text.
	/// </summary>
	public class PListManager
	{
		/// <summary>
		/// Loads the text asset at resourcePath and parses its root dict into dict. False when the
		/// asset is missing or is not a plist with a dict at its root.
		/// </summary>
		public static bool ParsePListFileInResourceFolder(string resourcePath, ref Hashtable dict)
		{
			TextAsset asset = Resources.Load<TextAsset>(resourcePath);
			if (asset == null)
			{
				Debug.LogError("PList not found in Resources: " + resourcePath);
				return false;
			}
			try
			{
				XmlDocument document = new XmlDocument();
				document.XmlResolver = null;
				document.LoadXml(asset.text);
				XmlNode root = document.SelectSingleNode("plist/dict");
				if (root == null)
				{
					Debug.LogError("PList has no root dict: " + resourcePath);
					return false;
				}
				dict = (Hashtable)ParseValue(root);
				return true;
			}
			catch (Exception e)
			{
				Debug.LogError("PList could not be read: " + resourcePath + " " + e.Message);
				return false;
			}
		}

		static object ParseValue(XmlNode node)
		{
			switch (node.Name)
			{
			case "dict":
				Hashtable table = new Hashtable();
				XmlNode key = null;
				foreach (XmlNode child in node.ChildNodes)
				{
					if (child.NodeType != XmlNodeType.Element)
						continue;
					if (child.Name == "key")
						key = child;
					else if (key != null)
					{
						table[key.InnerText] = ParseValue(child);
						key = null;
					}
				}
				return table;
			case "array":
				ArrayList list = new ArrayList();
				foreach (XmlNode child in node.ChildNodes)
				{
					if (child.NodeType == XmlNodeType.Element)
						list.Add(ParseValue(child));
				}
				return list;
			case "real":
				return float.Parse(node.InnerText, CultureInfo.InvariantCulture);
			case "integer":
				return int.Parse(node.InnerText, CultureInfo.InvariantCulture);
			case "true":
				return true;
			case "false":
				return false;
			default:
				return node.InnerText;
			}
		}
	}
}
