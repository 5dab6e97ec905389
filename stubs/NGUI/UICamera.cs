// Stand-in for NGUI 2's UICamera: turns the host's pointer (mouse button 0) into OnPress/OnDrag/OnClick messages.
using UnityEngine;

public class UICamera : MonoBehaviour {
	// Total pointer travel, in pixels, below which a release also counts as a click.
	public const float ClickThreshold = 10f;

	public static Camera currentCamera;

	public LayerMask eventReceiverMask = -1;

	GameObject pressed;
	Vector3 lastPos;
	float travelled;

	/// <summary>
	/// Only mouse button 0 is read; NGUI 2 also handles touches and the other buttons.
	/// </summary>
	void Update() {
		Camera cam = GetComponent<Camera>();
		if (cam == null) return;
		Vector3 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0)) {
			pressed = null;
			travelled = 0f;
			lastPos = pos;
			RaycastHit hit;
			// NGUI 2 also masks this ray by the camera's culling mask.
			if (Physics.Raycast(cam.ScreenPointToRay(pos), out hit, Mathf.Infinity, eventReceiverMask)) pressed = hit.collider.gameObject;
			if (pressed != null) Send(cam, pressed, "OnPress", true);
			return;
		}
		if (pressed == null) return;
		Vector2 delta = new Vector2(pos.x - lastPos.x, pos.y - lastPos.y);
		if (delta.x != 0f || delta.y != 0f) {
			lastPos = pos;
			travelled += delta.magnitude;
			Send(cam, pressed, "OnDrag", delta);
		}
		if (pressed != null && !Input.GetMouseButton(0)) {
			GameObject go = pressed;
			pressed = null;
			Send(cam, go, "OnPress", false);
			if (travelled < ClickThreshold) Send(cam, go, "OnClick", null);
		}
	}

	static void Send(Camera cam, GameObject go, string message, object arg) {
		if (go == null) return;
		currentCamera = cam;
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
	}
}
