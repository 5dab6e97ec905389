using UnityEngine;

/// <summary>
/// Forwards one chosen Unity mouse callback from this collider's object to another object by
/// SendMessage.
/// </summary>
public class Proxy : MonoBehaviour
{
	/// <summary>
	/// Event to catch 
	/// </summary>
	public enum Event
	{
		OnMouseDown,
		OnMouseUp,
		OnMouseEnter,
		OnMouseOver,
		OnMouseExit
	}

	// Proxy object to send messages to
	public GameObject target;

	// Type of event to handle
	public Event mouseEvent;

	// Function to call on the owner of the proxy when the event is triggered
	public string functionName;
	
	// Options sent when calling a function
	public SendMessageOptions options = SendMessageOptions.DontRequireReceiver;

	// Cached name of the handled event
	private string eventString;

	/// <summary>
	/// Start runs after ProxyCreator's Awake has set mouseEvent, so the cached name reflects the
	/// assigned event.
	/// </summary>
	private void Start()
	{
		// Convert enum to string once (for performance)
		eventString = System.Enum.GetName( typeof( Proxy.Event ), mouseEvent );
	}

	private void OnMouseDown()
	{
		// Each handler compares against its own event name, so only the one configured event is
		// forwarded.
		if ( eventString.Equals( "OnMouseDown" ) )
			target.SendMessage( functionName, options );
	}

	private void OnMouseUp()
	{
		if ( eventString.Equals( "OnMouseUp" ) )
			target.SendMessage( functionName, options );
	}

	private void OnMouseEnter()
	{
		if ( eventString.Equals( "OnMouseEnter" ) )
			target.SendMessage( functionName, options );
	}

	private void OnMouseOver()
	{
		if ( eventString.Equals( "OnMouseOver" ) )
			target.SendMessage( functionName, options );
	}

	private void OnMouseExit()
	{
		if ( eventString.Equals( "OnMouseExit" ) )
			target.SendMessage( functionName, options );
	}
}
