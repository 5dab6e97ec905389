/*
 * Represents one clickable answer point of an age question: a click passes its stored value to the
 * question, and selection fades the icon between half and full alpha.
 */
using UnityEngine;

public class AgeQuestionPoint : MonoBehaviour {
	public UILabel label;
	public Button button;
	public int value = 0;
	public AgeQuestion question;
	public UISprite icon;
	
	// Use this for initialization
	void Start () {
		button.OnClicked += OnClick; 
	}
	
	protected void OnClick() {
		question.ValueChanged(value);
	}
	
	public string Text {
		set {
			label.text = value;
		}
	}
	
	public float Alpha {
		get { return icon.alpha; }
		set {
			icon.alpha = value;
			// The label follows only at or below 0.5, so a fade from 0.5 to 1 changes the icon but
			// leaves the label at 0.5.
			if(value <= 0.5f) label.alpha = value;
		}
	}
	
	public void Select() {
		if(icon.alpha < 1.0f){
			TweenAlpha.Begin(this.gameObject, Constants.PollPointFadeTime, 1.0f);
		}
	}
	
	public void Unselect(){
		if(icon.alpha > 0.5f) {
			TweenAlpha.Begin(this.gameObject, Constants.PollPointFadeTime, 0.5f);
		}
	}
	
	public bool Enabled {
		set {
			this.GetComponentInChildren<Collider>().enabled = value;
		}
	}
}
