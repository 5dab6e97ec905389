/*
 * Builds small scenes from new GameObjects, cameras and colliders, steps frames or simulated time,
 * and reads transforms, label states, materials or console output to check the NGUI widgets and
 * device helpers. NewCamera gives each camera a tag, a culling mask and a position. Mouse tests
 * set the simulated pointer and button before stepping, and Host.Console captures what is logged
 * during a run. Some components are added to inactive objects and then activated, so they wake
 * with their fields already set.
 */
using UnityEngine;
using Xunit;

public class WidgetTests {

	static Camera NewCamera( string tag, int mask, Vector3 position ) {
		GameObject go = new GameObject( "camera" );
		go.tag = tag;
		go.transform.position = position;
		Camera camera = go.AddComponent<Camera>();
		camera.cullingMask = mask;
		return camera;
	}

	[Fact]
	public void NGUIBillboardFollowsItsTargetsScreenPointAndHidesBehindACollider() {
		Host.Reset();
		// The untagged camera renders only layer 5, the sign's layer; the MainCamera renders layer
		// 0, where the target is.
		NewCamera( "Untagged", 1 << 5, new Vector3( 2000, 0, 0 ) );
		NewCamera( "MainCamera", 1, new Vector3( 0, 0, -40 ) );
		Transform target = new GameObject( "target" ).transform;
		target.position = new Vector3( 30, 0, 0 );
		GameObject sign = new GameObject( "sign" ), text = new GameObject( "text" );
		sign.layer = 5;
		text.transform.parent = sign.transform;
		UILabel label = text.AddComponent<UILabel>();
		NGUIBillboard billboard = sign.AddComponent<NGUIBillboard>();
		billboard.target = target;
		billboard.offset = new Vector3( 0, 20, 0 );
		billboard.maximumDistance = 100;
		billboard.minimumDistance = 0;
		billboard.ignoreColliders = new Collider[0];
		// The label starts hidden, before the billboard has checked its target even once.
		Assert.False( label.enabled );
		Engine.Run( 0.2f );
		Assert.True( label.enabled );
		// The sign sits at the target's point as placed in the interface camera's space, 2000 to
		// the side, and is raised by the 20 offset.
		Kit.Near( new Vector3( 2030, 20, 0 ), sign.transform.position );
		Kit.Near( 0.5f, sign.transform.localScale.x );
		GameObject wall = new GameObject( "wall" );
		wall.transform.position = new Vector3( 30, 0, -20 );
		BoxCollider box = wall.AddComponent<BoxCollider>();
		// The wall lies on the line between the main camera at z -40 and the target at z 0, so it
		// blocks the view and hides the label.
		Engine.Run( 0.2f );
		Assert.False( label.enabled );
		// Listing the wall's collider in ignoreColliders lets the label show again.
		billboard.ignoreColliders = new Collider[] { box };
		Engine.Run( 0.2f );
		Assert.True( label.enabled );
		target.position = new Vector3( 3000, 0, 0 );
		Engine.Run( 0.2f );
		// With the target far beyond maximumDistance 100 the label hides, while the sign stays
		// near x 2640.
		Assert.False( label.enabled );
		Kit.Near( 2640, sign.transform.position.x );
		// A lost target hides the label; without the visibility check the label shows from the start.
		billboard.target = null;
		Assert.DoesNotContain( "Exception", Host.Console( () => Engine.Run( 0.2f ) ) );
		Assert.False( label.enabled );
		GameObject plain = new GameObject( "plain" );
		UILabel plainLabel = new GameObject( "text" ).AddComponent<UILabel>();
		plainLabel.transform.parent = plain.transform;
		// The billboard is added while the object is inactive, so checkVisibility is already false
		// when the billboard wakes on SetActive.
		plain.SetActive( false );
		plain.AddComponent<NGUIBillboard>().checkVisibility = false;
		plain.SetActive( true );
		Assert.True( plainLabel.enabled );
	}

	[Theory]
	[InlineData( ScaleMode.ScaleToFit, 400, 200, 200, 200, 1, 1, 0, 0 )]
	[InlineData( ScaleMode.ScaleToFit, 200, 400, 200, 200, 1, 1, 0, 0 )]
	[InlineData( ScaleMode.ScaleAndCrop, 400, 200, 400, 200, 1, 0.5f, 0, 0.25f )]
	[InlineData( ScaleMode.ScaleAndCrop, 200, 400, 200, 400, 0.5f, 1, 0.25f, 0 )]
	[InlineData( ScaleMode.StretchToFill, 400, 200, 400, 200, 1, 1, 0, 0 )]
	public void NGUIStretchAreaFitsCropsOrStretchesASquareTextureIntoItsArea( ScaleMode mode, float width, float height, float x, float y, float u, float v, float du, float dv ) {
		// The texture is 100 × 100, so it fits a 400 × 200 area as a 200 square; cropping scales
		// to 400 × 200 and shows half the height (v 0.5), with offset 0.25 centring it; stretching
		// shows the whole texture.
		Host.Reset();
		GameObject go = new GameObject( "picture" );
		UITexture texture = go.AddComponent<UITexture>();
		texture.mainTexture = new Texture2D( 100, 100 );
		// The material starts at scale 0.5, so the expected values of 1 show that every mode
		// writes the scale.
		texture.material = new Material { mainTextureScale = new Vector2( 0.5f, 0.5f ) };
		NGUIStretchArea area = go.AddComponent<NGUIStretchArea>();
		area.scaleMode = mode;
		area.width = width;
		area.height = height;
		Engine.Frame();
		Kit.Near( new Vector3( x, y, 1 ), go.transform.localScale );
		Assert.Equal( new Vector2( u, v ), texture.material.mainTextureScale );
		Assert.Equal( new Vector2( du, dv ), texture.material.mainTextureOffset );
	}

	// A sprite is cropped from the size it had, on a copy of its atlas's material.
	[Fact]
	public void NGUIStretchAreaCropsASpriteOnItsOwnMaterial() {
		Host.Reset();
		Material atlas = new Material();
		UISprite other = new GameObject( "other" ).AddComponent<UISprite>();
		other.material = atlas;
		GameObject go = new GameObject( "picture" );
		// The sprite's size comes from its local scale, a 100 × 100 square, which crops to scale
		// (1, 0.5) and offset (0, 0.25) in a 400 × 200 area.
		go.transform.localScale = new Vector3( 100, 100, 1 );
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.material = atlas;
		NGUIStretchArea area = go.AddComponent<NGUIStretchArea>();
		area.scaleMode = ScaleMode.ScaleAndCrop;
		area.width = 400;
		area.height = 200;
		Engine.Run( 0.1f );
		Assert.Equal( new Vector2( 1, 0.5f ), sprite.material.mainTextureScale );
		Assert.Equal( new Vector2( 0, 0.25f ), sprite.material.mainTextureOffset );
		// The shared atlas material stays on the other sprite with its default scale; only the
		// cropped sprite's own material changes.
		Assert.Same( atlas, other.material );
		Assert.Equal( Vector2.one, atlas.mainTextureScale );
	}

	[Fact]
	public void NGUIMovieClipShowsTheTextureAtItsIndexAndNGUIAnimationPropertyWritesItsValue() {
		Host.Reset();
		GameObject go = new GameObject( "clip" );
		UITexture texture = go.AddComponent<UITexture>();
		NGUIMovieClip clip = go.AddComponent<NGUIMovieClip>();
		clip.textures = new[] { new Texture2D( 10, 20 ), new Texture2D( 30, 40 ) };
		NGUIAnimationProperty property = go.AddComponent<NGUIAnimationProperty>();
		property.propertyName = "alpha";
		property.value = 0.25f;
		Engine.Frame();
		Assert.Same( clip.textures[0], texture.mainTexture );
		// The local scale takes the shown texture's pixel size, 10 × 20, with z at 1.
		Assert.Equal( new Vector3( 10, 20, 1 ), go.transform.localScale );
		// propertyName picks the texture's alpha, which receives value on each frame.
		Assert.Equal( 0.25f, texture.alpha );
		clip.index = 1;
		property.value = 0.75f;
		Engine.Frame();
		Assert.Same( clip.textures[1], texture.mainTexture );
		Assert.Equal( new Vector3( 30, 40, 1 ), go.transform.localScale );
		Assert.Equal( 0.75f, texture.alpha );
	}

	[Fact]
	public void HasSpriteFindsAnAtlasSpriteByItsExactName() {
		Host.Reset();
		GameObject go = new GameObject( "atlas" );
		UIAtlas atlas = go.AddComponent<UIAtlas>();
		atlas.spriteList.Add( new UIAtlas.Sprite { name = "leaf" } );
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.atlas = atlas;
		Assert.True( NGUIUtil.HasSprite( atlas, "leaf" ) && NGUIUtil.HasSprite( sprite, "leaf" ) );
		// The match is case-sensitive: "Leaf" does not find "leaf".
		Assert.False( NGUIUtil.HasSprite( atlas, "Leaf" ) || NGUIUtil.HasSprite( sprite, "stem" ) );
	}

	[Fact]
	public void CategoryListLaysItsStripsOutAroundTheCentreAndInterfaceScalerLeavesTheRootOffIOS() {
		Host.Reset();
		GameObject go = new GameObject( "list" );
		UIRoot root = go.AddComponent<UIRoot>();
		go.AddComponent<InterfaceScaler>();
		go.transform.localScale = new Vector3( 960, 1, 1 );
		CategoryList list = go.AddComponent<CategoryList>();
		list.interfaceWidthReference = go.transform;
		UISlicedSprite[] strips = new UISlicedSprite[5];
		for( int i = 0; i < 5; i++ ) strips[i] = new GameObject( "strip" ).AddComponent<UISlicedSprite>();
		strips[0].transform.localScale = new Vector3( 148, 80, 1 );
		list.center = strips[0];
		list.leftGreen = strips[1];
		list.rightGreen = strips[2];
		list.leftWhite = strips[3];
		list.rightWhite = strips[4];
		Engine.Frame();
		// The green strips sit at half the centre's 148 width and are 100 wide; the white strips
		// start 100 further out at ±174 and fill out to half the 960 reference width, 480 − 174 =
		// 306.
		float[] x = { -74, 74, -174, 174 }, width = { 100, 100, 306, 306 };
		for( int i = 0; i < 4; i++ ) {
			Assert.Equal( new Vector3( x[i], 0, 0 ), strips[i + 1].transform.localPosition );
			Assert.Equal( width[i], strips[i + 1].transform.localScale.x );
		}
		// InterfaceScaler leaves the root with manualHeight 800 and maximumHeight 1536 on this
		// platform.
		Assert.Equal( new[] { 800, 1536 }, new[] { root.manualHeight, root.maximumHeight } );
	}

	class Owner : MonoBehaviour {
		public int hits;
		void Hit() { hits++; }
	}

	[Fact]
	public void ProxyCreatorSendsTheChosenMouseEventOfEachChildColliderToTheOwner() {
		Host.Reset();
		// Mask -1 lets this camera see every layer, so the pointer can reach the children's
		// colliders.
		NewCamera( "MainCamera", -1, new Vector3( 0, 0, -10 ) );
		// The owner wakes with its children and settings in place, as when a scene loads it.
		GameObject owner = new GameObject( "owner" );
		owner.SetActive( false );
		foreach( float x in new[] { -100f, 100f } ) {
			GameObject child = new GameObject( "button" );
			child.transform.parent = owner.transform;
			child.transform.position = new Vector3( x, 0, 0 );
			child.transform.localScale = new Vector3( 50, 50, 1 );
			child.AddComponent<BoxCollider>();
		}
		Owner counter = owner.AddComponent<Owner>();
		ProxyCreator creator = owner.AddComponent<ProxyCreator>();
		creator.mouseEvent = Proxy.Event.OnMouseUp;
		creator.functionName = "Hit";
		owner.SetActive( true );
		foreach( float x in new[] { 540f, 740f } ) {
			Engine.SetMousePosition( new Vector3( x, 400 ) );
			Engine.SetMouseButton( 0, true );
			Engine.Run( 0.2f );
			// Pressing alone adds no hit, because the chosen event is OnMouseUp.
			Assert.Equal( x < 640 ? 0 : 1, counter.hits );
			Engine.SetMouseButton( 0, false );
			Engine.Frame();
			// Each release adds one hit; the two pointer positions lie over different children, so
			// both children forward the event to the owner.
			Assert.Equal( x < 640 ? 1 : 2, counter.hits );
		}
	}

	[Fact]
	public void CameraFocusAsksForAnAutofocusOnEachTap() {
		Host.Reset();
		new GameObject( "ar camera" ).AddComponent<CameraFocus>();
		string log = Host.Console( () => {
			Engine.SetMouseButton( 0, true );
			Engine.Run( 0.2f );
			Engine.SetMouseButton( 0, false );
			Engine.Run( 0.2f );
		} );
		// One press and release must log exactly one autofocus request.
		Assert.Single( log.Split( '\n' ), line => line.Contains( "[Camera] SetFocusMode FOCUS_MODE_TRIGGERAUTO" ) );
	}

	[Fact]
	public void TTSOffAndroidDoesNothingAndAnswersEmpty() {
		Host.Reset();
		TTS.Init();
		TTS.Language = "es";
		TTS.Speak( "hola" );
		TTS.SetPitch( 2 );
		TTS.SetSpeed( 2 );
		TTS.InstallData();
		TTS.SynthesizeToFile( "hola", "1", Host.TempFolder() );
		TTS.Stop();
		// Off Android, none of the calls creates a root object.
		Assert.Empty( Engine.RootObjects );
		Assert.Equal( "", TTS.Language );
		Assert.False( TTS.IsSpeaking );
		// Language stays empty despite the set, nothing is speaking, and AvailableLanguages is
		// null.
		Assert.Null( TTS.AvailableLanguages );
	}
}
