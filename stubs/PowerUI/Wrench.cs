// Stand-in for PowerUI's text library (Wrench): the types that src/Wrench names but doesn't hold.
// A language file is XML: a root element with the attributes name, code and goes ("leftwards" for a
// right-to-left language), and an element per text, <key>text</key>.
using System.Xml.Linq;
using Wrench.Util;

namespace Wrench
{
	/// <summary>Text settings shared by every VariableSet.</summary>
	public static class Text
	{
		/// <summary>Appended to a code to look up its variant first (e.g. a gendered form); none by default.</summary>
		public static string VariableModifiers = string.Empty;

		/// <summary>The text with the characters that HTML reads as markup written as entities.</summary>
		public static string Escape(string text) { return System.Net.WebUtility.HtmlEncode(text); }
	}

	/// <summary>Finds the named groups of a language for LanguageSet.LoadGroup.</summary>
	public class LanguageLoader
	{
		/// <summary>The group in the language with this code, or null; this plain loader has no source, so it has none.</summary>
		public virtual LanguageSet GetGroup(string groupName, string code) { return null; }
	}
}

namespace Wrench.Util
{
	/// <summary>Holds the markup of a language file for LanguageElement.</summary>
	public class MLLexer
	{
		public readonly string Text;

		public MLLexer(string text) { Text = text; }
	}

	/// <summary>Reads a language file into a LanguageSet: its name, code, direction and texts.</summary>
	public class LanguageElement
	{
		public LanguageElement(LanguageSet set, MLLexer lexer)
		{
			XElement root = XElement.Parse(lexer.Text);
			if (root.Attribute("name") != null) set.Name = root.Attribute("name").Value;
			if (root.Attribute("code") != null) set.Code = root.Attribute("code").Value;
			if (root.Attribute("goes") != null) set.GoesLeftwards = root.Attribute("goes").Value == "leftwards";
			foreach (XElement entry in root.Elements())
				set[entry.Name.LocalName] = entry.HasElements ? string.Concat(entry.Nodes()) : entry.Value;
		}
	}
}
