using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Counts clock time in whole-second ticks from a Timer and fires ClockActions when the hour and
/// minute match.
/// </summary>
[RequireComponent( typeof( Timer ) )]
public class Clock : MonoBehaviour
{
	// Public properties
	public bool startAutomatically;
	
	// Private properties
	private Timer timer;
	private float speed = 1;
	private bool isEnabled = true;
	private List<ClockAction> actions = new List<ClockAction>();

	// Clock properties
	private int hour;
	private int minute;
	private int second;
	private float hourRotation;
	private float minuteRotation;
	private float secondRotation;

	// Getters/Setters
	public float Speed{ get { return speed; } set { speed = value; timer.repeatRate = 1f / speed; } }
	public int Hour { get { return hour; } }
	public int Minute { get { return minute; } }
	public int Second { get { return second; } }
	public float HourRotation { get { return hourRotation; } }
	public float MinuteRotation { get { return minuteRotation; } }
	public float SecondRotation { get { return secondRotation; } }
	public bool IsEnabled { get { return isEnabled; } }

	private void Awake()
	{
		timer = GetComponent<Timer>();
		timer.OnTimer += OnTimer;
	}

	private void Start()
	{	
		if( startAutomatically )
			Init();
	}

	// Enable clock
	public void Enable()
	{
		isEnabled = true;
		timer.StartTimer();
	}

	// Disable clock
	public void Disable()
	{
		isEnabled = false;
		if( timer.IsPlaying() )
			timer.StopTimer();
	}

	// Init clock with current hour/min
	public void Init( float speed = 1 )
	{
		System.DateTime now = System.DateTime.Now;
		this.hour = now.Hour;
		this.minute = now.Minute;
		this.second = now.Second;
		this.speed = speed;
		// This tick runs before the timer restarts, so it is normally skipped by the CurrentTime
		// guard.
		OnTimer();

		if( timer.IsPlaying() )
			timer.ResetTimer();
		
		timer.repeatRate = 1f / speed;
		timer.StartTimer();
	}

	// Init clock w/ custom time
	public void Init( int hour, int minutes, int seconds, float speed = 1 )
	{
		this.hour = hour;
		this.minute = minutes;
		this.second = seconds;
		this.speed = speed;
		OnTimer();

		if( timer.IsPlaying() )
			timer.ResetTimer();
		
		timer.repeatRate = 1f / speed;
		timer.StartTimer();
	}

	// Pause the clock
	public void Pause()
	{
		timer.PauseTimer();
	}

	// Resume the clock
	public void Resume()
	{
		timer.ResumeTimer();
	}

	/// <summary>
	/// The timer event is called every second, and calculates the clock time
	/// </summary>
	private void OnTimer()
	{
		// Skip ticks until the timer has run for a full second
		if( timer.CurrentTime < 1 )
			return;
		
		// Miniute and hour calculation
		if( second + 1 >= 60 && minute + 1 >= 60 ) hour = hour + 1 < 24 ? hour + 1 : 0;
		if( second + 1 >= 60 ) minute = minute + 1 < 60 ? minute + 1 : 0;
		second = second + 1 < 60 ? second + 1 : 0;

		// Clock rotations
		float exactHour = hour + minute / 60f;
		// Six degrees per second or minute: 60 times 6 is one full turn.
		secondRotation = second * 6;
		minuteRotation = minute * 6;
		hourRotation = exactHour * 30;

		CheckActions();
	}

	/// <summary>
	/// Iterates through each action, and checks is they should be performed
	/// </summary>
	private void CheckActions()
	{
		// Removing a fired action shifts the list, so i-- keeps the next action from being
		// skipped.
		for( int i = 0; i < ActionCount(); i++ )
		{
			ClockAction action = actions[i];
			// Actions match on hour and minute only, so one fires on the first tick of its minute
			// and is then removed.
			if( action.Check() )
			{
				action.Call();
				actions.Remove( action );
				i--;
				Debug.Log( "Remaining clock actions: " + actions.Count );
			}
		}
	}

	/// <summary>
	/// Adds an action, and assigns it to the clock
	/// </summary>
	public void AddAction( ClockAction action )
	{
		// An action needs its clock set before Check runs, so actions must be added through this
		// method.
		action.Clock = this;
		actions.Add( action );
	}

	/// <summary>
	/// Gets a clock action by a string name
	/// </summary>
	public ClockAction GetActionByName( string name )
	{
		for( int i = 0; i < ActionCount(); i++ )
		{
			ClockAction action = actions[i];
			if( action.Name == name )
			{
				return action;
			}
		}

		return null;
	}

	/// <summary>
	/// Gets all the named actions that match the hour/min passed
	/// </summary>
	public List<ClockAction> GetActionsByTime( int hour, int minute )
	{
		List<ClockAction> time = new List<ClockAction>();

		for( int i = 0; i < ActionCount(); i++ )
		{
			ClockAction action = actions[i];
			if( action.Hour == hour && action.Minute == minute ) 
			{
				time.Add( action );
			}
		}

		return time;
	}

	/// <summary>
	/// Removes an action by its name
	/// </summary>
	public bool RemoveActionByName( string name )
	{
		// Removes only the first action with that name.
		for( int i = 0; i < ActionCount(); i++ )
		{
			ClockAction action = actions[i];
			if( action.Name == name )
			{
				actions.Remove( action );
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Remove an action by the hour/min
	/// </summary>
	public int RemoveActionByTime( int hour, int minute )
	{
		int removedCount = 0;
		for( int i = 0; i < ActionCount(); i++ )
		{
			ClockAction action = actions[i];
			if( action.Hour == hour && action.Minute == minute )
			{
				actions.Remove( action );
				i--;
				removedCount++;
			}
		}

		return removedCount;
	}

	/// <summary>
	/// The amount of actions currently in our clock action queue
	/// </summary>
	public int ActionCount()
	{
		return actions.Count;
	}
}
