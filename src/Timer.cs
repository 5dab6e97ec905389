using UnityEngine;

/// <summary>
/// Count-up timer whose current time is the real time elapsed since start.
/// </summary>
public class Timer : TimerBase 
{
	/// <summary>
	/// How many times this timer will run for, before fully completing
	/// </summary>
	public int repeatTimes = -1;
	private int currentRepeatIndex;

	/// <summary>
	/// The total max time this timer can pass before completion 
	/// </summary>
	public float maxTime = -1;
	
	/// <summary>
	/// This method is called by the update method on a repeat rate,
	/// and is responsible for updating the current time property.
	/// </summary>
	protected override void DoTimer()
	{
		// Set before base.DoTimer so the tick listeners see the updated time.
		currentTime = Time.time - initTime;

		base.DoTimer();

		// Complete once the repeat count or the max time is reached
		if ( repeatTimes != -1 && currentRepeatIndex == repeatTimes )
			CompleteTimer();
		
		else if ( maxTime != -1 && currentTime >= maxTime )
			CompleteTimer();

		// Increase repeat index
		currentRepeatIndex++;
	}

	/// <summary>
	/// Overriden for reseting the repeated index on start
	/// </summary>
	public override void StartTimer()
	{
		base.StartTimer();
		currentRepeatIndex = 0;
	}
}
