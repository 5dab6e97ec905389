// Stand-in for Vuforia's CameraDevice (the AR camera device is not rebuilt): the host says which targets the camera sees.
using System.Collections.Generic;
using UnityEngine;

public class CameraDevice {
	public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_TRIGGERAUTO, FOCUS_MODE_CONTINUOUSAUTO, FOCUS_MODE_INFINITY, FOCUS_MODE_MACRO }

	static CameraDevice instance;
	public static CameraDevice Instance {
		get {
			if (instance == null) instance = new CameraDevice();
			return instance;
		}
	}

	readonly HashSet<string> seen = new HashSet<string>();

	public bool SetFocusMode(FocusMode mode) {
		Debug.Log("[Camera] SetFocusMode " + mode);
		return true;
	}

	// Host API: the camera starts seeing the named target.
	public void See(string targetName) {
		seen.Add(targetName);
		Refresh();
	}

	// Host API: the camera stops seeing the named target.
	public void Lose(string targetName) {
		seen.Remove(targetName);
		Refresh();
	}

	// A target counts as tracked while the image tracker runs and the camera sees it.
	internal void Refresh() {
		bool running = TrackerManager.Instance.GetTracker(Tracker.Type.IMAGE_TRACKER).IsActive;
		foreach (GameObject root in new List<GameObject>(Engine.RootObjects)) {
			foreach (TrackableBehaviour trackable in root.GetComponentsInChildren<TrackableBehaviour>(false)) {
				bool found = trackable.CurrentStatus == TrackableBehaviour.Status.TRACKED || trackable.CurrentStatus == TrackableBehaviour.Status.DETECTED;
				if (running && seen.Contains(trackable.TrackableName)) {
					if (trackable.CurrentStatus != TrackableBehaviour.Status.TRACKED) trackable.SetStatus(TrackableBehaviour.Status.TRACKED);
				} else if (found) {
					trackable.SetStatus(TrackableBehaviour.Status.NOT_FOUND);
				}
			}
		}
	}
}
