/*
 * On iOS only, sets the UIRoot's manual and maximum height to iosScale.
 */
using UnityEngine;

public class InterfaceScaler : MonoBehaviour
{
	public int iosScale = 1280;

	void Awake ()
	{
		if ( Application.platform == RuntimePlatform.IPhonePlayer ) {
			UIRoot root = GetComponent<UIRoot>();
			root.manualHeight = iosScale;
			root.maximumHeight = iosScale;
		}
	}
	
}
