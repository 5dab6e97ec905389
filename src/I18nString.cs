using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

/// <summary>
/// A text in several languages, one child element per language code:
/// &lt;title&gt;&lt;es&gt;Rosal&lt;/es&gt;&lt;en&gt;Rose bush&lt;/en&gt;&lt;/title&gt;.
/// </summary>
[Serializable]
public class I18nString : IXmlSerializable {
	
	Dictionary<string, string> texts = new Dictionary<string, string>();
	
	// the text in a language, empty when missing
	public string this[string language] {
		get {
			string text;
			return texts.TryGetValue(language, out text) ? text : string.Empty;
		}
	}
	
	// the text in the current language
	public static implicit operator string(I18nString value) {
		if (ReferenceEquals(value, null)) {
			return null;
		}
		return value[LocaleManager.CurrentLanguage];
	}
	
	#region Serialization Handling
	public XmlSchema GetSchema() {
		return null;
	}
	
	public void ReadXml(XmlReader reader) {
		reader.MoveToContent();
		if (reader.IsEmptyElement) {
			reader.Read();
			return;
		}
		
		reader.ReadStartElement();
		reader.MoveToContent();
		while (reader.NodeType != XmlNodeType.EndElement) {
			if (reader.NodeType == XmlNodeType.Element) {
				string language = reader.LocalName;
				texts[language] = reader.ReadElementContentAsString();
			} else {
				reader.Skip();
			}
			reader.MoveToContent();
		}
		reader.ReadEndElement();
	}
	
	public void WriteXml(XmlWriter writer) {
		foreach (KeyValuePair<string, string> text in texts) {
			writer.WriteElementString(text.Key, text.Value);
		}
	}
	#endregion
}
