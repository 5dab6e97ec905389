/*
 * Exit confirmation popup that starts hidden at zero scale, pops in to 1.25 scale with an elastic
 * tween and collapses back to zero, with its yes/no buttons enabled only while shown.
 */
using UnityEngine;

public class ExitScreen : MonoBehaviour {

	public Button btnYes;
	public Button btnNo;

	public event Button.ClickHandler OnYesClicked;
	public event Button.ClickHandler OnNoClicked;
	
	// Called after all widgets has been instantiated
	public void Init() {
		// This adds the event's handlers as they are now, so only subscribers attached to
		// OnNoClicked and OnYesClicked before Init are called.
		btnNo.OnClicked 		+= OnNoClicked;
		btnNo.Enabled 			= false;
		
		btnYes.OnClicked 		+= OnYesClicked;
		btnYes.Enabled 			= false;
		
		transform.localScale	= Vector3.zero;
	}
	
	//Shows the widget.
	public void Show() {
		btnNo.Enabled 	= true;
		btnYes.Enabled 	= true;
		
		Tween.ScaleTo(gameObject, new Vector3(1.25f, 1.25f, 1f), Constants.ExitAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.easeOutElastic);
	}
	
	// Hides the widget.
	public void Hide() {
		btnNo.Enabled 	= false;
		btnYes.Enabled 	= false;
		
		Tween.ScaleTo(gameObject, Vector3.zero, Constants.ExitAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.easeInElastic);
	}
}
