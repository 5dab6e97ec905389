/// <summary>
/// A countdown timer, it extends the TimerBase and reduces in time, rather than increases
/// </summary>
public class Countdown : TimerBase
{
	public int endTime;
	public int startTime = 60;

	/// <summary>
	/// This method is called by the update method on a repeat rate,
	/// and is responsible for updating the current time property.
	/// </summary>
	protected override void DoTimer()
	{
		// Count-down ticks once per timer repeat rather than by elapsed time, so each tick
		// subtracts one.
		base.DoTimer();

		// If the timer is playing, we need to keep up to date with the currenttime
		if ( currentState == STATE.PLAYING )
		{
			// Compared before decrementing, so completion happens on the tick that shows endTime.
			if ( (int)currentTime == endTime )
				CompleteTimer();

			currentTime--;
		}
	}

	/// <summary>
	/// Start timer sets the current time a value passed in
	/// </summary>
	public override void StartTimer()
	{
		base.StartTimer();
		// Set after base start so that start cannot overwrite the starting value.
		currentTime = startTime;
	}
}
