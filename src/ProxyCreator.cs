using UnityEngine;

/// <summary>
/// Following a proxy pattern, this ProxyCreator adds a Proxy component to the owner's children
/// </summary>
public class ProxyCreator : MonoBehaviour
{
	// Different proxy types
	public Proxy.Event mouseEvent;

	// Function to call on the owner of the proxy when the event is triggered
	public string functionName;

	/// <summary>
	///	Adds a proxy to each child collider
	/// </summary>
	private void Awake()
	{
		// Passing true includes colliders on inactive children, and the owner's own collider too,
		// so it also receives a Proxy.
		Collider[] children = gameObject.GetComponentsInChildren<Collider>( true );

		foreach ( Collider child in children )
		{
			// Proxies are added at runtime, so their options stay at the default
			// DontRequireReceiver.
			Proxy p = child.gameObject.AddComponent<Proxy>();
			p.target = gameObject;
			p.mouseEvent = mouseEvent;
			p.functionName = functionName;
		}
	}
}
