/*
 * Drives the data pipeline end to end against the served folder under Host.Server: the downloader
 * that fills the persistent data folder, Config then DataManager, SoundManager per language, and
 * LocaleManager texts. Each test first calls Host.Reset, which drops the engine's objects,
 * restores the scripts' static fields (so event handlers added here don't pile up across tests)
 * and points Application.persistentDataPath at a fresh temporary folder. The scripts' work happens
 * only while Engine.Run advances the engine, so each test subscribes, starts, runs, then asserts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests {

	[Fact]
	public void DataDownloaderWritesEveryListedFileUnderTheFolder() {
		string data = Host.Reset();
		bool completed = false;
		// completed turns true only if the downloads handed to OnCompleted match the response's
		// file count one for one, so a partial download fails the assertion.
		DataDownloader.Instance.OnCompleted += ( downloads, response ) => completed = downloads.Length == response.Files.Count;
		DataDownloader.Instance.Init( Host.ServerUrl );
		// The assertions below find the written files under the "data" subfolder of the folder
		// Reset returned.
		DataDownloader.Instance.Load( Config.GetDefaultDataPath() );
		Engine.Run( 5 );
		Assert.True( completed );
		Assert.Equal( File.ReadAllText( Path.Combine( Host.Server, "plants.xml" ) ), File.ReadAllText( Path.Combine( data, "data", "plants.xml" ) ) );
		// A file two folders deep must exist too, so nested paths are written along with their
		// folders.
		Assert.True( File.Exists( Path.Combine( data, "data", "images", "planta01", "3.png" ) ) );
	}

	/// <summary>
	/// Three cases: no files.xml at all, a list naming a file the server lacks, and a list whose
	/// root is not files; each error message must contain the second argument.
	/// </summary>
	[Theory]
	[InlineData( null, "files.xml" )]
	[InlineData( "<files><file>config.xml</file><file>gone.xml</file></files>", "gone.xml" )]
	[InlineData( "<list><file>config.xml</file></list>", "Wrong file list" )]
	public void DataDownloaderReportsAMissingOrWrongListOrAMissingFileAndDoesNotComplete( string list, string reported ) {
		Host.Reset();
		// The server here is a fresh folder holding only config.xml, plus files.xml when the case
		// gives one.
		string server = Host.TempFolder();
		File.Copy( Path.Combine( Host.Server, "config.xml" ), Path.Combine( server, "config.xml" ) );
		if( list != null ) File.WriteAllText( Path.Combine( server, "files.xml" ), list );
		string error = null;
		bool completed = false;
		DataDownloader.Instance.OnError += message => error = message;
		DataDownloader.Instance.OnCompleted += ( downloads, response ) => completed = true;
		DataDownloader.Instance.Init( "file://" + server );
		DataDownloader.Instance.Load( Config.GetDefaultDataPath() );
		Engine.Run( 2 );
		Assert.Contains( reported, error );
		// An error must end the load without OnCompleted ever firing.
		Assert.False( completed );
	}

	// The data folder filled with the served files, then Config and DataManager loaded as AppLoader chains them.
	static int LoadData() {
		string data = Config.GetDefaultDataPath();
		// Copies every served file under its relative path, so the data folder looks as after a
		// full download without running the downloader.
		foreach( string file in Directory.GetFiles( Host.Server, "*", SearchOption.AllDirectories ) ) {
			string to = Path.Combine( data, Path.GetRelativePath( Host.Server, file ) );
			Directory.CreateDirectory( Path.GetDirectoryName( to ) );
			File.Copy( file, to );
		}
		int loaded = 0;
		// DataManager.Load is chained to Config.OnCompleted, so it runs only after config.xml is
		// parsed; both handlers must be attached before Config.Load.
		Config.OnCompleted += () => DataManager.Instance.Load();
		DataManager.Instance.OnLoaded += () => loaded++;
		Config.Load();
		Engine.Run( 2 );
		// The number of OnLoaded calls, which the catalogue test expects to be exactly 1.
		return loaded;
	}

	[Fact]
	public void ConfigThenDataManagerLoadTheCatalogueAndThePollFromTheDataFolder() {
		string data = Host.Reset();
		Assert.Equal( 1, LoadData() );
		Assert.Equal( "file://" + data + "/data", Config.DataPath );
		Assert.Equal( "plants.xml", Config.Path( "plants" ) );
		Assert.Equal( "sounds/", Config.Path( "sounds" ) );
		Assert.Equal( "placeholder-key", Config.Var( "twitterKey" ) );
		// "plants" exists only as a path entry, so Var returns null for it: paths and vars are
		// looked up apart.
		Assert.Null( Config.Var( "plants" ) );
		DataManager manager = DataManager.Instance;
		Assert.Equal( new[] { "0", "1", "2", "3", "4" }, manager.Categories.Select( c => c.Id ) );
		// Category "0" has no plants, yet Plants must equal every category's plants flattened in
		// category order.
		Assert.Empty( manager.Categories[0].Plants );
		Assert.Equal( manager.Categories.SelectMany( c => c.Plants ), manager.Plants );
		Assert.Equal( new[] { "10", "11", "12", "13", "14", "15", "16", "17" }, manager.Plants.Select( p => p.Id ) );
		Assert.Equal( new[] { 1, 2, 2, 3, 1 }, manager.Categories.Select( c => c.Textures.Count ) );
		Assert.Equal( 3, manager.Plants[0].Textures.Count );
		// Min picks the lexically smallest of the plant's three texture paths, 1.png.
		Assert.Equal( Config.DataPath + "/images/planta01/1.png", manager.Plants[0].Textures.Select( t => t.Path ).Min() );
		Poll poll = manager.ApplicationPoll;
		Assert.Equal( "age", poll.AgeQuestion.Id );
		Assert.Equal( 5, poll.AgeQuestion.AnswerTexts.Count );
		Assert.Equal( new[] { "q1", "q2", "q3" }, poll.Questions.Select( q => q.Id ) );
		Assert.Empty( poll.Questions[0].AnswerTexts );
	}

	/// <summary>
	/// The null case leaves config.xml absent; the other has a settings root, which must be
	/// rejected.
	/// </summary>
	[Theory]
	[InlineData( null )]
	[InlineData( "<settings><path key=\"plants\">plants.xml</path></settings>" )]
	public void ConfigReportsAMissingOrWrongConfigXmlAndDoesNotComplete( string config ) {
		string data = Host.Reset();
		if( config != null ) {
			// The data subfolder must exist before config.xml can be written into it.
			Directory.CreateDirectory( Path.Combine( data, "data" ) );
			File.WriteAllText( Path.Combine( data, "data", "config.xml" ), config );
		}
		string error = null;
		bool completed = false;
		Config.OnError += message => error = message;
		Config.OnCompleted += () => completed = true;
		Config.Load();
		Engine.Run( 1 );
		Assert.NotNull( error );
		Assert.False( completed );
	}

	// As AppLoader inits the SoundManager on a language change: the new language's sounds download from the first.
	[Fact]
	public void SoundsDownloadAgainFromTheFirstForAnotherLanguage() {
		string data = Host.Reset();
		LocaleManager.CurrentLanguage = "en";
		LoadData();
		// Removes the sounds the copy put in place, so every sound file has to be downloaded.
		Directory.Delete( Path.Combine( data, "data", "sounds" ), true );
		SoundManager sounds = new GameObject( "app" ).AddComponent<SoundManager>();
		sounds.soundsUrl = Host.ServerUrl + "/";
		int downloaded = 0;
		sounds.OnSoundsDownloaded += () => downloaded++;
		// Each language gets Init then DownloadSounds, and its downloaded file names must equal
		// the served ones.
		foreach( string language in new[] { "en", "es" } ) {
			LocaleManager.CurrentLanguage = language;
			sounds.Init();
			sounds.DownloadSounds();
			Engine.Run( 2 );
			Assert.Equal( Directory.GetFiles( Path.Combine( Host.Server, "sounds", language ) ).Select( Path.GetFileName ).OrderBy( f => f ),
				Directory.GetFiles( Path.Combine( data, "data", "sounds", language ) ).Select( Path.GetFileName ).OrderBy( f => f ) );
		}
		// One OnSoundsDownloaded per language, two in all.
		Assert.Equal( 2, downloaded );
	}

	[Fact]
	public void TextsAndXmlStringsFollowTheCurrentLanguage() {
		Host.Reset();
		LocaleManager.CurrentLanguage = "es";
		LoadData();
		int loaded = 0, changed = 0;
		LocaleManager.OnTextLoaded += () => loaded++;
		LocaleManager.OnLanguageChanged += () => changed++;
		LocaleManager.Load( Config.GetDefaultDataPath() + "/" + Config.Path( "texts" ) );
		// Asserted without running the engine, so Load raises OnTextLoaded before it returns.
		Assert.Equal( 1, loaded );
		Assert.Equal( "Jardín botánico", LocaleManager.GetText( "fb_msgTitle" ) );
		// An unknown key yields an empty string.
		Assert.Equal( "", LocaleManager.GetText( "nothing" ) );
		Plant plant = DataManager.Instance.Plants[0];
		PollQuestion age = DataManager.Instance.ApplicationPoll.AgeQuestion;
		// The string cast follows the current language, while the indexer picks one language and
		// gives an empty string for one absent.
		Assert.Equal( "Asiento de suegra", (string)plant.Title );
		Assert.Equal( "Golden barrel cactus", plant.Title["en"] );
		Assert.Equal( "", plant.Title["fr"] );
		Assert.Equal( "Echinocactus grusonii", plant.LatinTitle );
		Assert.Equal( "Más de 65", age.AnswerTexts[4]["es"] );
		// Changing CurrentLanguage raises OnLanguageChanged once and switches GetText and every
		// cast below to English.
		LocaleManager.CurrentLanguage = "en";
		Assert.Equal( 1, changed );
		Assert.Equal( "Botanical garden", LocaleManager.GetText( "fb_msgTitle" ) );
		Assert.Equal( "Golden barrel cactus", (string)plant.Title );
		Assert.Equal( "Cactaceae", (string)plant.Family );
		Assert.Equal( "How old are you?", (string)age.Text );
		LocaleManager.CurrentLanguage = "es";
	}
}
