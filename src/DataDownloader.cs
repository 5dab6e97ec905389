using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// Lazily created singleton that copies the data server's files into a local folder: it reads the
/// server's files.xml, downloads every listed file in one queue and writes each under the folder.
/// </summary>
public class DataDownloader {
	
	// instance
	static DataDownloader instance;
	
	// returns the instance
	public static DataDownloader Instance {
		get {
			if (instance == null) {
				instance = new DataDownloader();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// The server's list of data files: &lt;files&gt;&lt;file&gt;config.xml&lt;/file&gt;...&lt;/files&gt;.
	/// </summary>
	[XmlRoot("files")]
	public class Response {
		
		[XmlElement("file")]
		public List<string> Files = new List<string>();
	}
	
	// EVENTS
	public delegate void CompleteHandler(Download[] downloads, Response response);
	public event CompleteHandler OnCompleted;
	
	public delegate void ErrorHandler(string message);
	public event ErrorHandler OnError;
	
	public delegate void ProgressHandler(Download download, float progress);
	public event ProgressHandler OnProgress;
	
	string url;
	string path;
	Response response;
	bool failed;
	
	// keep the data server's base URL
	public void Init(string url) {
		this.url = url;
	}
	
	// download the list of files, then the files into path
	public void Load(string path) {
		this.path = path;
		failed = false;
		
		XmlDownload xmlDownload = new XmlDownload(url + "/files.xml", true);
		xmlDownload.OnXmlCompleted += this.OnListCompleted;
		xmlDownload.OnError += this.OnListError;
		xmlDownload.Start(false);
	}
	
	void OnListError(Download sender, string errorMessage) {
		Error("Error downloading '" + sender.Url + "': " + errorMessage);
	}
	
	void OnListCompleted(XmlDownload sender, XmlDocument doc) {
		XmlSerializer serializer = new XmlSerializer(typeof(Response));
		XmlReader xmlReader = XmlReader.Create(new StringReader(doc.OuterXml));
		try {
			response = (Response)serializer.Deserialize(xmlReader);
		} catch (System.InvalidOperationException e) {
			Error("Wrong file list '" + sender.Url + "': " + e.Message);
			return;
		} finally {
			xmlReader.Close();
		}
		
		// the manager refuses an empty queue, so an empty list completes at once
		if (response.Files.Count == 0) {
			Completed(new Download[0]);
			return;
		}
		
		DownloadQueue queue = new DownloadQueue();
		foreach (string file in response.Files) {
			FileDownload download = new FileDownload(url + "/" + file);
			download.OnFileCompleted += this.OnFileCompleted;
			queue.AddDownload(download);
		}
		queue.OnQueueProgress += this.OnQueueProgress;
		queue.OnQueueError += this.OnQueueError;
		queue.OnQueueCompleted += this.OnQueueCompleted;
		queue.Start();
	}
	
	// write the file under path, with the same relative path it has on the server
	void OnFileCompleted(FileDownload sender, byte[] bytes) {
		string filePath = path + "/" + sender.Url.Substring(url.Length + 1);
		string folder = Path.GetDirectoryName(filePath);
		if (!string.IsNullOrEmpty(folder)) {
			Directory.CreateDirectory(folder);
		}
		File.WriteAllBytes(filePath, bytes);
	}
	
	void OnQueueProgress(DownloadQueue sender, Download download, float progress) {
		if (OnProgress != null) {
			OnProgress(download, progress);
		}
	}
	
	void OnQueueError(DownloadQueue sender, Download download, string errorMessage) {
		Error("Error downloading '" + download.Url + "': " + errorMessage);
	}
	
	// a failed file leaves the load incomplete
	void OnQueueCompleted(DownloadQueue sender) {
		sender.OnQueueProgress -= this.OnQueueProgress;
		sender.OnQueueError -= this.OnQueueError;
		sender.OnQueueCompleted -= this.OnQueueCompleted;
		
		if (!failed) {
			Completed(sender.Downloads.ToArray());
		}
	}
	
	void Completed(Download[] downloads) {
		if (OnCompleted != null) {
			OnCompleted(downloads, response);
		}
	}
	
	void Error(string message) {
		failed = true;
		if (OnError != null) {
			OnError(message);
		}
	}
}
