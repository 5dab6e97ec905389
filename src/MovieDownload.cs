/*
 * Accepts video download requests but never fetches them: Start and StartDownload only log an
 * error, and the stream argument is not stored.
 */
using UnityEngine;

public class MovieDownload : Download
{
		
	public MovieDownload(string path, bool stream = true, PriorityType priority = PriorityType.Normal) : base(path, priority)
	{
	}

	public override void Start (bool skipQueue = false)
	{
		Debug.LogError("Streaming of videos is not supported on this platform");
	}
	
	protected override void StartDownload ()
	{
		Debug.LogError("Streaming of videos is not supported on this platform");
	}
	
}
