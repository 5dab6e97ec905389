/*
 * Shares a category or plant text to Facebook or Twitter. Share dispatches by network, and each
 * share method fills a localized template with the given text. The Twitter path opens the in-app
 * tweet screen through InterfaceManager. The last type and message are kept in static fields so
 * that a login callback can repeat the share after sign-in.
 */
using UnityEngine;
using System.Collections.Generic;

public class SocialNetworkController {
	public enum Network{Facebook, Twitter}
	public enum MessageType{Category,Plant}
	
	/// <summary>
	/// Written by both share methods for the login-success callbacks; each later share overwrites
	/// them.
	/// </summary>
	private static MessageType type;
	private static string message;
	
	public static void Share(Network network, MessageType type, string message){
		switch(network){
			case Network.Facebook:
			ShareFacebook(type,message);
			break;
			
			case Network.Twitter:
			ShareTwitter(type,message);
			break;
		}
	}
	
	private static void ShareFacebook(MessageType type, string message){
		SocialNetworkController.type = type;
		SocialNetworkController.message = message;
		string title = LocaleManager.GetText("fb_msgTitle");
		// The template chosen by type is filled through string.Format with message, so it needs a
		// {0} placeholder to include the text.
		string msg = LocaleManager.GetText(type==MessageType.Category?"fb_msgCategory":"fb_msgPlant");
		Dictionary<string, string> data = new Dictionary<string, string>();   
		data.Add("link","http://www.garden.example/visit/");
		data.Add("name",title);
		data.Add("description",string.Format(msg,message));
		FacebookAndroid.showDialog( "feed", data );  
	}
	
	
	private static void OnFacebookLoginFailed( string obj )
	{
		FacebookManager.loginSucceededEvent -= OnFacebookLoggedIn;
		FacebookManager.loginFailedEvent -= OnFacebookLoginFailed;
	}
	
	private static void OnFacebookLoggedIn()
	{
		FacebookManager.loginSucceededEvent -= OnFacebookLoggedIn;
		ShareFacebook(type,message);
	}
	
	
	// TWITTER
	private static void ShareTwitter(MessageType type, string message){
		SocialNetworkController.type = type;
		SocialNetworkController.message = message;
		string msg = LocaleManager.GetText(type==MessageType.Category?"twitter_msgCategory":"twitter_msgPlant");
		System.Action<string> showTwitterAction;
		// Shares from the list return to the list and the others to the card, matching what
		// OnTwitterScreenHidden restores.
		if(AppLogic.Instance.ui.screen == InterfaceManager.Screen.List){
			showTwitterAction = AppLogic.Instance.ui.ShowTwitterFromList;
		}
		else{
			showTwitterAction = AppLogic.Instance.ui.ShowTwitterFromCard;
		}
		// When not logged in, the share is deferred. OnTwitterAndroidLogged repeats ShareTwitter
		// with the stored values, and both handlers remove themselves so that a later login does
		// not share again.
		if(TwitterAndroid.isLoggedIn())
		{
			showTwitterAction(string.Format(msg,message));
		}
		else{
			TwitterAndroidManager.loginDidSucceedEvent += OnTwitterAndroidLogged;
			TwitterAndroidManager.loginDidFailEvent += OnTwitterAndroidLoginFailed;
			TwitterAndroid.showLoginDialog();
		}
	}
	
	private static void OnTwitteriOSLoginFailed( string obj )
	{
		TwitterManager.loginSucceededEvent -= OnTwitteriOSLogged;
		TwitterManager.loginFailedEvent -= OnTwitteriOSLoginFailed;
	}

	private static void OnTwitterAndroidLoginFailed( string obj )
	{
		TwitterAndroidManager.loginDidSucceedEvent -= OnTwitterAndroidLogged;
		TwitterAndroidManager.loginDidFailEvent -= OnTwitterAndroidLoginFailed;
	}
	
	/// <summary>
	/// Runs the whole ShareTwitter again, so the screen check that picks list or card uses the
	/// state at login time.
	/// </summary>
	private static void OnTwitterAndroidLogged(string obj)
	{
		TwitterAndroidManager.loginDidSucceedEvent -= OnTwitterAndroidLogged;
		TwitterAndroidManager.loginDidFailEvent -= OnTwitterAndroidLoginFailed;
		ShareTwitter(type,message);
	}
	
	private static void OnTwitteriOSLogged()
	{
		TwitterManager.loginSucceededEvent -= OnTwitteriOSLogged;
		TwitterManager.loginFailedEvent -= OnTwitteriOSLoginFailed;
		ShareTwitter(type,message);
	}
}
