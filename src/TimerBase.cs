using UnityEngine;

/// <summary>
/// Base of Timer and Countdown: while playing, DoTimer runs every repeatRate seconds of game time,
/// the first time on the first frame after StartTimer. Paused time is not counted.
/// </summary>
public class TimerBase : MonoBehaviour
{
	public enum STATE
	{
		STOPPED,
		PLAYING,
		PAUSED
	}

	public delegate void TimerHandler();
	public event TimerHandler OnTimer;
	public event TimerHandler OnComplete;

	public bool startAutomatically = true;

	/// <summary>
	/// Seconds between ticks; a change applies from the next tick on.
	/// </summary>
	public float repeatRate = 1;

	protected float currentTime;
	protected float initTime;
	protected STATE currentState = STATE.STOPPED;

	// Elapsed time, since initTime, at which the next tick is due
	private float nextTick;
	private float pauseTime;

	public float CurrentTime { get { return currentTime; } }

	protected virtual void Start()
	{
		if ( startAutomatically )
			StartTimer();
	}

	protected virtual void Update()
	{
		if ( currentState != STATE.PLAYING )
			return;

		if ( Time.time - initTime >= nextTick )
		{
			nextTick += repeatRate;
			DoTimer();
		}
	}

	protected virtual void DoTimer()
	{
		if ( OnTimer != null )
			OnTimer();
	}

	public virtual void StartTimer()
	{
		initTime = Time.time;
		currentTime = 0;
		nextTick = 0;
		currentState = STATE.PLAYING;
	}

	protected void CompleteTimer()
	{
		StopTimer();

		if ( OnComplete != null )
			OnComplete();
	}

	public void StopTimer()
	{
		currentState = STATE.STOPPED;
	}

	public bool IsPlaying()
	{
		return currentState == STATE.PLAYING;
	}

	/// <summary>
	/// Counts again from zero, keeping the current state.
	/// </summary>
	public void ResetTimer()
	{
		initTime = Time.time;
		pauseTime = Time.time;
		currentTime = 0;
		nextTick = 0;
	}

	public void PauseTimer()
	{
		if ( currentState != STATE.PLAYING )
			return;

		pauseTime = Time.time;
		currentState = STATE.PAUSED;
	}

	public void ResumeTimer()
	{
		if ( currentState != STATE.PAUSED )
			return;

		// Shifting the start leaves the paused time out of the next tick and of Timer's time
		initTime += Time.time - pauseTime;
		currentState = STATE.PLAYING;
	}
}
