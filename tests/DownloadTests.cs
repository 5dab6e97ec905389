/*
 * Exercises the download layer against the served folder and a local HTTP listener: every download
 * kind delivering its typed result, queues running by priority and reporting progress, errors and
 * completion, refused formats, and HTTP get and post requests. Downloads are started either by a
 * DownloadQueue's Start or by their own Start, and results arrive only while Engine.Run drives the
 * engine, so handlers are attached first and the collected lists checked afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class DownloadTests {

	static string Url( string file ) { return Host.ServerUrl + "/" + file; }

	/// <summary>
	/// The bytes on disk that a download of the same file must reproduce.
	/// </summary>
	static byte[] Served( string file ) { return File.ReadAllBytes( Path.Combine( Host.Server, file ) ); }

	[Fact]
	public void AQueueDeliversEachKindOfDownloadWithItsProgressAndCompletesDespiteAMissingFile() {
		Host.Reset();
		DownloadQueue queue = new DownloadQueue();
		TextureDownload texture = new TextureDownload( Url( "images/planta01/3.png" ) );
		// rawXml passes false as its second argument, yet its parsed document must read the same
		// as xml's.
		XmlDownload xml = new XmlDownload( Url( "plants.xml" ) ), rawXml = new XmlDownload( Url( "plants.xml" ), false );
		FileDownload file = new FileDownload( Url( "config.xml" ) ), missing = new FileDownload( Url( "gone.xml" ) );
		// streamed and whole differ only in the third argument; both must yield a clip named after
		// the file that carries the served bytes.
		AudioDownload streamed = new AudioDownload( Url( "sounds/en/3.mp3" ), false, true, AudioType.MPEG ), whole = new AudioDownload( Url( "sounds/es/3.mp3" ), false, false, AudioType.MPEG );
		AudioDownload lost = new AudioDownload( Url( "sounds/en/gone.mp3" ), false, true, AudioType.MPEG );
		// Any served file stands in as bundle bytes; cached takes the Cached type with version 1.
		AssetBundleDownload bundle = new AssetBundleDownload( Url( "poll.xml" ) ), cached = new AssetBundleDownload( Url( "texts.xml" ), AssetBundleDownload.Type.Cached, 1 );
		// Ten downloads, of which missing and lost fail.
		foreach( Download download in new Download[] { texture, xml, rawXml, file, missing, streamed, whole, lost, bundle, cached } ) queue.AddDownload( download );
		List<object> results = new List<object>();
		List<float> progress = new List<float>();
		List<string> errors = new List<string>();
		int completed = 0;
		texture.OnTextureCompleted += ( sender, t ) => results.Add( t.width + "x" + t.height );
		xml.OnXmlCompleted += ( sender, doc ) => results.Add( doc.SelectSingleNode( "data/category/title/es" ).InnerText );
		rawXml.OnXmlCompleted += ( sender, doc ) => results.Add( doc.SelectSingleNode( "data/category/title/es" ).InnerText );
		file.OnFileCompleted += ( sender, bytes ) => results.Add( bytes.SequenceEqual( Served( "config.xml" ) ) );
		streamed.OnAudioCompleted += ( sender, clip ) => results.Add( clip.name + clip.bytes.SequenceEqual( Served( "sounds/en/3.mp3" ) ) );
		whole.OnAudioCompleted += ( sender, clip ) => results.Add( clip.name + clip.bytes.SequenceEqual( Served( "sounds/es/3.mp3" ) ) );
		bundle.OnAssetBundleCompleted += ( sender, b ) => results.Add( b.bytes.SequenceEqual( Served( "poll.xml" ) ) );
		cached.OnAssetBundleCompleted += ( sender, b ) => results.Add( b.bytes.SequenceEqual( Served( "texts.xml" ) ) );
		queue.OnQueueProgress += ( sender, download, p ) => progress.Add( p );
		queue.OnQueueError += ( sender, download, message ) => errors.Add( download.Url );
		queue.OnQueueCompleted += sender => completed++;
		queue.Start();
		Engine.Run( 2 );
		// Results come in the order the downloads were added, one for each of the eight that
		// succeed.
		Assert.Equal( new object[] { "80x60", "Todo el jardín", "Todo el jardín", true, "3.mp3True", "3.mp3True", true, true }, results );
		// A streamed clip that fails never gets ready to play: its error ends it all the same.
		Assert.Equal( new[] { missing.Url, lost.Url }, errors );
		// With ten downloads, progress steps by a tenth as each ends, failures included, giving
		// eleven distinct values from 0 to 1; Distinct folds repeated reports.
		Assert.Equal( Enumerable.Range( 0, 11 ).Select( i => i / 10f ), progress.Distinct() );
		// Two errors still leave exactly one completion.
		Assert.Equal( 1, completed );
	}

	[Fact]
	public void HighPriorityQueuesAndDownloadsRunFirstAndEachQueueCompletesOnce() {
		Host.Reset();
		List<string> order = new List<string>();
		// Only the third queue has High priority.
		DownloadQueue[] queues = { new DownloadQueue(), new DownloadQueue(), new DownloadQueue( DownloadQueue.PriorityType.High ) };
		int[] completed = new int[3];
		foreach( string name in new[] { "f1", "f2", "s1", "s2", "h1", "h2" } ) {
			// Among the downloads only h2 has High priority.
			FileDownload download = new FileDownload( Url( "config.xml" ), name == "h2" ? Download.PriorityType.High : Download.PriorityType.Normal );
			download.OnCompleted += sender => order.Add( name );
			// The first letter selects the queue: f gives 0, s gives 1, h gives 2.
			queues["fsh".IndexOf( name[0] )].AddDownload( download );
		}
		for( int i = 0; i < 3; i++ ) {
			// A for variable is shared by every closure, so each handler needs its own copy to
			// count its own queue rather than index 3.
			int index = i;
			queues[i].OnQueueCompleted += sender => completed[index]++;
			queues[i].Start();
		}
		FileDownload alone = new FileDownload( Url( "config.xml" ) );
		alone.OnCompleted += sender => order.Add( "m" );
		alone.Start();
		Engine.Run( 1 );
		// After a Reset the main queue still takes and starts downloads.
		DownloadManager.Instance.Reset();
		FileDownload after = new FileDownload( Url( "config.xml" ) );
		after.OnCompleted += sender => order.Add( "r" );
		after.Start();
		Engine.Run( 1 );
		// Each queue or download added starts the first pending one: f1, f2, h2 (High first), h1; then m (the main queue leads the Normal ones), s1, s2.
		Assert.Equal( new[] { "f1", "f2", "h2", "h1", "m", "s1", "s2", "r" }, order );
		Assert.Equal( new[] { 1, 1, 1 }, completed );
	}

	[Fact]
	public void AudioOtherThanMp3AndMoviesAreRefusedWithAnError() {
		Host.Reset();
		// The .xml extension makes this audio download refuse to start.
		AudioDownload notMp3 = new AudioDownload( Url( "plants.xml" ) );
		MovieDownload movie = new MovieDownload( Url( "plants.xml" ) );
		// Refusals are only printed, so the console is captured to check them.
		string console = Host.Console( () => {
			notMp3.Start();
			movie.Start();
			Engine.Run( 0.5f );
		} );
		Assert.Contains( "'.xml' is not supported", console );
		Assert.Contains( "videos is not supported", console );
		// Neither refused download may count as started or done.
		Assert.False( notMp3.Started || notMp3.IsDone || movie.Started || movie.IsDone );
	}

	[Theory]
	[InlineData( null )]
	[InlineData( "session=42" )]
	public async Task HTTPGetSendsItsFieldsInTheQueryAndHTTPPostItsFieldsAndDataInTheBodyWithTheSessionCookie( string cookie ) {
		Host.Reset();
		// Port 0 makes the system pick a free port; the probe is stopped so HttpListener can take
		// that port.
		TcpListener probe = new TcpListener( IPAddress.Loopback, 0 );
		probe.Start();
		string url = "http://127.0.0.1:" + ( (IPEndPoint)probe.LocalEndpoint ).Port + "/";
		probe.Stop();
		List<string> arrived = new List<string>();
		using( HttpListener listener = new HttpListener() ) {
			listener.Prefixes.Add( url );
			listener.Start();
			Task server = Task.Run( () => {
				// The server answers exactly three requests, replying reply0, reply1, reply2 in
				// arrival order.
				for( int i = 0; i < 3; i++ ) {
					HttpListenerContext context = listener.GetContext();
					string body = new StreamReader( context.Request.InputStream, Encoding.Latin1 ).ReadToEnd();
					arrived.Add( context.Request.Url.AbsolutePath + " " + context.Request.QueryString["plant"] + "," + context.Request.QueryString["part"] + " " + context.Request.Headers["Cookie"] + " " + body );
					context.Response.OutputStream.Write( Encoding.UTF8.GetBytes( "reply" + i ) );
					context.Response.Close();
				}
			} );
			HTTPGet get = cookie == null ? new HTTPGet( url + "get" ) : new HTTPGet( url + "get", cookie );
			HTTPPost post = cookie == null ? new HTTPPost( url + "post" ) : new HTTPPost( url + "post", cookie );
			string replies = "";
			// The value holds spaces, & and =, which must arrive intact in the decoded query.
			get.AddField( "plant", "rosa canina & co=1" );
			get.AddField( "part", "hip" );
			get.OnHTTPGetCompleted += ( sender, response ) => replies += response;
			post.AddField( "plant", "agave" );
			post.AddBinaryData( "photo", new byte[] { 1, 2, 250 }, "photo.jpg", "image/jpeg" );
			post.OnHTTPPostCompleted += ( sender, response ) => replies += response;
			get.Start();
			post.Start();
			Engine.Run( 0.5f );
			// A new start sends the same request again.
			get.Start();
			Engine.Run( 0.5f );
			// Bounds the wait for the server loop to ten seconds.
			await server.WaitAsync( TimeSpan.FromSeconds( 10 ) );
			Assert.Equal( "reply0reply1reply2", replies );
		}
		Assert.StartsWith( "/get rosa canina & co=1,hip " + cookie + " ", arrived[0] );
		// The repeated get must be byte for byte the first one.
		Assert.Equal( arrived[0], arrived[2] );
		// Post fields go in the body, not the query, so both query values are empty.
		Assert.StartsWith( "/post , " + cookie + " ", arrived[1] );
		Assert.Contains( "agave", arrived[1] );
		Assert.Contains( "name=\"photo\"; filename=\"photo.jpg\"", arrived[1] );
		// The photo bytes must appear raw, framed by CRLFs, in the multipart body.
		Assert.Contains( "\r\n\u0001\u0002\u00fa\r\n", arrived[1] );
	}
}
