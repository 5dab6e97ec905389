/*
 * Each frame, turns up to three hand objects to the angles the Clock last worked out on a tick, so
 * the hands move in tick-sized steps. Each hand keeps its own x and y angles, and only its z angle
 * is replaced.
 */
using UnityEngine;

public class NGUIAnalogueClock : MonoBehaviour
{
	// Public properties
	public GameObject hourHand;
	public GameObject minuteHand;
	public GameObject secondHand;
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
		// The angles are negated so the hands turn clockwise. At 3:30, HourRotation is 3.5 × 30 =
		// 105, so z becomes -105.
		if( hourHand )
			hourHand.transform.localRotation = Quaternion.Euler( hourHand.transform.localRotation.eulerAngles.x, hourHand.transform.localRotation.eulerAngles.y, -clock.HourRotation );

		if( minuteHand )
			minuteHand.transform.localRotation = Quaternion.Euler( minuteHand.transform.localRotation.eulerAngles.x, minuteHand.transform.localRotation.eulerAngles.y, -clock.MinuteRotation );

		if( secondHand )
			secondHand.transform.localRotation = Quaternion.Euler( secondHand.transform.localRotation.eulerAngles.x, secondHand.transform.localRotation.eulerAngles.y, -clock.SecondRotation );
	}
}
