/*
 * Starts tweens through the static Tween builders, advances simulated time and reads the transform
 * and a Receiver that records callbacks sent by method name. The tweens run as iTween components,
 * and none may remain once every tween has finished. StopByName stops one tween named by the value
 * the builder returns; Stop stops all the others.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TweenTests {

	/// <summary>
	/// The methods are private and reached only by the names passed as onStart, onUpdate and
	/// onComplete, so renaming one breaks the test without any compile error.
	/// </summary>
	class Receiver : MonoBehaviour {
		public List<string> calls = new List<string>();
		public float value;
		public Vector2 pair;
		void Began() { calls.Add( "began" ); }
		void Changed( float value ) { this.value = value; }
		void ChangedPair( Vector2 pair ) { this.pair = pair; }
		/// <summary>
		/// name is the GameObject's name, which tells the two receivers apart in the recorded
		/// calls.
		/// </summary>
		void Done() { calls.Add( name + " done" ); }
	}

	[Fact]
	public void TweenBuildersMoveScaleRotateAndReportValuesOverTheirTimeWithTheirCallbacks() {
		Host.Reset();
		GameObject box = new GameObject( "box" ), other = new GameObject( "other" );
		Receiver receiver = box.AddComponent<Receiver>(), elsewhere = other.AddComponent<Receiver>();
		Tween.MoveTo( box, new Vector3( 10, 20, 0 ), 1, onComplete: "Done" );
		Tween.ScaleTo( box, 2, 0.5f );
		Tween.RotateTo( box, new Vector3( 0, 0, 90 ), 1 );
		Tween.ValueTo( box, 0f, 10f, 1, onStart: "Began", onUpdate: "Changed" );
		Tween.ValueTo( box, Vector2.zero, new Vector2( 4, 8 ), 1, onUpdate: "ChangedPair" );
		// onCompleteTarget sends this Done to other, so box records only the Done from its move.
		Tween.FadeTo( box, 0, 1, onCompleteTarget: other, onComplete: "Done" );
		// Halfway through the one-second tweens, position and value are near half; the 0.5 s scale
		// tween has already reached 2.
		Engine.Run( 0.5f );
		Kit.Near( new Vector3( 5, 10, 0 ), box.transform.localPosition, 0.2f );
		Kit.Near( 5, receiver.value, 0.2f );
		Kit.Near( new Vector3( 2, 2, 2 ), box.transform.localScale );
		Engine.Run( 0.6f );
		Kit.Near( new Vector3( 10, 20, 0 ), box.transform.localPosition );
		Kit.Near( 90, box.transform.localRotation.eulerAngles.z );
		Assert.Equal( 10, receiver.value );
		Assert.Equal( new Vector2( 4, 8 ), receiver.pair );
		Assert.Equal( new[] { "began", "box done" }, receiver.calls );
		Assert.Equal( new[] { "other done" }, elsewhere.calls );
		// Every tween has ended by 1.1 s, so no iTween component is left on box.
		Assert.Null( box.GetComponent<iTween>() );
	}

	[Fact]
	public void StopByNameEndsOnlyThatTweenAndStopEndsTheRest() {
		Host.Reset();
		GameObject box = new GameObject( "box" );
		// A speed of 30 over a distance of 30 units takes one second; the returned name is kept so
		// that this tween alone can be stopped.
		string move = Tween.MoveTo( box, new Vector3( 30, 0, 0 ), speed: 30 );
		// The 0.5 s delay keeps the scale at one through the first run.
		Tween.ScaleTo( box, new Vector3( 3, 3, 3 ), 1, delay: 0.5f );
		Engine.Run( 0.5f );
		Kit.Near( 15, box.transform.localPosition.x, 0.5f );
		Assert.Equal( Vector3.one, box.transform.localScale );
		Tween.StopByName( box, move );
		Engine.Run( 0.5f );
		Kit.Near( 15, box.transform.localPosition.x, 0.5f );
		// x stays near 15 after its tween stops, while the scale runs its first half second from 1
		// toward 3 and reaches about 2.
		Kit.Near( 2, box.transform.localScale.x, 0.1f );
		Tween.Stop( box );
		Engine.Run( 1 );
		Kit.Near( 2, box.transform.localScale.x, 0.1f );
	}
}
