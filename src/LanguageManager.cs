using UnityEngine;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Interface texts by id in the current language, read from XML tables in Resources:
/// &lt;messages&gt;&lt;message id="KEY"&gt;&lt;en&gt;...&lt;/en&gt;&lt;pt&gt;...&lt;/pt&gt;&lt;es&gt;...&lt;/es&gt;&lt;/message&gt;&lt;/messages&gt;.
/// </summary>
public static class LanguageManager
{
	const string defaultTable = "Messages";
	static readonly string[] languageTags = new string[]{ "en", "pt", "es" };
	static Dictionary<string, Dictionary<string, XmlNode>> tables = new Dictionary<string, Dictionary<string, XmlNode>>();

	public static string GetMessage(string key) {
		return GetMessage(defaultTable, key);
	}

	/// <summary>
	/// A missing table, key or translation gives the key itself, so callers can always use the
	/// result as a string.
	/// </summary>
	public static string GetMessage(string tagFile, string key) {
		XmlNode message;
		if(!Table(tagFile).TryGetValue(key, out message)) {
			return key;
		}
		XmlNode text = message.SelectSingleNode(languageTags[GlobalSettings.languageIndex]);
		return text == null ? key : text.InnerXml;
	}

	static Dictionary<string, XmlNode> Table(string tagFile) {
		Dictionary<string, XmlNode> table;
		if(tables.TryGetValue(tagFile, out table)) {
			return table;
		}
		table = new Dictionary<string, XmlNode>();
		TextAsset asset = Resources.Load(tagFile, typeof(TextAsset)) as TextAsset;
		if(asset != null) {
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(asset.text);
			foreach(XmlNode message in doc.SelectNodes("/messages/message")) {
				table[message.Attributes["id"].Value] = message;
			}
		}
		tables[tagFile] = table;
		return table;
	}
}
