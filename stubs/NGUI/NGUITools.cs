// Stand-in for NGUI 2's NGUITools and NGUIMath helpers used by the app.
using UnityEngine;

public static class NGUITools {
	// The first active camera whose culling mask includes the layer.
	public static Camera FindCameraForLayer(int layer) {
		int mask = 1 << layer;
		foreach (Camera cam in Camera.allCameras) if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	// Adds a BoxCollider the size of the widget (in its local units), unless go already has a collider.
	public static BoxCollider AddWidgetCollider(GameObject go) {
		if (go == null) return null;
		Collider existing = go.GetComponent<Collider>();
		if (existing != null) return existing as BoxCollider;
		BoxCollider box = go.AddComponent<BoxCollider>();
		UIWidget widget = go.GetComponent<UIWidget>();
		Vector2 size = widget != null ? widget.relativeSize : Vector2.one;
		box.size = new Vector3(size.x, size.y, 0f);
		return box;
	}
}

public static class NGUIMath {
	// No half-pixel offset is needed without a renderer.
	public static Vector3 ApplyHalfPixelOffset(Vector3 pos, Vector3 scale) {
		return pos;
	}
}
