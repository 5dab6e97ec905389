// Stand-in for the Facebook Android plug-in (the sign-in service is not rebuilt): logs what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class FacebookAndroid {
	public static void init(string appId) {
		Debug.Log("[Facebook] init " + appId);
	}

	public static void showDialog(string dialogType, Dictionary<string, string> parameters) {
		string data = parameters == null ? string.Empty : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
		Debug.Log("[Facebook] showDialog " + dialogType + " {" + data + "}");
	}
}

public class FacebookManager {
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
}
