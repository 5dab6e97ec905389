using System.IO;
using UnityEngine;
using Xunit;

public class DataTests {

	[Fact]
	public void DataDownloaderWritesEveryListedFileUnderTheFolder() {
		string data = Host.Reset();
		bool completed = false;
		DataDownloader.Instance.OnCompleted += ( downloads, response ) => completed = downloads.Length == response.Files.Count;
		DataDownloader.Instance.Init( Host.ServerUrl );
		DataDownloader.Instance.Load( Config.GetDefaultDataPath() );
		Engine.Run( 5 );
		Assert.True( completed );
		Assert.Equal( File.ReadAllText( Path.Combine( Host.Server, "plants.xml" ) ), File.ReadAllText( Path.Combine( data, "data", "plants.xml" ) ) );
		Assert.True( File.Exists( Path.Combine( data, "data", "images", "planta01", "3.png" ) ) );
	}
}
