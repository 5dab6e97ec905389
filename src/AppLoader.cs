/*
 * Runs the startup loading chain one stage at a time through events: data download, then Config,
 * then DataManager, then locale texts, and finally OnLoaded. Each stage subscribes to the next
 * service's completion event before starting it. Download progress drives the loading screen.
 */
using UnityEngine;

public class AppLoader : MonoBehaviour {

	public delegate void LoadHandler();
	public event LoadHandler OnLoaded;

	public LoadingScreen loadingScreen;
	public string dataUrl = Constants.DataDownloadUrl;

	void Start() {
		DataDownloader.Instance.OnCompleted += OnConfigDownloaded;
		DataDownloader.Instance.OnError += OnDataDownloadError;
		DataDownloader.Instance.OnProgress += OnDataDownloadProgress;
		DataDownloader.Instance.Init( dataUrl );
		DataDownloader.Instance.Load( Config.GetDefaultDataPath() );
	}

	void OnDataDownloadProgress( Download download, float progress ) {
		loadingScreen.Progress = progress;
	}

	void OnDataDownloadError( string message ) {
		Debug.Log( "OnDataDownloadError: " + message );
	}

	void OnConfigDownloaded( Download[] downloads, DataDownloader.Response response ) {
		// Set to full here because the download has finished, whatever the last progress report
		// was.
		loadingScreen.Progress = 1f;
		Config.OnError += OnConfigError;
		Config.OnCompleted += OnConfigCompleted;
		Config.Load();
	}

	void OnConfigError( string error ) {
		Debug.Log( "Config error: " + error );
	}

	void OnConfigCompleted() {
		DataManager.Instance.OnLoaded += OnDataLoaded;
		DataManager.Instance.Load();
		
	}

	void OnDataLoaded() {
		string filePath = Config.DataPath + "/" + Config.Path( "texts" );
		filePath = filePath.Substring( "file://".Length ); // Remove file prefix
		LocaleManager.OnTextLoaded += OnTextsLoaded;
		LocaleManager.OnLanguageChanged += OnLanguageChanged;
		LocaleManager.Load( filePath );
	}

	void OnLanguageChanged() {
		SoundManager.Instance.Init();
		AppLogic.Instance.ui.list.OnLanguageChanged();
	}

	void OnTextsLoaded() {
		
		SoundManager.Instance.Init();
		MobileButtonListener.OnBackPressed += AppLogic.Instance.ui.OnCloseClick;
		FacebookAndroid.init( Config.Var( "fbAppId" )  );
		TwitterAndroid.init( Config.Var( "twitterKey" ), Config.Var( "twitterSecret" ) );
		// Raised only after the texts have loaded and the sound and social services are
		// initialised.
		if ( OnLoaded != null ) OnLoaded();
		
	}
}
