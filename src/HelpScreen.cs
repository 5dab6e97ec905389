/*
 * Help overlay for the card, list or map screen that fades in over a half-transparent backdrop and
 * fades out on the next mouse release. Init zeroes all alphas, and Show records which screen's
 * widgets to drive and enables the collider. FadeTo then runs a linear value tween that feeds
 * OnAlphaUpdated and ends in OnFadedIn or OnFadedOut. The visible flag turns on only after fading
 * in, so releases during the fade-in are ignored.
 */
using UnityEngine;

public class HelpScreen : MonoBehaviour {
	
	public GameObject cardHelp;
	public GameObject listHelp;
	public GameObject mapHelp;
	
	public UISlicedSprite back;
	public BoxCollider screenCollider;
	
	private UIWidget[] cardWidgets;
	private UIWidget[] listWidgets;
	private UIWidget[] mapWidgets;
	
	private InterfaceManager.Screen currentScreen;
	
	private bool visible;
	
	private void Update () {
		if (visible && Input.GetMouseButtonUp(0)) {
			OnClicked();
		}	
	}
	
	public void Init() {
		
		screenCollider.size = new Vector3(1, 1, 1);
		screenCollider.enabled = false;
		
		visible = false;
		
		cardWidgets 	= cardHelp.GetComponentsInChildren<UIWidget>(true);
		listWidgets		= listHelp.GetComponentsInChildren<UIWidget>(true);
		mapWidgets		= mapHelp.GetComponentsInChildren<UIWidget>(true);
		
		foreach (UIWidget widget in cardWidgets) widget.alpha = 0;
		foreach (UIWidget widget in listWidgets) widget.alpha = 0;
		foreach (UIWidget widget in mapWidgets) widget.alpha = 0;
		
		back.alpha = 0;
	}
	
	private void OnClicked() {
		
		visible = false;
		FadeTo(0);
	}
	
	public void Show(InterfaceManager.Screen screen) {
		currentScreen = screen;
		screenCollider.enabled = true;
		
		FadeTo(1);
	}
	
	public void FadeTo(int target) {
		
		string callbackName = target == 0 ? "OnFadedOut" : "OnFadedIn";
		
		// Tweens from 1 - target to target, so 0 fades from 1 to 0 and 1 fades from 0 to 1.
		Tween.ValueTo(gameObject, 1 - target, target, Constants.FadeTime, 0.0f, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, callbackName);
	}
	
	private void OnAlphaUpdated(float value) {
		
		UIWidget[] widgets = null;
		
		if (currentScreen == InterfaceManager.Screen.Card) {
			
			widgets = cardWidgets;
			
		} else if (currentScreen == InterfaceManager.Screen.List) {

			widgets = listWidgets;
		
		} else if (currentScreen == InterfaceManager.Screen.Map) {
			
			widgets = mapWidgets;
		}
		
		// The backdrop reaches only half the content alpha, e.g. 0.5 when fully faded in.
		back.alpha = value * 0.5f;
		foreach (UIWidget widget in widgets) {
			widget.alpha = value;
		}
	}
	
	private void OnFadedIn() {
		
		visible = true;
	}
	
	private void OnFadedOut() {
		
		visible = false;
		screenCollider.enabled = false;

	}
}
