/*
 * Language picker that fades in, lets the player choose Spanish or English, then fades out and
 * reports the choice. Init hides all child widgets and disables both buttons, and a caller fades
 * it in with FadeTo(1). The buttons are enabled only in OnFadedIn. A click sets
 * LocaleManager.CurrentLanguage, disables the buttons so no second choice can start another fade,
 * and fades out before OnSelected is raised.
 */
using UnityEngine;

public class LanguageScreen : MonoBehaviour {
	
	public delegate void SelectionHandler();
	
	public SelectionHandler OnSelected;
	
	public Button 	spanishButton;
	public Button 	englishButton;
	
	private UIWidget[] widgets;
	
	// Called after all widgets has been instantiated
	public void Init() {
		
		spanishButton.OnClicked 	+= OnSpanishClicked;
		englishButton.OnClicked 	+= OnEnglishClicked;
		
		spanishButton.Enabled		= false;
		englishButton.Enabled		= false;
		
		widgets = GetComponentsInChildren<UIWidget>(true);
		
		foreach (UIWidget widget in widgets) {
			widget.alpha				= 0;
		}
	}
	
	private void OnSpanishClicked() {
		LocaleManager.CurrentLanguage 	= "es";
		
		OnClicked();
	}
	
	private void OnEnglishClicked() {
		LocaleManager.CurrentLanguage 	= "en";
		
		OnClicked();
	}
	
	private void OnClicked() {
		
		spanishButton.Enabled		= false;
		englishButton.Enabled		= false;
					
		FadeTo(0);
	}
	
	public void FadeTo(int target) {
		
		string callbackName = target == 0 ? "OnFadedOut" : "OnFadedIn";
		
		Tween.ValueTo(gameObject, 1 - target, target, Constants.FadeTime, 0.0f, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, callbackName);
	}
	
	private void OnAlphaUpdated(float value) {
		
		foreach (UIWidget widget in widgets) {
			widget.alpha = value;
		}
	}
	
	private void OnFadedIn() {
		
		spanishButton.Enabled		= true;
		englishButton.Enabled		= true;
	}
	
	private void OnFadedOut() {
		
		if (OnSelected != null) {
			// Raised with no argument once the fade-out ends, so the choice has to be read from
			// LocaleManager.
			OnSelected();
		}
	}
}
