/*
 * Shows an editable message box for posting to Twitter through TwitterAndroid. Show fills in the
 * text and fades every FadeWidget in. Only after that fade are the buttons and colliders enabled
 * and the character count refreshed each frame. Send posts the current text and hides the box;
 * Cancel just hides it. After the fade-out, OnTwitterHidden is raised. Init must run first to wire
 * the buttons and collect the widgets.
 */
using UnityEngine;

public class TwitterMessageScreen : MonoBehaviour {
	
	public Button send;
	public Button cancel;
	public UIInput tweet;
	public UILabel messageLength;
	
	public UnityEngine.BoxCollider backCollider;
	
	private FadeWidget[] widgets;
	
	/// <summary>
	/// A localized format string whose {0} is replaced by the text length; it's cached in Show for
	/// use in Update.
	/// </summary>
	private string charactersText;
	
	private bool isShowing;

	public event System.Action OnTwitterHidden;
	
	public void Init() {
		send.Enabled = false;
		send.OnClicked += OnSend;
		cancel.Enabled = false;
		cancel.OnClicked += OnCancel;
		
		tweet.collider.enabled = false;
		backCollider.enabled = false;

		// Widgets are collected including inactive ones and all start at alpha 0.
		widgets = GetComponentsInChildren<FadeWidget>(true);
		foreach(FadeWidget widget in widgets) {
			widget.Init(0);
		}
	}
	
	void OnSend() {
		TwitterAndroid.postUpdate(tweet.text);
		Hide();
	}
	
	void OnCancel() {
		Hide();
	}
	
	public void Show(string message) {
		tweet.text = message;
		charactersText = LocaleManager.GetText("ui_twitter_length");
		
		messageLength.text = string.Format(LocaleManager.GetText("ui_twitter_length"), tweet.text.Length);

		Tween.ValueTo(gameObject,
			0, 1,
			Constants.FadeTime,
			0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnShown");
	}
	
	void OnShown() {
		send.Enabled = true;
		cancel.Enabled = true;
		
		tweet.collider.enabled = true;
		backCollider.enabled = true;
		
		isShowing = true;
	}
	
	public void Hide() {
		// Input is disabled before the fade-out starts, so nothing can be sent or edited while
		// fading.
		send.Enabled = false;
		cancel.Enabled = false;
		
		tweet.collider.enabled = false;
		backCollider.enabled = false;
		
		isShowing = false;
		
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.FadeTime,
			0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnHidden");
	}
	
	void OnHidden() {
		if(OnTwitterHidden != null) {
			OnTwitterHidden();
		}
	}
	
	void OnAlphaUpdated(float value) {
		foreach(FadeWidget widget in widgets) {
			widget.Alpha = value;
		}
	}
	
	void Update() {
		// The count updates only between the end of the fade-in and the next Hide.
		if(isShowing) {
			messageLength.text = string.Format(charactersText, tweet.text.Length);
		}
	}
	
	public void OnSubmit() {}
}
