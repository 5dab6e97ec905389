/*
 * Exercises the timer, countdown and clock components by adding each to a new GameObject,
 * advancing simulated time with Engine.Run and then checking labels, counters and state. Every
 * test first calls Host.Reset. Events are observed through closures on OnTimer and OnComplete that
 * fill arrays or lists, and the assertions then read those arrays or lists. The clock tests build
 * their displays through ShownClock, so one Clock drives a digital and an analogue display at the
 * same time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TimerTests {

	/// <summary>
	/// Returns the added component, not the object; the tests reach companion components such as
	/// UILabel or Countdown through it with GetComponent and never add those themselves.
	/// </summary>
	static T Add<T>( string name ) where T : Component {
		return new GameObject( name ).AddComponent<T>();
	}

	[Fact]
	public void NGUITimerShowsTheTimeItsTimerCountsEachSecond() {
		Host.Reset();
		UILabel label = Add<NGUITimer>( "timer" ).GetComponent<UILabel>();
		// Running 1.05 s rather than exactly 1 keeps the one-second tick inside the run, so the
		// label reads about 1; two more seconds bring it near 3.
		Engine.Run( 1.05f );
		Kit.Near( 1, float.Parse( label.text ) );
		Engine.Run( 2 );
		Kit.Near( 3, float.Parse( label.text ) );
	}

	[Fact]
	public void TimerCompletesAfterItsRepeatsOrItsMaxTimeLeavingPausesOut() {
		Host.Reset();
		Timer repeats = Add<Timer>( "repeats" ), limited = Add<Timer>( "limited" );
		// The expected counts include a tick at the start: repeats ticks at 0, 1 and 2 s, three in
		// all, then completes and stays quiet.
		repeats.repeatTimes = 2;
		limited.maxTime = 2.5f;
		int[] ticks = new int[2], completed = new int[2];
		for( int i = 0; i < 2; i++ ) {
			// Each closure needs its own copy of the index; capturing i directly would leave both
			// handlers reading its final value 2, past the end of both arrays.
			int timer = i;
			( timer == 0 ? repeats : limited ).OnTimer += () => ticks[timer]++;
			( timer == 0 ? repeats : limited ).OnComplete += () => completed[timer]++;
		}
		Engine.Run( 1.5f );
		limited.PauseTimer();
		// limited ticked at 0 and 1 s before its pause at 1.5 s; the two paused seconds add
		// nothing, so the counts are 3 and 2.
		Engine.Run( 2 );
		Assert.Equal( new[] { 3, 2 }, ticks );
		limited.ResumeTimer();
		Engine.Run( 5 );
		// limited resumes at 1.5 s of running time and ticks at 2 and 3 s, four in all; it ends
		// with CurrentTime near 3, the first whole second past maxTime 2.5.
		Assert.Equal( new[] { 3, 4 }, ticks );
		Assert.Equal( new[] { 1, 1 }, completed );
		Assert.False( repeats.IsPlaying() || limited.IsPlaying() );
		Kit.Near( 3, limited.CurrentTime );
	}

	[Fact]
	public void CountdownCountsDownToItsEndOnceAndNGUICountdownShowsEachStep() {
		Host.Reset();
		NGUICountdown shown = Add<NGUICountdown>( "countdown" );
		Countdown countdown = shown.GetComponent<Countdown>();
		countdown.startTime = 3;
		List<string> labels = new List<string>();
		int completed = 0;
		countdown.OnTimer += () => labels.Add( shown.GetComponent<UILabel>().text );
		countdown.OnComplete += () => completed++;
		// Six seconds run well past the three-second count, yet completion is counted once and the
		// steps stop at "0"; the label already shows each new value when this handler reads it.
		Engine.Run( 6 );
		Assert.Equal( new[] { "3", "2", "1", "0" }, labels );
		Assert.Equal( 1, completed );
	}

	/// <summary>
	/// Gives the digital display three fresh labels and the analogue display three fresh hand
	/// objects, both on the clock's own object, and returns the labels and hands for the
	/// assertions.
	/// </summary>
	static Clock ShownClock( out UILabel[] labels, out GameObject[] hands ) {
		Clock clock = Add<Clock>( "clock" );
		NGUIDigitalClock digital = clock.gameObject.AddComponent<NGUIDigitalClock>();
		NGUIAnalogueClock analogue = clock.gameObject.AddComponent<NGUIAnalogueClock>();
		labels = new UILabel[3];
		hands = new GameObject[3];
		for( int i = 0; i < 3; i++ ) {
			labels[i] = Add<UILabel>( "label" );
			hands[i] = new GameObject( "hand" );
		}
		digital.hourLabel = labels[0];
		digital.minuteLabel = labels[1];
		digital.secondLabel = labels[2];
		analogue.hourHand = hands[0];
		analogue.minuteHand = hands[1];
		analogue.secondHand = hands[2];
		return clock;
	}

	[Fact]
	public void ClockStartsNowOrAtAGivenTimeAndNGUIClocksShowItOnLabelsAndHands() {
		Host.Reset();
		UILabel[] labels;
		GameObject[] hands;
		Clock clock = ShownClock( out labels, out hands );
		TimeSpan now = DateTime.Now.TimeOfDay;
		clock.Init();
		Engine.Run( 1.05f );
		double ahead = ( new TimeSpan( clock.Hour, clock.Minute, clock.Second ) - now ).TotalSeconds;
		// Adding a day (86400 s) and wrapping keeps a run that crosses midnight in range: an ahead
		// of -86399 becomes 1.
		Assert.InRange( ( ahead + 86400 ) % 86400, 0, 3 );
		clock = ShownClock( out labels, out hands );
		clock.Init( 9, 30, 58 );
		Engine.Run( 1.05f );
		Assert.Equal( new[] { "9", "30", "59" }, Array.ConvertAll( labels, label => label.text ) );
		// The hour hand moves on with the minutes: half past nine is 285 degrees.
		Assert.Equal( new[] { -285f, -180f, -354f }, Array.ConvertAll( hands, hand => hand.transform.localRotation.eulerAngles.z ) );
	}

	[Fact]
	public void ClockRollsOverFiresItsActionsAndPauses() {
		Host.Reset();
		Clock clock = Add<Clock>( "clock" );
		List<string> fired = new List<string>();
		foreach( string name in new[] { "midnight", "dropped", "other" } )
			clock.AddAction( new ClockAction( name, 0, name == "other" ? 1 : 0, () => fired.Add( name ) ) );
		Assert.True( clock.RemoveActionByName( "dropped" ) );
		Assert.Equal( "other", clock.GetActionByName( "other" ).Name );
		// With dropped removed, midnight is the only action left at 0, 0.
		Assert.Single( clock.GetActionsByTime( 0, 0 ) );
		clock.Init( 23, 59, 58 );
		// Starting at 23:59:58, 2.05 s rolls every field over to zero; only midnight is due, so it
		// is the only action fired.
		Engine.Run( 2.05f );
		Assert.Equal( new[] { 0, 0, 0 }, new[] { clock.Hour, clock.Minute, clock.Second } );
		Assert.Equal( new[] { "midnight" }, fired );
		Assert.Equal( 0f, clock.HourRotation + clock.MinuteRotation + clock.SecondRotation );
		clock.Pause();
		// The three paused seconds leave the clock at 0:00:00, so one resumed second gives Second
		// 1.
		Engine.Run( 3 );
		clock.Resume();
		Engine.Run( 1 );
		Assert.Equal( 1, clock.Second );
		// RemoveActionByTime returns how many actions it removed; only other was left at 0, 1.
		Assert.Equal( 1, clock.RemoveActionByTime( 0, 1 ) );
	}
}
