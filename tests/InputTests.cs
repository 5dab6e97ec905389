/*
 * Loads an XML input mapping into InputManager and drives it with simulated keys, mouse buttons,
 * mouse position and raw axes, checking events, axes and the on-screen joystick. Each Step
 * advances one engine frame and then runs InputManager.Update, so input set before a Step is seen
 * in that step, and sequences and axis smoothing move once per step. The mapping covers and, or
 * and seq operators, sources with and without a value, a digital axis with sensitivity, gravity
 * and snap, an analog axis with multiplier, dead zone and condition, and a joystick axis; Kit
 * compares smoothed values within a tolerance.
 */
using System.Xml;
using UnityEngine;
using Xunit;

public class InputTests {

	const string Mapping = @"<inputconfig><events>
		<event name='both'><operator type='and'><event_source input='Keyboard.LeftShift' value='1'/><event_source input='Mouse.Left' value='1'/></operator></event>
		<event name='either'><operator type='or'><event_source input='Keyboard.Space' value='1'/><event_source input='ScreenJoystick1.Pressed' value='1'/></operator></event>
		<event name='combo'><operator type='seq'><event_source input='Keyboard.A.Down' value='1'/><event_source input='Keyboard.B.Down' value='1'/></operator></event>
		<event name='held'><operator type='seq'><event_source input='Keyboard.K' value='1'/><event_source input='Keyboard.L' value='1'/></operator></event>
		<event name='fire'><event_source input='Keyboard.F'/></event>
		<event name='released'><event_source input='Keyboard.AnyKey.Up' value='1'/></event>
	</events><axes>
		<axis name='walk' sensitivity='3' gravity='6' snap='true'><digital_source positive='Keyboard.RightArrow' negative='Keyboard.LeftArrow'/></axis>
		<axis name='zoom'><analogic_source input='Mouse.ScrollWheel' multiplier='2' dead='0.5'/><digital_source positive='Keyboard.Z'/>
			<condition><event_source input='Keyboard.LeftControl' value='0'/></condition></axis>
		<axis name='stick'><analogic_source input='ScreenJoystick1.X'/></axis>
	</axes></inputconfig>";

	/// <summary>
	/// LoadXml parses the string first, so malformed XML throws here before InputManager sees it.
	/// </summary>
	static void Load( string xml ) {
		XmlDocument doc = new XmlDocument();
		doc.LoadXml( xml );
		InputManager.Load( doc );
	}

	// A frame of the engine, then the input update a game script runs in its Update.
	static void Step( int frames = 1 ) {
		for( int i = 0; i < frames; i++ ) {
			Engine.Frame();
			InputManager.Update();
		}
	}

	/// <summary>
	/// The size goes into the x and y scale, with z kept at 1.
	/// </summary>
	static UIWidget Widget( GameObject parent, float size ) {
		GameObject go = new GameObject( "widget" );
		go.transform.parent = parent.transform;
		go.transform.localScale = new Vector3( size, size, 1 );
		return go.AddComponent<UIWidget>();
	}

	// A joystick 200 wide with a 60 wide knob at the screen's centre, under a UI camera and root;
	// it wakes once its widgets are set, as when a scene loads it.
	static ScreenJoystickUI Joystick() {
		GameObject ui = new GameObject( "ui" );
		ui.AddComponent<UIRoot>();
		ui.AddComponent<Camera>();
		ui.AddComponent<UICamera>();
		GameObject go = new GameObject( "joystick" );
		go.transform.parent = ui.transform;
		go.SetActive( false );
		ScreenJoystickUI joystick = go.AddComponent<ScreenJoystickUI>();
		joystick.background = Widget( go, 200 );
		joystick.draggable = Widget( go, 60 );
		go.SetActive( true );
		return joystick;
	}

	[Fact]
	public void ALoadedMappingTurnsKeysMouseAndScreenJoystickIntoEventsAndAxes() {
		Host.Reset();
		Load( Mapping );
		ScreenJoystickUI joystick = Joystick();
		int both = 0;
		float walk = 0;
		InputManager.AddEventListener( "both", () => both++ );
		InputManager.AddAxisListener( "walk", value => walk = value );
		Engine.SetKey( KeyCode.RightArrow, true );
		Engine.SetKey( KeyCode.LeftShift, true );
		Engine.SetMouseButton( 0, true );
		// Scroll 1 times the multiplier 2 gives zoom 2.
		Engine.SetAxisRaw( "Mouse ScrollWheel", 1 );
		// The expected values imply a step of 1/30: sensitivity 3 moves walk 0.1 per step, so 0.3
		// after three steps, while the raw value is already 1.
		Step( 3 );
		Assert.Equal( 1, InputManager.GetAxisRaw( "walk" ) );
		Kit.Near( 0.3f, InputManager.GetAxis( "walk" ) );
		Assert.Equal( InputManager.GetAxis( "walk" ), walk );
		Assert.Equal( 2, InputManager.GetAxis( "zoom" ) );
		Assert.True( InputManager.CheckEvent( "both" ) );
		// both holds on each of the three steps and its listener runs on each, three calls.
		Assert.Equal( 3, both );
		Engine.SetKey( KeyCode.LeftShift, false );
		Engine.SetMouseButton( 0, false );
		Engine.SetKey( KeyCode.A, true );
		Step();
		Engine.SetKey( KeyCode.B, true );
		Step();
		// A pressed on one step and B on the next completes the sequence, while releasing shift
		// and the button ends both.
		Assert.True( InputManager.CheckEvent( "combo" ) );
		Assert.False( InputManager.CheckEvent( "both" ) );
		Engine.SetMousePosition( new Vector3( 675, 400 ) );
		Engine.SetMouseButton( 0, true );
		Step();
		Assert.True( InputManager.CheckEvent( "either" ) );
		// A press near the centre drives the joystick source, which also fires either through its
		// Pressed pin.
		Kit.Near( 0.5f, InputManager.GetAxis( "stick" ) );
		Engine.SetMousePosition( new Vector3( 780, 400 ) );
		Step();
		Assert.Equal( 1, InputManager.GetAxis( "stick" ) );
		// 70 is (200 − 60) / 2, the farthest the 60 wide knob moves inside the 200 wide
		// background; a drag past it reads 1.
		Kit.Near( 70, joystick.draggable.transform.localPosition.x );
		Engine.SetMouseButton( 0, false );
		Step();
		// Releasing the button returns the stick to 0 and ends either.
		Assert.Equal( 0, InputManager.GetAxis( "stick" ) );
		Assert.False( InputManager.CheckEvent( "either" ) );
	}

	[Fact]
	public void OperatorsAndSourcesFollowTheirRules() {
		Host.Reset();
		Load( Mapping );
		int fired = 0;
		System.Action count = () => fired++;
		InputManager.AddEventListener( "fire", count );
		Engine.SetKey( KeyCode.LeftShift, true );
		Engine.SetKey( KeyCode.B, true );
		// B goes down before A here, so the seq order is wrong and combo stays false; both lacks
		// the mouse button.
		Step();
		Engine.SetKey( KeyCode.A, true );
		Step();
		// A source without a value waits for 1: the released F key must not fire.
		Assert.Equal( 0, fired );
		Assert.False( InputManager.CheckEvent( "both" ) );
		Assert.False( InputManager.CheckEvent( "combo" ) );
		Engine.SetKey( KeyCode.B, false );
		Step();
		Engine.SetKey( KeyCode.B, true );
		Step();
		// Releasing and pressing B again, with A held, puts the steps in order and combo turns
		// true.
		Assert.True( InputManager.CheckEvent( "combo" ) );
		Engine.SetKey( KeyCode.A, false );
		Step();
		Assert.False( InputManager.CheckEvent( "combo" ) );
		// Releasing A makes AnyKey.Up true on that step.
		Assert.True( InputManager.CheckEvent( "released" ) );
		Engine.SetKey( KeyCode.B, false );
		Step();
		// A held child counts only when it turns true at its turn: L held before K does not.
		int held = 0;
		InputManager.AddEventListener( "held", () => held++ );
		Engine.SetKey( KeyCode.L, true );
		Step();
		Engine.SetKey( KeyCode.K, true );
		Step( 4 );
		Assert.Equal( 0, held );
		Engine.SetKey( KeyCode.L, false );
		Step();
		Engine.SetKey( KeyCode.L, true );
		Step( 3 );
		Assert.Equal( 1, held );
		Engine.SetKey( KeyCode.Space, true );
		Engine.SetKey( KeyCode.F, true );
		Step( 2 );
		Assert.True( InputManager.CheckEvent( "either" ) );
		// F held for two steps calls the fire listener twice, once per step.
		Assert.Equal( 2, fired );
		InputManager.RemoveEventListener( "fire", count );
		Step();
		Assert.True( InputManager.CheckEvent( "fire" ) );
		// A removed listener is no longer called, though the event itself still turns true.
		Assert.Equal( 2, fired );
	}

	[Fact]
	public void AxesMoveAtSensitivityFallAtGravitySnapAndKeepTheirDeadZoneConditionAndLoudestSource() {
		Host.Reset();
		Load( Mapping );
		Engine.SetKey( KeyCode.RightArrow, true );
		// Five steps at 0.1 each bring walk to 0.5.
		Step( 5 );
		Kit.Near( 0.5f, InputManager.GetAxis( "walk" ) );
		Engine.SetKey( KeyCode.RightArrow, false );
		Step();
		// Gravity 6 pulls walk back 0.2 per step, from 0.5 to 0.3.
		Kit.Near( 0.3f, InputManager.GetAxis( "walk" ) );
		Engine.SetKey( KeyCode.LeftArrow, true );
		Step();
		// With snap, reversing direction drops the axis to 0 before it moves, so one step gives
		// −0.1 rather than 0.2.
		Kit.Near( -0.1f, InputManager.GetAxis( "walk" ) );
		Engine.SetAxisRaw( "Mouse ScrollWheel", 0.2f );
		Step();
		// The dead zone applies after the multiplier: 0.2 × 2 = 0.4 is under 0.5 and reads 0,
		// while 0.3 × 2 = 0.6 passes.
		Assert.Equal( 0, InputManager.GetAxis( "zoom" ) );
		Engine.SetAxisRaw( "Mouse ScrollWheel", 0.3f );
		Step();
		Kit.Near( 0.6f, InputManager.GetAxis( "zoom" ) );
		Engine.SetKey( KeyCode.Z, true );
		Step();
		// The Z key gives 1, above the scroll's 0.6, so the source with the largest magnitude
		// wins.
		Assert.Equal( 1, InputManager.GetAxis( "zoom" ) );
		Engine.SetAxisRaw( "Mouse ScrollWheel", -1 );
		Step();
		// Scroll −1 times 2 gives −2, whose magnitude beats Z's 1.
		Assert.Equal( -2, InputManager.GetAxisRaw( "zoom" ) );
		Engine.SetKey( KeyCode.LeftControl, true );
		Step();
		// The condition asks LeftControl to be 0; holding it zeroes the axis.
		Assert.Equal( 0, InputManager.GetAxisRaw( "zoom" ) );
	}

	[Fact]
	public void UnknownPinsAreReportedAndTheRestOfTheMappingStillWorks() {
		Host.Reset();
		string log = Host.Console( () => Load( @"<inputconfig><events>
			<event name='typo'><event_source input='Keyboard.Nope'/></event>
			<event name='empty'/>
			<event name='ok'><event_source input='Keyboard.A'/></event>
		</events><axes>
			<axis name='lost'><analogic_source input='Pad.X'/><digital_source/></axis>
			<axis name='ok'><digital_source positive='Keyboard.A'/></axis>
		</axes></inputconfig>" ) );
		// Each broken pin or source is reported on the console, and loading goes on.
		foreach( string reported in new[] { "Pin not found: Keyboard.Nope", "Pin not found: Pad.X", "no positive or negative", "Error parsing an IEvaluable" } )
			Assert.Contains( reported, log );
		Engine.SetKey( KeyCode.A, true );
		Step();
		Assert.True( InputManager.CheckEvent( "ok" ) );
		Assert.False( InputManager.CheckEvent( "typo" ) );
		Assert.Equal( 1, InputManager.GetAxis( "ok" ) );
		// The broken axis and an undeclared one both read 0.
		Assert.Equal( 0, InputManager.GetAxis( "lost" ) + InputManager.GetAxis( "unknown" ) );
		// Listening to an undeclared event is reported rather than thrown.
		Assert.Contains( "unexisting event \"unknown\"", Host.Console( () => InputManager.AddEventListener( "unknown", () => { } ) ) );
	}
}

static class Kit {
	/// <summary>
	/// Passes when actual lies within the tolerance of expected on either side, 0.01 by default.
	/// </summary>
	public static void Near( float expected, float actual, float tolerance = 0.01f ) {
		Assert.InRange( actual, expected - tolerance, expected + tolerance );
	}

	public static void Near( Vector3 expected, Vector3 actual, float tolerance = 0.01f ) {
		// Compares vectors by distance, printing both on failure.
		Assert.True( Vector3.Distance( expected, actual ) <= tolerance, "expected " + expected + ", got " + actual );
	}
}
