/*
 * Singleton that waits for AppLoader, then starts analytics, the AR controller in the Pro version
 * only, and the interface. Trackable handlers report found and lost targets here. These reports
 * only change the interface on the main screen. Ids starting with planta map to plants and all
 * other ids map to categories. It also logs poll answers and visits to Google Analytics.
 */
using System;
using System.Collections;
using UnityEngine;

public class AppLogic : MonoBehaviour {

	public enum AppVersion { Lite, Pro }
	public AppVersion version = AppVersion.Pro;

	public enum AnalyticsType { Visita, Encuesta, Categoria, Planta }

	static AppLogic instance;
	public static AppLogic Instance {
		get { return instance; }
	}

	public AppLoader loader;
	public InterfaceManager ui;
	public ARController ar;
	public string connectionCheckUrl = "http://www.google.es";


	void Start() {
		// Assigned in Start, so Instance is null until this object's Start has run.
		instance = this;
		
		loader.OnLoaded += OnLoaded;
		// If the loader starts disabled, its Start and loading chain begin only here, after
		// OnLoaded has a listener.
		loader.enabled = true;
	}

	void OnLoaded() {
		GoogleAnalytics.Instance.Init( Config.Var( "analyticsId" ), Config.Var( "analyticsDomain" ) );
		if( version == AppVersion.Pro ) {
			ar.Init();
			// Tracking stays off after init until StartTracking is called.
			ar.Tracking = false;
		}
		ui.OnInited += OnUIInited;
		ui.Init();
	}

	void OnUIInited() {
		ui.StopLoadingScreen();
	}

	public bool TrackedIsPlant( string trackerId ) {
		return trackerId.StartsWith( "planta" );
	}

	public void OnTracked( string trackerId ) {
        if ( ui.screen == InterfaceManager.Screen.Main ) {
            if ( TrackedIsPlant( trackerId ) ) {
                Plant plant = DataManager.Instance.GetPlantForTrackerId( trackerId );
                if ( plant != null ) ui.ShowTrackedSign( plant );
            }else {
                Category category = DataManager.Instance.GetCategoryForTrackerId( trackerId );
                if ( category != null ) ui.ShowTrackedSign( category );
            }
        }
	}

	public void OnLost() {
		if( ui.screen == InterfaceManager.Screen.Main ) {
			ui.HideTrackedSign();
		}
	}

	public void StartTracking() {
		if( version == AppVersion.Pro ) ar.Tracking = true;
	}

	public void StopTracking() {
		if( version == AppVersion.Pro ) ar.Tracking = false;
	}

	public void Exit() {
		Application.Quit();
		
	}

	public void SendAndExit() {
		Poll poll = DataManager.Instance.ApplicationPoll;
		// Points are zero-based, so a stored 0 is logged as 1.
		GoogleAnalytics.Instance.LogEvent( string.Empty, AppLogic.AnalyticsType.Encuesta.ToString() , poll.AgeQuestion.Text["es"], string.Empty + (poll.AgeQuestion.points+1), 0 );

		foreach( PollQuestion question in poll.Questions ) {
			GoogleAnalytics.Instance.LogEvent( string.Empty, AppLogic.AnalyticsType.Encuesta.ToString() , question.Text["es"], string.Empty + (question.points+1), 0 );
		}
		Exit();
	}

	public void SendToGoogleAnalytics( AnalyticsType type, string id ) {
		StartCoroutine( SendAnalytics( type, id ) );
    }

	IEnumerator SendAnalytics( AnalyticsType type, string id ) {
		// The visit is logged only when this check request finishes without an error.
		WWW www = new WWW( connectionCheckUrl );
		yield return www;
		if ( www.error == null ) {
			GoogleAnalytics.Instance.LogEvent( string.Empty, AppLogic.AnalyticsType.Visita.ToString(), type.ToString(), "id: " + id, 0 );
		}
	}

}
