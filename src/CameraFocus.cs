using UnityEngine;

public class CameraFocus : MonoBehaviour
{
	
	// Update is called once per frame
	void Update () {
        // Each tap or click release triggers one autofocus pass.
        if (Input.GetMouseButtonUp(0))
        {
            CameraDevice.Instance.SetFocusMode(CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO);
        }
	}
}
