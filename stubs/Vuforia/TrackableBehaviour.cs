// Stand-in for Vuforia's TrackableBehaviour, ImageTargetBehaviour and ITrackableEventHandler (the AR camera device is not rebuilt).
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler {
	void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour {
	public enum Status { UNKNOWN, UNDEFINED, NOT_FOUND, DETECTED, TRACKED }

	string trackableName;
	// Set by the host; defaults to the GameObject's name.
	public string TrackableName {
		get { return trackableName ?? gameObject.name; }
		set { trackableName = value; }
	}

	public Status CurrentStatus { get; private set; }

	readonly List<ITrackableEventHandler> handlers = new List<ITrackableEventHandler>();

	public void RegisterTrackableEventHandler(ITrackableEventHandler handler) {
		handlers.Add(handler);
	}

	internal void SetStatus(Status status) {
		Status previous = CurrentStatus;
		CurrentStatus = status;
		foreach (ITrackableEventHandler handler in handlers.ToArray()) {
			handler.OnTrackableStateChanged(previous, status);
		}
	}
}

public class ImageTargetBehaviour : TrackableBehaviour {
}
