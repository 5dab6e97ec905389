/*
 * Fades one of two backdrop widgets, black or white, by tweening its alpha and raising OnFaded
 * when the tween ends. Fade stores the chosen widget in updating, and each per-frame
 * OnAlphaUpdated message writes to whatever updating holds at that moment, so calling Fade again
 * before the first tween ends redirects the updates to the new widget.
 */
using UnityEngine;

public class Background : MonoBehaviour {
	
	public UIWidget backgroundBlack;
	public UIWidget backgroundWhite;

	public enum BackgroundColor : int {
		Black = 0,
		White = 1
	}
	
	
	UIWidget updating;
	
	// EVENTS
	public delegate void FadeHandler();
	public event FadeHandler OnFaded;
	public void SetDepth(BackgroundColor color, int depth) {
		UIWidget widget = (color == BackgroundColor.Black) ? backgroundBlack : backgroundWhite;
		widget.depth = depth;
	}
	
	public void Fade(BackgroundColor color, float target) {
		updating = (color == BackgroundColor.Black) ? backgroundBlack : backgroundWhite;
		// The tween starts at the widget's current alpha, so fading from 0.4 to 1 covers only that
		// span over Constants.FadeTime; the two method names are messages the tween sends back to
		// this game object.
		Tween.ValueTo(gameObject, updating.alpha, target, Constants.FadeTime, 0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadeComplete");
	}
	
	public void Fade(BackgroundColor color, float target, int depth) {
		updating = (color == BackgroundColor.Black) ? backgroundBlack : backgroundWhite;
		updating.depth = depth;
		this.Fade(color, target);
	}
	
	// handle the alpha update event
	void OnAlphaUpdated(float value) {
		updating.alpha = value;
	}
	
	// handle the wait complete event
	void OnFadeComplete() {
		if (OnFaded != null) {
			OnFaded();
		}
	}
}
