using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// The data folder's config.xml: file and folder paths by key, and plain values by key.
/// </summary>
public static class Config {
	
	// EVENTS
	public delegate void ErrorHandler(string message);
	public static event ErrorHandler OnError;
	
	public delegate void CompleteHandler();
	public static event CompleteHandler OnCompleted;
	
	static Dictionary<string, string> paths = new Dictionary<string, string>();
	static Dictionary<string, string> vars = new Dictionary<string, string>();
	
	// the local folder the data is downloaded to
	public static string GetDefaultDataPath() {
		return Application.persistentDataPath + "/data";
	}
	
	// the data folder as a URL, "file://" + folder
	public static string DataPath {
		get {
			return "file://" + GetDefaultDataPath();
		}
	}
	
	// load the config
	public static void Load() {
		XmlDownload xmlDownload = new XmlDownload(DataPath + "/config.xml", true);
		xmlDownload.OnXmlCompleted += OnXmlCompleted;
		xmlDownload.OnError += OnDownloadError;
		xmlDownload.Start(false);
	}
	
	static void OnDownloadError(Download sender, string errorMessage) {
		if (OnError != null) {
			OnError(errorMessage);
		}
	}
	
	// <config><path key="plants">plants.xml</path>...<var key="fbAppId">...</var></config>
	static void OnXmlCompleted(XmlDownload sender, XmlDocument doc) {
		if (doc.DocumentElement == null || doc.DocumentElement.Name != "config") {
			if (OnError != null) {
				OnError("config.xml has no config element: " + sender.Url);
			}
			return;
		}
		
		paths.Clear();
		vars.Clear();
		foreach (XmlElement node in doc.DocumentElement.SelectNodes("path")) {
			paths[node.GetAttribute("key")] = node.InnerText.Trim();
		}
		foreach (XmlElement node in doc.DocumentElement.SelectNodes("var")) {
			vars[node.GetAttribute("key")] = node.InnerText.Trim();
		}
		
		if (OnCompleted != null) {
			OnCompleted();
		}
	}
	
	// a path relative to the data folder, null when the key is unknown
	public static string Path(string key) {
		string value;
		return paths.TryGetValue(key, out value) ? value : null;
	}
	
	// a value, null when the key is unknown
	public static string Var(string key) {
		string value;
		return vars.TryGetValue(key, out value) ? value : null;
	}
}
