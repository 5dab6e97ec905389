/*
 * Switches the map between normal and zoomed scale on a double click. Two clicks within
 * doubleClickTime seconds flip the state and call MapScreen.SetScale with either scale or 1.
 */
using UnityEngine;

public class MapScaler : MonoBehaviour {

	public MapScreen screen;
	
	public enum State {
		Normal,
		Zoom
	}
	
	public State state;
	
	public float scale = 2;
	public float doubleClickTime = 0.5f;
	
	private float firstClickTime;
		
	void Start() {
		firstClickTime = Time.time;
	}
	
	void OnClick() {
		if(Time.time - firstClickTime <= doubleClickTime) {
			if(state == State.Normal) {
				screen.SetScale(scale);
				state = State.Zoom;
			}
			else {
				screen.SetScale(1f);
				state = State.Normal;
			}
		}
		
		// The time is recorded after every click, so with 0.5 s a third click at 0.6 s after
		// clicks at 0.0 and 0.3 toggles back again.
		firstClickTime = Time.time;
	}
}
