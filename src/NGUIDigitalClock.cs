/*
 * Every frame, writes the clock's hour, minute and second into whichever labels are assigned. If
 * no Clock is assigned, it uses one on the same object.
 */
using UnityEngine;

public class NGUIDigitalClock : MonoBehaviour
{
	// Public properties
	public UILabel hourLabel;
	public UILabel minuteLabel;
	public UILabel secondLabel;
	public Clock clock;

	protected virtual void Awake()
	{
		if ( !clock )
			clock = GetComponent<Clock>();
	}

	protected virtual void Start()
	{
		if ( !clock )
			Debug.LogError( "You need a Clock component" );
	}

	protected virtual void Update()
	{
		// The numbers are not zero-padded, so 9:05 shows as 9 and 5.
		if( hourLabel )
			hourLabel.text = clock.Hour.ToString();

		if( minuteLabel )
			minuteLabel.text = clock.Minute.ToString();
		
		if( secondLabel )
			secondLabel.text = clock.Second.ToString();
	}
}
