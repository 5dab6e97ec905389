// Stand-in for Vuforia's Tracker and ImageTracker (the AR camera device is not rebuilt): a running flag.
using UnityEngine;

public abstract class Tracker {
	public enum Type { IMAGE_TRACKER, MARKER_TRACKER, TEXT_TRACKER }

	public bool IsActive { get; private set; }

	public bool Start() {
		IsActive = true;
		CameraDevice.Instance.Refresh();
		return true;
	}

	public void Stop() {
		IsActive = false;
		CameraDevice.Instance.Refresh();
	}
}

public class ImageTracker : Tracker {
}
