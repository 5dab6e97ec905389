/*
 * Turns on the augmented reality camera and trackable objects, and starts or stops the image
 * tracker. Init activates both object trees. Tracking switches the tracker on or off.
 */
using UnityEngine;

public class ARController : MonoBehaviour {
	
	public GameObject arCameraGO;
	private Camera arCamera;
	private QCARBehaviour qcarBehaviour;
	private DefaultInitializationErrorHandler errorHandler;
	private CameraFocus cameraFocus;
    private UICamera uiCam;
	
	public GameObject arTrackables;

    public bool Tracking {
        set {
			// If the tracker manager returns no image tracker, setting Tracking does nothing.
			ImageTracker tracker = ( ImageTracker ) TrackerManager.Instance.GetTracker( Tracker.Type.IMAGE_TRACKER );
            if ( tracker != null ) {
                if ( value ) tracker.Start();
                else tracker.Stop();
            }
        }
    }

	public void Init() {
		arCameraGO.SetActiveRecursively( true );
		arTrackables.SetActiveRecursively( true );
	}

}
