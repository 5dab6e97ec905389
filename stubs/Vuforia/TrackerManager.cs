// Stand-in for Vuforia's TrackerManager (the AR camera device is not rebuilt): holds the one image tracker.
using UnityEngine;

public class TrackerManager {
	static TrackerManager instance;
	public static TrackerManager Instance {
		get {
			if (instance == null) instance = new TrackerManager();
			return instance;
		}
	}

	readonly ImageTracker imageTracker = new ImageTracker();

	public Tracker GetTracker(Tracker.Type type) {
		return type == Tracker.Type.IMAGE_TRACKER ? imageTracker : null;
	}
}
