/*
 * Switches a map marker between a plain look and a selected look. While selected and enabled, it
 * keeps the marker pulsing with a ping-pong scale tween. Enabling restarts the pulse for a
 * selected marker and turns the collider on. Disabling stops the tweens and the collider, so an
 * inactive marker takes no clicks. Clicks are passed to OnClicked with the marker's GameObject.
 */
using UnityEngine;

public class MapPoiSelectedBehaviour : MonoBehaviour {
	
	public UISprite sprite;
	
	private bool selected;
	public bool Selected {
		get {
			return selected;
		}
		set {
			selected = value;
			
			// The selected sprite is taller and is raised by half its height plus a little, so its
			// tip sits on the marker's anchor point.
			if(selected) {
				sprite.spriteName = "POI_Selected";
				sprite.transform.localScale = new Vector3(49, 72, 1);
				sprite.transform.localPosition = new Vector3(0, 24.5f, 0);
				sprite.depth = 1;
			}
			else {
				sprite.spriteName = "POI";
				sprite.transform.localScale = new Vector3(60, 61, 1);
				sprite.transform.localPosition = Vector3.zero;
				sprite.depth = -1;
			}
			
			// A marker selected while disabled gets no tween here; OnEnable starts the pulse once
			// it becomes active.
			if(enabled && selected) {
				transform.localScale = Vector3.one + Constants.MapPoiAnimationScale;
				Tween.ScaleTo(gameObject,
					Constants.MapPoiAnimationScale,
					Constants.MapPoiAnimationTime,
					0, 0, true,
					iTween.LoopType.pingPong,
					iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);
			}
			else if(!selected) {
				// Deselecting always resets the scale and stops any running pulse, whether or not
				// the component is enabled.
				transform.localScale = Vector3.one;
				Tween.Stop(gameObject);
			}
		}
	}
	
	public delegate void MapPoiClickHandler(GameObject go);
	public MapPoiClickHandler OnClicked;
	
	void OnClick() {
		if(OnClicked != null) {
			OnClicked(gameObject);
		}
	}
	
	void OnEnable() {
		if(selected) {
			transform.localScale = Vector3.one + Constants.MapPoiAnimationScale;
			Tween.ScaleTo(gameObject,
				Constants.MapPoiAnimationScale,
				Constants.MapPoiAnimationTime,
				0, 0, true,
				iTween.LoopType.pingPong,
				iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);
		}
		collider.enabled = true;         
	}
	
	void OnDisable() {
		Tween.Stop(gameObject);
		collider.enabled = false;
	}
}
