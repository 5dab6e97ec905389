using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The interface texts, one I18nString per id, and the language they are shown in.
/// </summary>
public static class LocaleManager {
	
	// EVENTS
	public delegate void TextLoadHandler();
	public static event TextLoadHandler OnTextLoaded;
	
	public delegate void LanguageChangeHandler();
	public static event LanguageChangeHandler OnLanguageChanged;
	
	static Dictionary<string, I18nString> texts = new Dictionary<string, I18nString>();
	
	static string currentLanguage = "es";
	public static string CurrentLanguage {
		get {
			return currentLanguage;
		}
		set {
			currentLanguage = value;
			if (OnLanguageChanged != null) {
				OnLanguageChanged();
			}
		}
	}
	
	// load the texts file: <texts><text id="ui_next"><es>..</es><en>..</en></text>...</texts>
	public static void Load(string filePath) {
		XmlDocument doc = new XmlDocument();
		doc.XmlResolver = null;
		doc.Load(filePath);
		
		texts.Clear();
		foreach (XmlElement node in doc.DocumentElement.SelectNodes("text")) {
			I18nString text = new I18nString();
			XmlNodeReader reader = new XmlNodeReader(node);
			text.ReadXml(reader);
			reader.Close();
			texts[node.GetAttribute("id")] = text;
		}
		
		if (OnTextLoaded != null) {
			OnTextLoaded();
		}
	}
	
	// the text in the current language, empty when the id is unknown
	public static string GetText(string key) {
		I18nString text;
		return texts.TryGetValue(key, out text) ? text[currentLanguage] : string.Empty;
	}
}
