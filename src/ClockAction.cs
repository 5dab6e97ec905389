using System;

/// <summary>
/// One-shot callback that fires when the owning clock shows the given hour and minute.
/// </summary>
public class ClockAction
{
	private Clock clock;
	private string name;
	private int hour;
	private int minute;
	private Action callback;
	
	/// <summary>
	/// An action that will be automatically triggered when the
	/// clock reaches the hour and minute passed in
	/// </summary>
	public ClockAction( string name, int hour, int minute, Action callback )
	{
		this.name = name;
		this.hour = hour;
		this.minute = minute;
		this.callback = callback;
	}

	/// <summary>
	/// Sets the clock 
	/// </summary>
	public Clock Clock { set { clock = value; } }

	/// <summary>
	/// Gets the action name
	/// </summary>
	public string Name { get { return name; } }

	/// <summary>
	/// Gets the hour
	/// </summary>
	public int Hour { get { return hour; } }

	/// <summary>
	/// Gets the minute
	/// </summary>
	public int Minute { get { return minute; } }

	/// <summary>
	/// Checks if the current action needs to be fired
	/// </summary>
	public bool Check()
	{
		// Throws if the action was never added to a clock.
		if ( hour == clock.Hour && minute == clock.Minute )
			return true;

		return false;
	}

	/// <summary>
	/// Calls the action
	/// </summary>
	public void Call()
	{
		callback.Invoke();
	}
}
