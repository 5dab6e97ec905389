/*
 * Starts downloads from a set of queues held by a persistent singleton GameObject that is created
 * lazily. Single downloads go into a built-in main queue, while whole queues can be added with
 * their own ids. When an item finishes, a coroutine waits a frame, retires the sender queue if it
 * is done, and decrements the active count. A frame later it advances the highest-priority queue
 * that still has items not done.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DownloadManager : MonoBehaviour
{

	private static DownloadManager instance = null;
	
	public static DownloadManager Instance
	{
		
		get
		{
			if(instance == null)
			{
				instance = (new GameObject("DownloadManager")).AddComponent<DownloadManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
		
	}
	
	private void Awake()
	{
		// Awake runs inside AddComponent, so both the lazy getter and a component placed in a
		// scene assign instance and build the main queue here.
		instance = this;
		
		Init();
	}
	
	private int downloadCount;
	public int CurrentDownloads { get { return downloadCount; } }
	
	public int QueuedDownloads { get { return queues.Sum(q => q.PendingDownloadCount); } }
	
	
	
	
	private List<DownloadQueue> queues = new List<DownloadQueue>();
	private DownloadQueue mainQueue;
	
	private int currentQueueIndex;
	
	private void Init()
	{
		Reset();
		
		mainQueue = new DownloadQueue(DownloadQueue.PriorityType.Normal);
		mainQueue.OnItemInit += queue_OnItemInit;
		mainQueue.OnItemDownloaded += queue_OnItemDownloaded;
		mainQueue.OnQueueCompleted += queue_OnQueueCompleted;
		queues.Add(mainQueue);
		
	}
	

	public void Reset()
	{
		currentQueueIndex = 0;
		downloadCount = 0;
		queues.Clear();
		// The main queue stays in the list, so AddDownload still reaches CheckNextDownload.
		if(mainQueue != null)
			queues.Add(mainQueue);
	}
	
	public void AddDownload(Download download)
	{
		mainQueue.AddDownload(download);
		
		CheckNextDownload();
	}
	
	public void AddQueue(DownloadQueue queue)
	{
		// Queues are retired only when an item finishes, so an empty queue would never leave the
		// list; it is rejected instead.
		if(queue.PendingDownloadCount == 0)
		{
			Debug.LogError("Queue added with no downloads");
			return;
		}
		queue.Id = currentQueueIndex;
		
		queue.OnItemInit += queue_OnItemInit;
		queue.OnItemDownloaded += queue_OnItemDownloaded;
		
		queues.Add(queue);
		
		currentQueueIndex++;
		
		CheckNextDownload();
	}
	
	void queue_OnItemInit (DownloadQueue sender, Download download)
	{
		downloadCount++;
	}
	
	void queue_OnItemDownloaded (DownloadQueue sender, Download download)
	{
		StartCoroutine(checkQueuesForDownloads(sender, download));
	}
	
	System.Collections.IEnumerator checkQueuesForDownloads(DownloadQueue sender, Download download)
	{
		yield return null;  // we need to wait one frame to decrement the active download count
		
		// The Contains check stops an added queue from being retired and announced twice when a
		// second item finishes after it was already removed.
		if(sender.IsDone && queues.Contains(sender))
		{
			queue_OnQueueCompleted(sender);
			sender.DoQueueCompleted();
		}
		
		downloadCount--;
		
		yield return null;
		
		CheckNextDownload();
	}
	
	private void CheckNextDownload()
	{
		// Sorts High before Normal (enum order), then by lower Id. The main queue and the first
		// added queue both have Id 0; OrderBy is stable, so the main queue, which sits first in
		// the list, stays ahead.
		queues = queues.OrderBy(q => q.Priority).ThenBy(q => q.Id).ToList();
		var queue = queues.Where(q => q.PendingDownloadCount > 0).FirstOrDefault();
		
		if(queue != null)
			queue.Advance();
		
	}
	
	void queue_OnQueueCompleted(DownloadQueue sender)
	{
		if(sender != mainQueue)
		{
			sender.OnItemInit -= queue_OnItemInit;
			sender.OnItemDownloaded -= queue_OnItemDownloaded;
			sender.OnQueueCompleted -= queue_OnQueueCompleted;
			
			queues.Remove(sender);
		}
	}
	
	void OnDestroy()
	{
		foreach(var q in queues)
			q.Destroy();
	}
 	
	public static int SortQueueByPriority(DownloadQueue q1, DownloadQueue q2)
	{
		return q1.Priority.CompareTo(q2.Priority);
	}
	
	public static int SortQueueById(DownloadQueue q1, DownloadQueue q2)
	{
		return q1.Id.CompareTo(q2.Id);
	}
 	
	public static int SortDownloadByPriority(Download d1, Download d2)
	{
		return d1.Priority.CompareTo(d2.Priority);
	}
	
	public static int SortDownloadById(Download d1, Download d2)
	{
		return d1.Id.CompareTo(d2.Id);
	}
 	
}
