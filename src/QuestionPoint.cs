/*
 * One clickable point of a Question: a click reports its fixed value to the owning question, and
 * Select or Unselect fades it to full or half opacity.
 */
using UnityEngine;

public class QuestionPoint : MonoBehaviour {

	public int value;
	
	public Question question;
	
	public UISprite icon;
	
	protected void OnClick() {
		// question is assigned by Question.Start, so it's unset for a point no Question lists.
		question.ValueChanged(value);
	}
	
	public void Select() {
		// A tween starts only when the point isn't already fully opaque, so repeated selects don't
		// restart the fade.
		if(icon.alpha < 1) {
			TweenAlpha.Begin(gameObject, Constants.PollPointFadeTime, 1);
		}
	}
	
	public void Unselect() {
		if(icon.alpha > 0.5f) {
			TweenAlpha.Begin(gameObject, Constants.PollPointFadeTime, 0.5f);
		}
	}
	
	public virtual float Alpha {
		get {
			return icon.alpha;
		}
		set {
			icon.alpha = value;
		}
	}

	public virtual bool Enabled {
		set {
			collider.enabled = value;
		}
	}
}
