/*
 * Places this GameObject's NGUI widgets over a world target each LateUpdate by projecting the
 * target through the main camera into UI space. With checkVisibility set, CheckVisibility runs
 * every 0.1 s through InvokeRepeating. It scales the billboard by distance and enables the widgets
 * only while the target is on screen and unobstructed. Without it, the widgets are enabled once in
 * OnEnable. OnEnable, CheckVisibility and OnVisibilityChange share the visible flag and the
 * widgets array.
 */
using UnityEngine;
using System.Linq;

public class NGUIBillboard : MonoBehaviour
{
	private Camera uiCamera;
	
	public Transform target;
	public float depth;
	
	public Vector3 offset = Vector3.zero;
	
	private bool visible;
	
	private UIWidget[] widgets;
	
	public bool checkVisibility = true;
	public bool animateScale = true;
	
	public float maximumDistance = 5f;
	public float minimumDistance = 2f;
	
	public LayerMask ignoreLayers;
	public Collider[] ignoreColliders;
	
	void Awake ()
	{
		uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		
		widgets = GetComponentsInChildren<UIWidget>();
		foreach (UIWidget widget in widgets)
		{
			if (widget == null) continue;
			// Widgets start disabled and only OnVisibilityChange turns them on.
			widget.enabled = false;
		}
	}
	
	void Start ()
	{
	}
	
	void OnEnable ()
	{
		transform.localScale = Vector3.one;
		
		if (checkVisibility)
		{
			// Setting visible to true first makes the false call below differ from it, so it
			// really disables the widgets.
			visible = true;
			OnVisibilityChange(false);
			
			InvokeRepeating("CheckVisibility", 0.001f, 0.1f);
		}
		else
		{
			OnVisibilityChange(true);
		}
	}
	
	void OnDisable ()
	{
		CancelInvoke("CheckVisibility");
	}
	
	void CheckVisibility ()
	{
		float distance = 0f;
		if (animateScale && target != null)
		{
			distance = Vector3.Distance(Camera.main.transform.position, target.transform.position);
			
			// The scale is 0 at maximumDistance or farther and 1 at minimumDistance or closer;
			// with the defaults 5 and 2, a distance of 3.5 gives 0.5.
			float scale = Mathf.InverseLerp(maximumDistance, minimumDistance, distance);
			transform.localScale = new Vector3(scale, scale, scale);
		}
		
		// Both later branches enable the widgets, so showing depends only on the on-screen and
		// unobstructed checks.
		if (!IsOnScreen() || !IsVisible())
		{
			OnVisibilityChange(false);
		}
		else if (animateScale && distance < maximumDistance)
		{
			OnVisibilityChange(true);
		}
		else
		{
			OnVisibilityChange(true);
		}
	}
	
	bool IsOnScreen ()
	{
		if (target == null) return false;
		
		Vector3 point = Camera.main.WorldToScreenPoint(target.position);
	    // A negative z means the target is behind the camera.
	    if (point.x > Camera.main.pixelWidth || point.x < 0f || 
	        point.y > Camera.main.pixelHeight || point.y < 0f || point.z < 0f)
	    {
	        return false;
	    }
	    
	    return true;
	}
	
	bool IsVisible ()
	{
		if (target == null) return false;
		
		Vector3 point = Camera.main.WorldToScreenPoint(target.position);
	    
	    Ray ray = Camera.main.ScreenPointToRay(point);
	    // Casts from the camera through the target's screen point, only as far as the target, and
	    // skips layers in ignoreLayers.
	    RaycastHit[] hits = Physics.RaycastAll(Camera.main.ScreenPointToRay(point), Vector3.Distance(target.position, ray.origin), ~ignoreLayers);
	    
	    foreach (RaycastHit hitInfo in hits)
		{
			// Triggers never block, and any other hit not listed in ignoreColliders hides the
			// target.
			if (hitInfo.collider.isTrigger) continue;
			
			Collider ignore = ignoreColliders.FirstOrDefault(delegate(Collider c){ return (c == hitInfo.collider); });
			if (ignore == null) return false;
		}
		
		return true;
	}
	
	void OnVisibilityChange (bool newVisibilty)
	{
		if (newVisibilty != visible)
		{
			visible = newVisibilty;
			foreach (UIWidget widget in widgets)
			{
				if (widget == null) continue;
				widget.enabled = newVisibilty;
			}
		}
	}
	
	void LateUpdate ()
	{
		if (target == null) return;
		
		Vector3 point = Camera.main.WorldToScreenPoint(target.position);
	    if (uiCamera != null)
	    {
	    	// Converts pixels to 0..1 viewport coordinates for the UI camera, clamped so the
	    	// widget stays at the screen edge when the target is off screen.
	    	point.x = Mathf.Clamp01(point.x / Screen.width);
	    	point.y = Mathf.Clamp01(point.y / Screen.height);
	        point.z = depth;
	        transform.position = uiCamera.ViewportToWorldPoint(point);
			
			transform.position = new Vector3(transform.position.x, transform.position.y, depth);
			
	        // Rounds the local position to whole units; orthographic UI cameras then get NGUI's
	        // half-pixel offset, with z restored to depth.
	        transform.localPosition = new Vector3(Mathf.Round(transform.localPosition.x), Mathf.Round(transform.localPosition.y), Mathf.Round(transform.localPosition.z));
			if (uiCamera.isOrthoGraphic)
			{
				transform.localPosition = NGUIMath.ApplyHalfPixelOffset(transform.localPosition, transform.localScale);
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, depth);
			}
	     }
	     else
	     {
	        // Without a UI camera, the screen point is shifted so the screen centre becomes the
	        // origin.
	        point.x -= Screen.width * 0.5f;
	        point.y -= Screen.height * 0.5f;
	        transform.localPosition = NGUIMath.ApplyHalfPixelOffset(point, transform.localScale);
	     }
	     
	     // The offset is applied last, in local space, after positioning.
	     transform.Translate(offset.x, offset.y, offset.z);
	}
}
