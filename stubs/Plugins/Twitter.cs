// Stand-in for the Twitter Android plug-in (the sign-in service is not rebuilt): signs in at once and logs posts.
using System;
using UnityEngine;

public class TwitterAndroid {
	static bool loggedIn;

	public static void init(string consumerKey, string consumerSecret) {
		Debug.Log("[Twitter] init " + consumerKey);
	}

	public static bool isLoggedIn() {
		return loggedIn;
	}

	public static void showLoginDialog() {
		Debug.Log("[Twitter] showLoginDialog");
		// Succeeds at once as "user" with no dialog; the plug-in waits for the user to sign in.
		loggedIn = true;
		TwitterAndroidManager.RaiseLoginDidSucceed("user");
	}

	public static void postUpdate(string status) {
		Debug.Log("[Twitter] postUpdate: " + status);
	}
}

public class TwitterAndroidManager {
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;

	internal static void RaiseLoginDidSucceed(string username) {
		if (loginDidSucceedEvent != null) loginDidSucceedEvent(username);
	}
}

public class TwitterManager {
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
}
