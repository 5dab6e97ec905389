/*
 * Groups downloads so that progress, errors and overall completion can be tracked together. Items
 * get sequential ids as they are added. Advance starts the pending item with the best priority and
 * lowest id, hooks its events, and forwards init, progress, error and completion as queue events.
 * An error is handled as a finished item, and whole-queue completion is raised only when
 * DoQueueCompleted is called from outside.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


/// <summary>
/// Queue used to load certain downloads so you can check when all the items have been downloaded
/// </summary>
public class DownloadQueue : IDisposable
{
	
	public enum PriorityType
	{
		High,
		Normal
	}
	
	public event QueueItemInitHandler OnItemInit;
	public delegate void QueueItemInitHandler(DownloadQueue sender, Download download);
	
	public event QueueItemDownloadHandler OnItemDownloaded;
	public delegate void QueueItemDownloadHandler(DownloadQueue sender, Download download);
	
	public event QueueProgressHandler OnQueueProgress;
	public delegate void QueueProgressHandler(DownloadQueue sender, Download download, float progress);
	
	public event QueueErrorHandler OnQueueError;
	public delegate void QueueErrorHandler(DownloadQueue sender, Download download, string errorMessage);
	
	public event QueueCompleteHandler OnQueueCompleted;
	public delegate void QueueCompleteHandler(DownloadQueue sender);
			
	private int currentDownloadIndex = 0;
	
	private int id;
	public int Id { get { return id; } set { id = value; } }
	
	private List<Download> queue = new List<Download>();
	public List<Download> Downloads { get { return queue; } }
	public List<Download> ActiveDownloads { get { return queue.Where(d => d.Started).ToList(); } }
	/// <summary>
	/// Pending excludes started items, so Advance never picks an item that is already running.
	/// </summary>
	public List<Download> PendingDownloads { get { return queue.Where(d => !d.Started && !d.IsDone).ToList(); } }
	public List<Download> FinishedDownloads { get { return queue.Where(d => d.IsDone).ToList(); } }
	
	/// <summary>
	/// Counts every item not done, including running ones; the manager uses this count to decide
	/// whether a queue still needs advancing.
	/// </summary>
	public int PendingDownloadCount { get { return queue.Count(d => !d.IsDone); } }
	
	private PriorityType priority;
	public PriorityType Priority { get { return priority; } }
	
	
	private float progress = 0;
	public float Progress { get { return progress; } }
	
		
	public int DownloadedCount { get { return queue.Count(d => d.IsDone); } }
	
	public int DownloadCount { get { return queue.Count; } }


	private bool started = false;
	public bool Started { get { return started; } }
	/// <summary>
	/// An empty queue counts as done, since 0 downloaded equals 0 total.
	/// </summary>
	public bool IsDone { get { return DownloadedCount == DownloadCount; } }
	
	public DownloadQueue(PriorityType priority = PriorityType.Normal)
	{
		this.priority = priority;
		this.progress = 0;
	}
	
	public void AddDownload(Download download)
	{
		// Ids follow insertion order and break priority ties in Advance: two Normal items added as
		// 0 and 1 start in that order.
		download.Id = currentDownloadIndex;
		queue.Add(download);
		currentDownloadIndex++;
	}
	
	public void Start()
	{
		DownloadManager.Instance.AddQueue(this);
	}
	
	public void Advance()
	{
		started = true;
        Download download = PendingDownloads.OrderBy(d => d.Priority).ThenBy(d => d.Id).FirstOrDefault();
        if (download != null)
            StartDownload(download);
	}
	
    private void StartDownload(Download download)
    {
        // Handlers are attached per item here and removed in download_OnBaseCompleted, so each
        // item reports to this queue only while it runs.
        download.OnInit += download_OnInit;
        download.OnProgress += download_OnProgress;
        download.OnError += download_OnError;
        download.OnCompleted += download_OnBaseCompleted;

        download.Start(true);
    }

    void download_OnInit(Download sender)
    {
        if (OnItemInit != null)
            OnItemInit(this, sender);
    }

    void download_OnProgress(Download sender, float progress)
    {
        // Progress is averaged over all items: with four items at 1, 0.5, 0 and 0, progress is 1.5
        // / 4 = 0.375.
        this.progress = queue.Sum(d => d.Progress) / DownloadCount;

        if (OnQueueProgress != null)
            OnQueueProgress(this, sender, this.progress);
    }
    private float SumProgress()
    {
    	float p = 0;
    	foreach(Download d in this.queue)
    		p += d.Progress;
    	return p;
    }
	
	void download_OnBaseCompleted(Download sender)
	{
		sender.OnInit -= download_OnInit;
		sender.OnProgress -= download_OnProgress;
		sender.OnError -= download_OnError;
		sender.OnCompleted -= download_OnBaseCompleted;
		
		
		
		if(OnItemDownloaded != null)
			OnItemDownloaded(this, sender);		
	}
	
	public void DoQueueCompleted()
	{
		if(OnQueueCompleted != null)
			OnQueueCompleted(this);
	}
	

	void download_OnError(Download sender, string errorMessage)
	{
		if(OnQueueError != null)
			OnQueueError(this, sender, errorMessage);
		else
			Debug.LogError("Error Downloading in queue: '"+errorMessage+"'. URL: '"+sender.Url+"'");
		
		// The failed item is unhooked and reported as downloaded, so the manager counts it as
		// finished and moves on.
		download_OnBaseCompleted(sender);
	}
	
	public virtual void Dispose()
	{
		if (queue == null) return;
		foreach (Download download in queue)
		{
			download.Destroy();
		}
		queue.Clear();
		queue = null;
	}
	
	public virtual void Destroy()
	{
		Dispose();
		// Forces a full garbage collection after releasing every item.
		System.GC.Collect();
	}	
}
