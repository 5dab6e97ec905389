/*
 * End-to-end tests that feed the app a script of commands through Host.Player and check the text
 * that each screen command prints. Play turns the "; "-separated script into one command per line
 * and puts an unknown command "-" before every screen. The Player's error for that command then
 * splits the output into one part per screen, and part 0 holds what came before the first one.
 * PRE, MAIN and SOUNDS are script prefixes that reach a known state, and Alpha and Markers read
 * values out of a screen dump. One test instead builds a small scene itself after Host.Reset and
 * sends input messages to it directly.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The app's jobs through the Player, as its users run it.
/// </summary>
public class AppTests {

	// English chosen, no sounds, the intro card open and its help dismissed.
	const string PRE = "wait 12; tap UI/Language/English; wait 2; tap UI/Sound/Question/No; wait 5; tap UI/Help/Back; wait 2; ";
	// Then the intro card closed: the main screen.
	const string MAIN = PRE + "tap UI/Main/Close; wait 4; ";
	/// <summary>
	/// Same start as PRE, but it answers Yes to sounds and waits longer for the download; it stops
	/// before the card's help is dismissed, so callers tap UI/Help/Back themselves.
	/// </summary>
	const string SOUNDS = "wait 12; tap UI/Language/English; wait 2; tap UI/Sound/Question/Yes; wait 6; ";

	/// <summary>
	/// Runs the Player on the commands (separated by "; "); returns what it printed before the first
	/// screen, then what each screen printed (with the logs up to the next one). No command may fail.
	/// </summary>
	static string[] Play( string commands, params string[] args ) {
		// For "wait 1; screen" this gives "wait 1\n-\nscreen\n": each screen gets a "-" line
		// before it, the Player rejects that line, and its error text is what the output is split
		// on.
		string input = string.Join( "\n", commands.Split( ';' ).Select( c => c.Trim() == "screen" ? "-\nscreen" : c.Trim() ) ) + "\n";
		// The number of parts is the number of screens that actually ran plus one, so a script
		// that quits early yields fewer parts than it has screen commands.
		string[] parts = Host.Player( input, args ).Split( "error: unknown command -\n" );
		// Split has already removed the separator errors, so any "error:" left means some real
		// command failed.
		foreach( string part in parts ) Assert.DoesNotContain( "error:", part );
		return parts;
	}

	static float Alpha( string screen, string path ) {
		return float.Parse( Regex.Match( screen, Regex.Escape( path ) + @" .* ([\d.]+) @" ).Groups[1].Value, CultureInfo.InvariantCulture );
	}

	/// <summary>
	/// Each marker on the map prints one line matching Pois/&lt;number&gt;/Sprite, so this count is
	/// the number of markers shown; the full map in these tests has 13.
	/// </summary>
	static int Markers( string screen ) {
		return Regex.Matches( screen, @"Pois/\d+/Sprite" ).Count;
	}

	[Fact]
	public void LoadingShowsItsPercentageFetchesTheServedFilesThenTheLanguageScreenFadesIn() {
		// A new, empty data folder makes this run fetch every file, and "wait 0.1" catches the
		// loading screen before it finishes.
		string data = Host.TempFolder();
		string[] s = Play( "wait 0.1; screen; wait 12; screen", "--data", data );
		Assert.Matches( @"UI/Loading/ProgressText label ""\d+%""", s[1] );
		Assert.Contains( "UI/Language/Spanish/Label label \"Español\" 1", s[2] );
		Assert.Contains( "UI/Language/English/Label label \"English\" 1", s[2] );
		Assert.DoesNotContain( "UI/Loading", s[2] );
		// Each file listed in the server's files.xml must arrive under data/data in the data
		// folder with identical bytes.
		foreach( XElement file in XDocument.Load( Path.Combine( Host.Server, "files.xml" ) ).Root.Elements( "file" ) )
			Assert.Equal( File.ReadAllBytes( Path.Combine( Host.Server, file.Value ) ), File.ReadAllBytes( Path.Combine( data, "data", file.Value ) ) );
	}

	[Theory]
	[InlineData( "Spanish", "Todo el jardín", "El jardín reúne", "Árboles", "Cactus" )]
	[InlineData( "English", "The whole garden", "The garden gathers", "Trees", "Cacti" )]
	public void TheChosenLanguageSetsTheCardAndListTexts( string language, string title, string description, string centred, string first ) {
		// Replace swaps the only "English" in PRE, which is the language tap, so the same route
		// runs in either language; s[1] is the intro card and s[2] the list after its help is
		// dismissed.
		string[] s = Play( PRE.Replace( "English", language ) + "screen; tap UI/Main/Close; wait 4; tap UI/Main/List; wait 3; tap UI/Help/Back; wait 2; screen" );
		Assert.Contains( "UI/Sign/Sign/Title label \"" + title + "\"", s[1] );
		Assert.Contains( "Description label \"" + description, s[1] );
		// The number before " @" is the alpha that Alpha reads: the centred category is opaque at
		// 640, and the first one is at half alpha.
		Assert.Contains( "Grid/2/Label label \"" + centred + "\" 1 @640", s[2] );
		Assert.Contains( "Grid/0/Label label \"" + first + "\" 0.5", s[2] );
	}

	[Fact]
	public void YesStoresTheLanguagesSoundsAndIsRememberedPerLanguage() {
		string data = Host.TempFolder();
		// "wait 1.5" stops mid-download, while the progress label still shows a percentage; 5
		// seconds later the intro card is up.
		string[] s = Play( "wait 12; tap UI/Language/English; wait 2; tap UI/Sound/Question/Yes; wait 1.5; screen; wait 5; screen", "--data", data );
		Assert.Matches( @"UI/Sound/ProgressLabel label ""\d+%""", s[1] );
		Assert.Contains( "UI/Card/Body/Panel/Description", s[2] );
		foreach( string sound in Directory.GetFiles( Path.Combine( Host.Server, "sounds", "en" ) ) )
			Assert.Equal( File.ReadAllBytes( sound ), File.ReadAllBytes( Path.Combine( data, "data", "sounds", "en", Path.GetFileName( sound ) ) ) );
		// Only the chosen language's sounds are stored.
		Assert.False( Directory.Exists( Path.Combine( data, "data", "sounds", "es" ) ) );
		Assert.Contains( "Sounds en downloaded", File.ReadAllText( Path.Combine( data, "prefs.txt" ) ) );
		// Two more runs on the same data folder: English no longer asks about sounds and Spanish
		// still does, so the answer is kept per language.
		Assert.DoesNotContain( "UI/Sound/Question", Play( "wait 12; tap UI/Language/English; wait 2; screen", "--data", data )[1] );
		Assert.Contains( "UI/Sound/Question/Yes", Play( "wait 12; tap UI/Language/Spanish; wait 2; screen", "--data", data )[1] );
	}

	[Fact]
	public void TheIntroCardOpensAndClosingItShowsTheMainScreen() {
		// s[1] is taken with the intro card open, s[2] after Close.
		string[] s = Play( PRE + "screen; tap UI/Main/Close; wait 4; screen" );
		Assert.Contains( "UI/Card/Body/Panel/Description label \"The garden gathers", s[1] );
		Assert.Contains( "UI/Card/Images/0/ScaleOffset/Image texture 64x48 1", s[1] );
		Assert.Contains( "UI/Main/Help label \"Point the camera at a sign\"", s[2] );
		Assert.DoesNotContain( "UI/Card/", s[2] );
	}

	[Fact]
	public void TrackedTargetsShowTheirSignOnlyOnTheMainScreenAndOpenTheirCard() {
		// s[1]: a target shown while the intro card is open gives no sign and no AR object. s[2]:
		// on the main screen it shows its sign and sprite. s[3]: losing it removes the sign. s[4]:
		// the cactus target is a category, so its sign has no subtitle. s[5]: tapping its AR
		// object opens the card.
		string[] s = Play( PRE + "show planta01; wait 2; screen; lose planta01; tap UI/Main/Close; wait 4; show planta01; wait 2; screen; lose planta01; wait 2; screen; show cactus; wait 2; screen; tap AR/Trackables/cactus; wait 4; screen" );
		Assert.DoesNotContain( "Golden barrel cactus", s[1] );
		Assert.DoesNotContain( "AR/", s[1] );
		Assert.Contains( "UI/Sign/Sign/Title label \"Golden barrel cactus\" 1", s[2] );
		Assert.Contains( "UI/Sign/Sign/Subtitle label \"Echinocactus grusonii\" 1", s[2] );
		Assert.Contains( "AR/Trackables/planta01/Sprite", s[2] );
		Assert.DoesNotContain( "UI/Sign/", s[3] );
		Assert.Contains( "UI/Sign/Sign/Title label \"Cacti\" 1", s[4] );
		Assert.DoesNotContain( "Subtitle", s[4] );
		Assert.Contains( "Description label \"Succulent plants", s[5] );
	}

	[Fact]
	public void TheCardShowsItsItemAndAGalleryAndSelectsItsMapMarker() {
		const string IMAGE = "UI/Card/Images/{0}/ScaleOffset/Back sprite ImageBack 1 @{1}";
		// s[1] is the "all" card, s[2] the planta01 card, s[3] to s[5] the gallery after tapping
		// image 1, after dragging it 300 left and after tapping image 2, s[6] the main screen and
		// s[7] the map.
		string[] s = Play( MAIN + "show jardin; wait 2; tap UI/Sign/Sign; wait 4; screen; lose jardin; tap UI/Main/Close; wait 4; "
			+ "show planta01; wait 2; tap UI/Sign/Sign; wait 4; screen; tap UI/Card/Images/1; wait 2; screen; drag UI/Card/Images/1 -300 0; wait 3; screen; "
			+ "tap UI/Card/Images/2; wait 2; screen; lose planta01; tap UI/Main/Close; wait 4; screen; tap UI/Main/Map; wait 3; screen" );
		// The "all" card opened a second time still holds its one image.
		Assert.Single( Regex.Matches( s[1], @"UI/Card/Images/\d+/ScaleOffset/Image " ) );
		foreach( string shown in new[] { "Category label \"Cacti\"", "Family label \"Cactaceae\"", "Distribution label \"Central Mexico\"", "Description label \"A round cactus", "Images/2/" } )
			Assert.Contains( shown, s[2] );
		Assert.Contains( string.Format( IMAGE, 1, "640,350" ), s[3] );
		Assert.Contains( string.Format( IMAGE, 2, "640,350" ), s[4] );
		// After the drag, image 2 takes the 640,350 slot and image 1 moves down to 640,600.
		Assert.Contains( string.Format( IMAGE, 1, "640,600" ), s[4] );
		Assert.Contains( string.Format( IMAGE, 2, "840,600" ), s[5] );
		Assert.Contains( "UI/Main/Help", s[6] );
		Assert.DoesNotContain( "UI/Card/", s[6] );
		// planta01 logs its visit as id 10, so marker 10 is the last card's plant, and the next
		// assert checks that it is the only selected marker.
		Assert.Contains( "Pois/10/Sprite sprite POI_Selected", s[7] );
		Assert.Single( Regex.Matches( s[7], "POI_Selected" ) );
	}

	[Fact]
	public void TheAudioButtonPlaysTheDownloadedSoundAndASecondTapOrClosingStopsIt() {
		// s[1] follows the first Audio tap, s[2] the second, and s[3] a third tap followed by
		// closing the card, which must stop the sound too.
		string[] s = Play( SOUNDS + "tap UI/Help/Back; wait 1; tap UI/Card/Audio; wait 1; screen; tap UI/Card/Audio; wait 1; screen; tap UI/Card/Audio; wait 1; tap UI/Main/Close; wait 3; screen" );
		// The "Playing" log can land before the first screen command, so both parts are searched.
		Assert.Contains( "Playing 0.mp3", s[0] + s[1] );
		Assert.Contains( "App sound \"0.mp3\"", s[1] );
		Assert.DoesNotContain( " sound ", s[2] );
		Assert.DoesNotContain( " sound ", s[3] );
	}

	[Fact]
	public void SharesUseTheLocalizedTextsAndReturnToTheCardOrList() {
		// Facebook and the Twitter login log before the first screen; Twitter is shared from the
		// card, sent, shared and cancelled again, then from the list, and finally cancelled there.
		string[] s = Play( PRE + "tap UI/Card/Facebook; wait 1; tap UI/Card/Twitter; wait 2; screen; type UI/Twitter/Input Hello garden; wait 1; screen; tap UI/Twitter/Send; wait 2; screen; "
			+ "tap UI/Card/Twitter; wait 2; tap UI/Twitter/Cancel; wait 2; tap UI/Main/Close; wait 4; screen; "
			+ "tap UI/Main/List; wait 3; tap UI/Help/Back; wait 2; tap UI/List/Top/Title/Twitter; wait 2; screen; tap UI/Twitter/Cancel; wait 2; screen" );
		Assert.Contains( "[Facebook] showDialog feed {link=http://www.garden.example/visit/, name=Botanical garden, description=I visited The whole garden at the botanical garden.}", s[0] );
		Assert.Contains( "[Twitter] showLoginDialog", s[0] );
		Assert.Contains( "UI/Twitter/Input input \"Walking through The whole garden at the botanical garden\"", s[1] );
		// 56 is the length of the prefilled "Walking through The whole garden at the botanical
		// garden"; after typing, the input holds "Hello garden", so the label reads 12.
		Assert.Contains( "UI/Twitter/Length label \"56 characters\"", s[1] );
		Assert.Contains( "UI/Twitter/Length label \"12 characters\"", s[2] );
		// Counted over the whole output, so the update is posted exactly once.
		Assert.Single( Regex.Matches( string.Concat( s ), @"\[Twitter\] postUpdate: Hello garden" ) );
		Assert.DoesNotContain( "UI/Twitter/", s[3] );
		Assert.Contains( "UI/Card/Body/Panel/Description", s[3] );
		Assert.Contains( "UI/Main/Help", s[4] );
		Assert.DoesNotContain( "UI/Card/", s[4] );
		// From the list, the share text names the centred category, Trees.
		Assert.Contains( "UI/Twitter/Input input \"Walking through Trees at the botanical garden", s[5] );
		// Cancel returns to the list, which still has Trees centred.
		Assert.DoesNotContain( "UI/Twitter/", s[6] );
		Assert.Contains( "Grid/2/Label label \"Trees\" 1 @640", s[6] );
	}

	[Fact]
	public void TheListTurnsItsCategoriesSnapsItsPlantsAndOpensTheirCards() {
		// s[1] is the list as first opened and s[2] is after dragging the plant row. s[3] is a
		// plant's card. s[4] is the list reopened. s[5] is after swiping the categories. s[6] to
		// s[8] are after tapping categories.
		string[] s = Play( MAIN + "tap UI/Main/List; wait 3; tap UI/Help/Back; wait 2; screen; drag UI/List/Plants/Controller 200 0; wait 2; screen; "
			+ "tap UI/List/Plants/Root/Grid/#0; wait 5; screen; tap UI/Main/Close; wait 4; tap UI/Main/List; wait 4; screen; "
			+ "drag UI/List/Categories/Controller -200 0; wait 3; screen; tap UI/List/Categories/Root/Grid/2; wait 3; screen; "
			+ "tap UI/List/Categories/Root/Grid/1; wait 3; screen; tap UI/List/Categories/Root/Grid/2; wait 3; tap UI/List/Categories/Root/Grid/2; wait 5; screen" );
		// Keeps only the plant rows' lines, so two visits can be compared on names, alphas and
		// positions alone.
		string plants( string screen ) => string.Join( "\n", screen.Split( '\n' ).Where( l => l.Contains( "Plant(Clone)" ) ) );
		Assert.Contains( "Grid/2/Label label \"Trees\" 1 @640", s[1] );
		Assert.Contains( "Grid/1/Label label \"Aromatic herbs\" 0.5", s[1] );
		Assert.Contains( "Name label \"Olive tree\" 1 @640", s[1] );
		Assert.Contains( "Name label \"Holm oak\" 1 @640", s[2] );
		Assert.Contains( "UI/Sign/Sign/Title label \"Holm oak\"", s[3] );
		Assert.Contains( "UI/Card/Info/Family", s[3] );
		// Leaving and reopening the list puts the plant row back where it started, with Olive tree
		// centred again rather than Holm oak.
		Assert.Equal( plants( s[1] ), plants( s[4] ) );
		Assert.Contains( "Grid/3/Label label \"Water plants\" 1 @640", s[5] );
		Assert.Contains( "Name label \"White water lily\"", s[5] );
		// The swipe centres Water plants without opening any card.
		Assert.DoesNotContain( "UI/Card/", s[5] );
		// Tapping a category beside the centre only turns the row to it.
		Assert.Contains( "Grid/2/Label label \"Trees\" 1 @640", s[6] );
		Assert.DoesNotContain( "UI/Card/", s[6] );
		// The category left of the centre turns the row right, also when the next ones wrap round.
		Assert.Contains( "Grid/1/Label label \"Aromatic herbs\" 1 @640", s[7] );
		// Grid/2 is tapped twice: the first tap centres Trees, and the second, on the centred
		// category, opens its card.
		Assert.Contains( "UI/Sign/Sign/Title label \"Trees\"", s[8] );
		Assert.Contains( "Description label \"Trees of the Mediterranean", s[8] );
	}

	// The Player's drag ends while the carousel still turns, when taps are ignored: a swipe ended later
	// must not count as a tap on the category under the pointer either.
	[Fact]
	public void ASwipeOverTheCategoriesIsNotAlsoATap() {
		// Clears the scene, so only the camera, one 300 by 100 category box and the controller
		// below exist.
		Host.Reset();
		GameObject camera = new GameObject( "Camera" );
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		GameObject category = new GameObject( "0" );
		category.tag = "ListCategory";
		category.AddComponent<BoxCollider>().size = new Vector3( 300, 100, 1 );
		GameObject controller = new GameObject( "Controller" );
		int turns = 0, taps = 0;
		controller.AddComponent<ListCategoriesController>().OnCarruselDrag += ( direction, ammount ) => turns++;
		controller.GetComponent<ListCategoriesController>().OnListCategoryClicked += tapped => taps++;
		// The pointer sits over the category box throughout, so a release there could be read as a
		// tap on it.
		Engine.SetMousePosition( new Vector3( 640, 400, 0 ) );
		controller.SendMessage( "OnPress", true );
		controller.SendMessage( "OnDrag", new Vector2( -200, 0 ) );
		controller.SendMessage( "OnPress", false );
		// Press, drag and release turn the carousel once and fire no tap.
		Assert.Equal( 1, turns );
		Assert.Equal( 0, taps );
		// A press and release with no drag between them is a tap on the category under the
		// pointer.
		controller.SendMessage( "OnPress", true );
		controller.SendMessage( "OnPress", false );
		Assert.Equal( 1, taps );
	}

	[Fact]
	public void TheMapZoomsShowsAMarkersLabelForTenSecondsAndTheLabelOpensItsCard() {
		// Each ZOOM taps the scaler twice at an offset of (0, -200) and lets it settle.
		const string ZOOM = "tap UI/Map/Panel/Scaler 0 -200; tap UI/Map/Panel/Scaler 0 -200; wait 2; ";
		string[] s = Play( MAIN + "tap UI/Main/Map; wait 3; tap UI/Help/Back; wait 2; tap UI/Map/Panel/Scaler/Pois/0; wait 2; screen; " + ZOOM + "screen; "
			+ "tap UI/Map/Panel/Scaler/Pois/0; wait 5; screen; wait 7; screen; " + ZOOM + "screen; " + ZOOM + "tap UI/Map/Panel/Scaler/Pois/0; wait 2; tap UI/Map/Panel/Scaler/Pois/Label; wait 5; screen" );
		Assert.Equal( 13, Markers( s[1] ) );
		Assert.DoesNotContain( "Pois/Label", s[1] );
		// After one ZOOM only part of the 13 markers is shown.
		Assert.InRange( Markers( s[2] ), 1, 12 );
		// Tapping marker 0 shows its label; 5 seconds later it is still up, and 12 seconds after
		// the tap it is gone.
		Assert.Contains( "Pois/Label/Label label \"The whole garden\" 1", s[3] );
		Assert.DoesNotContain( "Pois/Label", s[4] );
		// A second ZOOM brings back all 13 markers.
		Assert.Equal( 13, Markers( s[5] ) );
		Assert.Contains( "Description label \"The garden gathers", s[6] );
	}

	[Fact]
	public void TheFirstCardListAndMapVisitsShowTheirHelpUntilATap() {
		// s[1] has the card's help and s[2] is after it is dismissed by a tap 300 right and 300
		// down of the Back button. s[3] and s[4] are the first map visit, s[5] the first list
		// visit, then s[6] the map and s[7] the list again. s[8] is a card opened from the list.
		string[] s = Play( "wait 12; tap UI/Language/English; wait 2; tap UI/Sound/Question/No; wait 5; screen; tap UI/Help/Back 300 -300; wait 2; screen; tap UI/Main/Close; wait 4; "
			+ "tap UI/Main/Map; wait 2; screen; tap UI/Help/Back; wait 2; screen; key Escape; wait 3; tap UI/Main/List; wait 3; screen; tap UI/Help/Back; wait 2; tap UI/Main/Map; wait 5; screen; "
			+ "key Escape; wait 3; tap UI/Main/List; wait 3; screen; tap UI/List/Categories/Root/Grid/2; wait 5; screen" );
		Assert.Contains( "UI/Help/CardHelp/Label", s[1] );
		// The tap that opened the map from the main screen does not dismiss its help.
		Assert.Equal( 1f, Alpha( s[3], "UI/Help/MapHelp/Label" ) );
		Assert.Contains( "UI/Help/ListHelp/Label", s[5] );
		// None of these screens shows help: each one was dismissed on its first visit.
		foreach( int i in new[] { 2, 4, 6, 7, 8 } ) Assert.DoesNotContain( "UI/Help/", s[i] );
		Assert.Contains( "UI/Map/", s[4] );
		Assert.Contains( "UI/Map/", s[6] );
		Assert.Contains( "UI/List/", s[7] );
		Assert.Contains( "UI/Card/", s[8] );
	}

	[Fact]
	public void ExitAsksThenThePollSendsEachAnswerAndQuits() {
		// No on the exit prompt returns to the main screen; Yes opens the poll, where UI/Main/Map
		// acts as Next and then Send.
		string[] s = Play( MAIN + "tap UI/Main/Close; wait 3; screen; tap UI/Exit/No; wait 3; screen; tap UI/Main/Close; wait 3; tap UI/Exit/Yes; wait 4; screen; "
			+ "tap UI/Poll/Age/Answers/3; wait 1; tap UI/Main/Map; wait 0.5; screen; wait 2; screen; "
			+ "tap UI/Poll/Questions/0/4; tap UI/Poll/Questions/1/2; tap UI/Poll/Questions/2/0; wait 1; screen; tap UI/Main/Map; wait 2; screen" );
		Assert.Contains( "UI/Exit/Yes/Label label \"Yes\" 1", s[1] );
		Assert.Contains( "UI/Main/Help", s[2] );
		Assert.DoesNotContain( "UI/Exit/", s[2] );
		Assert.Contains( "UI/Poll/Age/Label label \"How old are you?\" 1", s[3] );
		Assert.Equal( 5, Regex.Matches( s[3], @"Answers/\d/Icon" ).Count );
		Assert.Contains( "UI/Poll/SendText label \"Next\"", s[3] );
		// Mid fade-out after Next, only the chosen age stays brighter than the rest.
		float chosen = Alpha( s[4], "Answers/3/Icon" );
		Assert.InRange( chosen, 0.1f, 0.9f );
		for( int i = 0; i < 3; i++ ) Assert.True( Alpha( s[4], "Answers/" + i + "/Icon" ) < chosen );
		Assert.Contains( "UI/Poll/Questions/0/Label label \"Did you enjoy the visit?\" 1", s[5] );
		Assert.Contains( "UI/Poll/Questions/2/Label", s[5] );
		Assert.Contains( "UI/Poll/SendText label \"Send\"", s[5] );
		// Chosen answers stay opaque and the others in the same question fade to 0.5.
		Assert.Equal( 1f, Alpha( s[6], "Questions/0/4" ) );
		Assert.Equal( 1f, Alpha( s[6], "Questions/1/2" ) );
		Assert.Equal( 0.5f, Alpha( s[6], "Questions/1/3" ) );
		Assert.Equal( 0.5f, Alpha( s[6], "Questions/2/1" ) );
		// The script has seven screen commands but only six ran: Send quit the app, so the Player
		// stopped before the last one.
		Assert.Equal( 7, s.Length );
		// Each label is the answer's index plus one: age answer 3 gives "4", and questions 0, 1
		// and 2 with answers 4, 2 and 0 give "5", "3" and "1".
		Assert.Equal( new[] { "4", "5", "3", "1" }, Regex.Matches( s[6], @"category=Encuesta action=.+ label=(\d)" ).Select( m => m.Groups[1].Value ) );
		Assert.Contains( "Application.Quit", s[6] );
	}

	[Fact]
	public void EachCardShownLogsOneVisitEvent() {
		string output = string.Concat( Play( MAIN + "show planta01; wait 2; tap UI/Sign/Sign; wait 5" ) );
		// The intro card logs the category with id 0, and planta01's card logs the plant with id
		// 10, once each.
		Assert.Equal( new[] { "Categoria label=id: 0", "Planta label=id: 10" }, Regex.Matches( output, @"category=Visita action=(\w+ label=id: \d+)" ).Select( m => m.Groups[1].Value ) );
	}

	[Fact]
	public void LiteHasNoARAndClosesToTheListThenToTheExitPrompt() {
		// In lite mode, closing the intro card leads to the list (s[1]). A target gives no sign or
		// AR object (s[2]). Closing the map returns to the list (s[3]), and closing the list asks
		// to exit (s[4]).
		string[] s = Play( PRE + "tap UI/Main/Close; wait 4; tap UI/Help/Back; wait 2; screen; show planta01; wait 2; screen; lose planta01; "
			+ "tap UI/Main/Map; wait 3; tap UI/Help/Back; wait 2; tap UI/Main/Close; wait 4; screen; tap UI/Main/Close; wait 6; screen", "--lite" );
		Assert.Contains( "Grid/2/Label label \"Trees\" 1 @640", s[1] );
		Assert.DoesNotContain( "UI/Main/Help", s[1] );
		Assert.DoesNotContain( "UI/Sign/", s[2] );
		Assert.DoesNotContain( "AR/", s[2] );
		Assert.Contains( "Grid/2/Label label \"Trees\" 1 @640", s[3] );
		Assert.DoesNotContain( "UI/Map/", s[3] );
		Assert.Contains( "UI/Exit/Yes/Label label \"Yes\" 1", s[4] );
	}

	[Fact]
	public void EscapeClosesTheCardAsksToExitAndQuitsThePollWhileMenuChangesNothing() {
		string[] s = Play( PRE + "key Menu; wait 1; screen; key Escape; wait 4; screen; key Escape; wait 3; screen; tap UI/Exit/Yes; wait 4; key Escape; wait 2; screen" );
		Assert.Contains( "UI/Card/Body/Panel/Description", s[1] );
		Assert.Contains( "UI/Main/Help", s[2] );
		Assert.DoesNotContain( "UI/Card/", s[2] );
		Assert.Contains( "UI/Exit/Yes/Label label \"Yes\" 1", s[3] );
		// Four screen commands but three ran: Escape in the poll quits, and the Application.Quit
		// log lands in s[3].
		Assert.Equal( 4, s.Length );
		Assert.Contains( "Application.Quit", s[3] );
	}
}
