// Stand-in for NGUI 2's UIPanel, UIDraggablePanel, SpringPanel and UIRoot: state holders only.
using UnityEngine;

public class UIPanel : MonoBehaviour {
	Vector4 mClipRange;

	// Centre x, y and size width, height of the clipped area, in the panel's local units.
	public Vector4 clipRange { get { return mClipRange; } set { mClipRange = value; } }
}

public class UIDraggablePanel : MonoBehaviour { }

public class SpringPanel : MonoBehaviour { }

public class UIRoot : MonoBehaviour {
	// The stand-in does not scale the UI: one UI unit is one pixel, so the height defaults to the screen's.
	public int manualHeight = 800;
	public int maximumHeight = 1536;
}
