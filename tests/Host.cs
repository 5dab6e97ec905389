using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// What the tests share: a fresh start of the engine and the scripts' static state, a data folder
/// of their own, the served files, the console and the Player run as its users run it.
/// </summary>
static class Host {

	public static readonly string Root = FindRoot();
	public static readonly string Server = Path.Combine( Root, "stubs", "server" );
	public static readonly string ServerUrl = "file://" + Server;

	static string FindRoot() {
		DirectoryInfo dir = new DirectoryInfo( AppContext.BaseDirectory );
		while( !File.Exists( Path.Combine( dir.FullName, "Garden.slnx" ) ) ) dir = dir.Parent;
		return dir.FullName;
	}

	/// <summary>
	/// As a new start of the app: no objects, no handlers or singletons left in static fields, and an
	/// empty persistent data folder, which it returns.
	/// </summary>
	public static string Reset() {
		Engine.Reset();
		foreach( Type type in typeof( AppLogic ).Assembly.GetTypes() ) {
			foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) ) {
				if( field.IsLiteral || field.IsInitOnly ) continue;
				if( typeof( Delegate ).IsAssignableFrom( field.FieldType ) || field.Name == "instance" ) field.SetValue( null, null );
			}
		}
		return Application.persistentDataPath = TempFolder();
	}

	public static string TempFolder() {
		string folder = Path.Combine( Path.GetTempPath(), "garden-tests", Guid.NewGuid().ToString( "N" ) );
		Directory.CreateDirectory( folder );
		return folder;
	}

	/// <summary>
	/// Runs the action with the console (where Debug writes) captured, and returns what it printed.
	/// </summary>
	public static string Console( Action action ) {
		TextWriter console = System.Console.Out;
		StringWriter writer = new StringWriter();
		System.Console.SetOut( writer );
		try {
			action();
		} finally {
			System.Console.SetOut( console );
		}
		return writer.ToString();
	}

	/// <summary>
	/// Starts the Player against the served files with these commands on its input, and returns
	/// what it printed once it ends.
	/// </summary>
	public static string Player( string commands, params string[] args ) {
		ProcessStartInfo start = new ProcessStartInfo( "dotnet" );
		start.ArgumentList.Add( Path.Combine( AppContext.BaseDirectory, "Player.dll" ) );
		start.ArgumentList.Add( "--server" );
		start.ArgumentList.Add( ServerUrl );
		start.ArgumentList.Add( "--data" );
		start.ArgumentList.Add( TempFolder() );
		foreach( string arg in args ) start.ArgumentList.Add( arg );
		start.RedirectStandardInput = true;
		start.RedirectStandardOutput = true;
		start.RedirectStandardError = true;
		using( Process player = Process.Start( start ) ) {
			player.StandardInput.Write( commands );
			player.StandardInput.Close();
			System.Threading.Tasks.Task<string> errors = player.StandardError.ReadToEndAsync();
			string output = player.StandardOutput.ReadToEnd();
			player.WaitForExit();
			return output + errors.Result;
		}
	}
}
