/*
 * Turns the OnClick message into the OnClicked event, and exposes the required collider's enabled
 * flag as Enabled so callers can switch clicking on and off.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Button : MonoBehaviour {
	
	// EVENTS
	public delegate void ClickHandler();
	public event ClickHandler OnClicked;
	
	// enables or disables the click collider
	public bool Enabled {
		get {
			return collider.enabled;
		}
		set {
			collider.enabled = value;
		}
	}
	
	void Start () {
		BoxCollider collider = this.collider as BoxCollider;
		// Keeps the collider's width and height but makes it only 0.01 deep.
		collider.size = new Vector3(collider.size.x, collider.size.y, 0.01f);
	}
	
	// DISPATCH click message
	void OnClick() {
		if (OnClicked != null) {
			OnClicked();
		}
	}
}
