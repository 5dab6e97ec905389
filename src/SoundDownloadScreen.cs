/*
 * Asks whether to download sounds, then either continues or shows a spinner during the download.
 * Show fades the question in and enables the buttons only after the fade. No fades out and raises
 * OnSoundSelected. Yes fades out the question, fades in the progress icon and label, then
 * StartDownload starts the spinner and SoundManager's download. On completion the handlers are
 * removed, the progress fades out, and OnFinished stops the timer and raises OnSoundSelected, so
 * both paths end with that event. Init must run first.
 */
using UnityEngine;

public class SoundDownloadScreen : MonoBehaviour {
	
	public delegate void SoundSelectionHandler();
	
	public event SoundSelectionHandler OnSoundSelected;
	
	public Button yes;
	public Button no;
	public GameObject question;
	
	private UIWidget[] questionWidgets;

	public UISprite progressIcon;
    public UILabel progressLabel;
	
	private Timer progressTimer;
	
	public void Init() {
		yes.OnClicked += OnYesClicked;
		no.OnClicked += OnNoClicked;
		
		yes.Enabled = false;
		no.Enabled = false;
		
		// Inactive children are included, so every widget of the question fades together.
		questionWidgets = question.GetComponentsInChildren<UIWidget>(true);
		
		foreach(UIWidget widget in questionWidgets) {
			widget.alpha = 0;
		}
		
		progressIcon.alpha = 0;
		progressLabel.alpha = 0;
	}
	
	void OnYesClicked() {
		// The buttons are disabled at once so a second click can't start another fade.
		yes.Enabled = false;
		no.Enabled = false;
		
		HideAndDownload();
	}
	
	void OnNoClicked() {
		yes.Enabled = false;
		no.Enabled = false;
		
		HideAndContinue();
	}
	
	public void Show() {
		Tween.ValueTo(gameObject,
			0, 1,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedIn");
	}
	
	void OnFadedIn() {
		yes.Enabled = true;
		no.Enabled = true;
	}

	void HideAndContinue() {
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedOutToContinue");
	}
	
	void HideAndDownload() {
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedOutToDownload");
	}
	
	void OnAlphaUpdated(float value) {
		foreach(UIWidget widget in questionWidgets) {
			widget.alpha = value;
		}
	}

	void OnProgressAlphaUpdated(float value) {
		progressIcon.alpha = value;
		progressLabel.alpha = value;
	}
	
	void OnFadedOutToContinue() {
		if(OnSoundSelected != null) {
			OnSoundSelected();
		}
	}

	void OnFadedOutToDownload() {
		// The progress display fades in only after the question is gone, and the download starts
		// only when this fade ends.
		Tween.ValueTo(gameObject,
			0, 1,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnProgressAlphaUpdated", null, "StartDownload");
	}
	
	void StartDownload() {
		// A new Timer component is added every time StartDownload runs.
		progressTimer = gameObject.AddComponent<Timer>();
		progressTimer.startAutomatically = false;
		progressTimer.repeatRate = Constants.LoadingProgressTime;
		
		progressTimer.OnTimer += OnProgressTimer;
		progressTimer.StartTimer();
		
		SoundManager.Instance.OnSoundsDownloaded += OnSoundsDownloaded;
		SoundManager.Instance.OnSoundsDownloadProgress += OnSoundDownloadProgress;
		SoundManager.Instance.DownloadSounds();
	}
	
	void OnSoundsDownloaded() {
		// The handlers are removed before the fade-out, so no later progress report changes the
		// label.
		SoundManager.Instance.OnSoundsDownloaded -= OnSoundsDownloaded;
		SoundManager.Instance.OnSoundsDownloadProgress -= OnSoundDownloadProgress;
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnProgressAlphaUpdated", null, "OnFinished");
	}
	
	void OnFinished() {
		// Stops the spinner, which kept turning during the progress fade-out.
		progressTimer.StopTimer();
		if(OnSoundSelected != null) {
			OnSoundSelected();
		}
	}
	
	void OnProgressTimer() {
		progressIcon.transform.localRotation = Quaternion.Euler(0, 0, progressIcon.transform.localRotation.eulerAngles.z - 36);
	}
	
	void OnSoundDownloadProgress(float progress) {
		// progress is a 0 to 1 fraction; 0.456 becomes 45.6, and "##0" rounds that to "46%".
		progressLabel.text = string.Format("{0:##0}%", progress * 100);
	}
}
