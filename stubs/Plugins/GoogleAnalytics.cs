// Stand-in for the Google Analytics plug-in (the analytics service is not rebuilt): logs the events.
using UnityEngine;

public class GoogleAnalytics {
	static GoogleAnalytics instance;
	public static GoogleAnalytics Instance {
		get {
			if (instance == null) instance = new GoogleAnalytics();
			return instance;
		}
	}

	public void Init(string accountId, string domain) {
		Debug.Log("[Analytics] Init " + accountId + " " + domain);
	}

	public void LogEvent(string page, string category, string action, string label, int value) {
		Debug.Log("[Analytics] LogEvent: page=" + page + " category=" + category + " action=" + action + " label=" + label + " value=" + value);
	}
}
