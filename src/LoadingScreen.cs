/*
 * Cycles logo groups with captions on a loading screen while spinning a progress sprite, then
 * fades everything out once asked to stop. Two timers drive it: one spins the sprite, and the
 * other fades out the current logo group, whose tween completion calls Change to fade in the next.
 * Stop only records the request. The screen ends at the first Change after the groups have wrapped
 * back to the first, and then calls the given action.
 */
using UnityEngine;
using System;

public class LoadingScreen : MonoBehaviour {

	public GameObject[] logoGroups;
	public UILabel label;
	public string[] texts;
	public UISprite progress;
	public UILabel progressText;

	public float Progress {
		set {
			// value is a fraction: 0.42 shows 42%.
			progressText.text = string.Format("{0:##0}%", (value * 100f));
		}
	}

	private UIWidget[] allWidgets;

	private UISprite[] currentSprites;
	private int current;
	private Timer progressTimer;
	private Timer logosTimer;
	private Action onStopped;
	private bool mustStop;
	private bool allWatched;

	private void Start() {
		currentSprites = logoGroups[current].GetComponentsInChildren<UISprite>();

		allWidgets = GetComponentsInChildren<UIWidget>();

		progressTimer = gameObject.AddComponent<Timer>();
		progressTimer.startAutomatically = false;
		progressTimer.repeatRate = Constants.LoadingProgressTime;
		progressTimer.OnTimer += OnProgressTimer;

		logosTimer = gameObject.AddComponent<Timer>();
		logosTimer.startAutomatically = false;
		logosTimer.repeatRate = Constants.LoadingLogoShowTime;
		logosTimer.OnTimer += OnLogosTimer;

		StartProgress();
	}

	private void OnProgressTimer() {
		progress.transform.localRotation = Quaternion.Euler(0f, 0f, progress.transform.localRotation.eulerAngles.z - 36f);
	}

	private void OnLogosTimer() {
		HideCurrent();
	}

	public void StartProgress() {
		progressTimer.StartTimer();
		logosTimer.StartTimer();
	}

	public void Stop(Action onStopped) {
		this.onStopped = onStopped;
		mustStop = true;
	}

	private void HideCurrent() {
		Tween.ValueTo(gameObject, 1f, 0f, Constants.LoadingFadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaChanged", null, "Change");
	}

	private void Change() {

		current = (current + 1) % logoGroups.Length;
		// Becomes true on the first wrap to group 0 and stays true.
		allWatched = allWatched || current == 0;

		// Keeps cycling unless a stop was requested and every group has been shown.
		if (!mustStop || (mustStop && !allWatched)) {
			currentSprites = logoGroups[current].GetComponentsInChildren<UISprite>();
			label.text = texts[current];
			
			
			Tween.ValueTo(gameObject, 0f, 1f, Constants.LoadingFadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaChanged", null, "OnShown");
		} else {
            Tween.ValueTo(gameObject, 1f, 0f, Constants.LoadingFadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAllWidgetsAlphaChanged", null, "OnAllHidden");
		}
	}

	private void OnAlphaChanged(float value) {
		foreach (UISprite sprite in currentSprites) {
			sprite.alpha = value;
		}
		label.alpha = value;
	}

	private void OnAllWidgetsAlphaChanged(float value) {
		foreach (UIWidget widget in allWidgets) {
			// Widgets already at zero, such as hidden logo groups, are skipped so they don't
			// reappear during the fade.
			if (widget.alpha != 0) {
				widget.alpha = value;
			}
		}
	}

	private void OnShown() {

	}

	private void OnAllHidden() {

		progressTimer.StopTimer();
		logosTimer.StopTimer();

		progressTimer.enabled = false;
		logosTimer.enabled = false;

		onStopped();
	}
}
