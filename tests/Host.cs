using System;
using System.Collections.Generic;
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

	static Dictionary<FieldInfo, object> initial;

	/// <summary>
	/// As a new start of the app: no objects, the static fields of the scripts and the plug-ins back
	/// to their first values (a collection with its first contents), and an empty persistent data folder,
	/// which it returns.
	/// </summary>
	public static string Reset() {
		Engine.Reset();
		if( initial == null ) {
			initial = new Dictionary<FieldInfo, object>();
			foreach( Assembly assembly in new Assembly[] { typeof( AppLogic ).Assembly, typeof( UIWidget ).Assembly } )
				foreach( Type type in assembly.GetTypes() )
					if( type.Namespace != "UnityEngine" && !type.ContainsGenericParameters )
						foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly ) )
							if( !field.IsLiteral && !field.IsInitOnly ) initial[field] = Copy( field.GetValue( null ) );
		}
		foreach( KeyValuePair<FieldInfo, object> entry in initial ) entry.Key.SetValue( null, Copy( entry.Value ) );
		return Application.persistentDataPath = TempFolder();
	}

	static object Copy( object value ) {
		return value is System.Collections.ICollection ? Activator.CreateInstance( value.GetType(), value ) : value;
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
