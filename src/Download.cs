using System.Collections;
using UnityEngine;

/// <summary>
/// Base of every download: builds the WWW, reports progress each frame on the DownloadManager's
/// object, and ends in OnCompleted or OnError.
/// </summary>
public class Download
{
	
	/// <summary>
	/// Declaration order matters: sorting uses the enum value, so High (0) runs before Normal (1).
	/// </summary>
	public enum PriorityType
	{
		High,
		Normal
	}
	
	public delegate void InitHandler(Download sender);
	public event InitHandler OnInit;
	
	public delegate void ProgressHandler(Download sender, float progress);
	public event ProgressHandler OnProgress;
	
	public delegate void ErrorHandler(Download sender, string errorMessage);
	public event ErrorHandler OnError;
	
	public delegate void DownloadCompleteHandler(Download sender);
	public event DownloadCompleteHandler OnCompleted;
	
	protected WWW www;
	protected string url;
	protected bool isDone;
	
	private int id;
	public int Id { get { return id; } set { id = value; } }
	
	private PriorityType priority;
	public PriorityType Priority { get { return priority; } }
	
	public string Url { get { return url; } }
	
	private bool started;
	public bool Started { get { return started; } }
	
	public bool IsDone { get { return isDone; } }
	
	private float progress;
	public float Progress { get { return progress; } }
	
	public byte[] Bytes { get { return www != null ? www.bytes : null; } }
	
	public Download(string path, PriorityType priority)
	{
		this.url = path;
		this.priority = priority;
	}
	
	/// <summary>
	/// Without skipQueue the download waits in the DownloadManager's main queue, which calls
	/// Start(true) when its turn comes.
	/// </summary>
	public virtual void Start(bool skipQueue = false)
	{
		if (!skipQueue)
		{
			DownloadManager.Instance.AddDownload(this);
			return;
		}
		
		started = true;
		BuildWWW();
		
		if (OnInit != null)
			OnInit(this);
		
		StartDownload();
	}
	
	protected virtual void BuildWWW()
	{
		www = new WWW(url);
	}
	
	protected virtual void StartDownload()
	{
		// The coroutine runs on the manager's GameObject because this class is not a
		// MonoBehaviour.
		DownloadManager.Instance.StartCoroutine(WaitDownload());
	}
	
	protected IEnumerator WaitDownload()
	{
		while (!www.isDone)
		{
			DownloadProgress();
			yield return null;
		}
		
		DownloadProgress();
		
		if (!string.IsNullOrEmpty(www.error))
			DownloadError();
		else
			DownloadCompleted();
	}
	
	protected void DownloadProgress()
	{
		if (www != null)
			progress = www.progress;
		
		if (OnProgress != null)
			OnProgress(this, progress);
	}
	
	protected virtual void DownloadCompleted()
	{
		isDone = true;
		progress = 1;
		
		if (OnCompleted != null)
			OnCompleted(this);
	}
	
	/// <summary>
	/// A failed download is done too, so a queue holding it can still complete.
	/// </summary>
	protected void DownloadError()
	{
		isDone = true;
		
		if (OnError != null)
			OnError(this, www.error);
	}
	
	public virtual void Dispose()
	{
		if (www == null) return;
		www.Dispose();
		www = null;
	}
	
	public virtual void Destroy()
	{
		Dispose();
		
		OnInit = null;
		OnProgress = null;
		OnError = null;
		OnCompleted = null;
	}
}
