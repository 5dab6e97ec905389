/*
 * Downloads an audio clip and delivers it through a typed completion event, but refuses to start
 * for a URL whose extension is not .mp3. Without streaming it waits on the WaitDownload coroutine.
 * With streaming it takes the clip from WWW early and polls each frame until the clip is ready to
 * play or the download ends, then sets the done flag and raises the error or completion itself.
 * Destroy drops listeners and destroys the clip.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;

public class AudioDownload : Download
{
	
	public delegate void CompleteHandler(AudioDownload sender, AudioClip audioClip);
	public event CompleteHandler OnAudioCompleted;
	
	private AudioClip audioClip;
	public AudioClip AudioClip { get { return audioClip; } }

	
	private bool threeD = true;
	private bool stream;
	private AudioType audioType;
	
	public AudioDownload (string path, bool threeD = false, bool stream = true, AudioType audioType = AudioType.OGGVORBIS, PriorityType priority = PriorityType.Normal) : base(path, priority)
	{
		this.threeD = threeD;
		this.stream = stream;
		this.audioType = audioType;
	}
	
	public override void Start (bool skipQueue = false)
	{
		string extension = Path.GetExtension (url);
		// The extension check is case-sensitive, so a URL ending in .MP3 is rejected and
		// base.Start is never reached.
		if (extension != ".mp3") {
			Debug.LogError("Streaming of '" + extension + "' is not supported on this platform");
			return;
		}
		
		base.Start (skipQueue);
	}
	
	protected override void StartDownload ()
	{
		DownloadManager.Instance.StartCoroutine(WaitStreamOrDownload());
	}
	
	protected IEnumerator WaitStreamOrDownload() 
	{
		if(!stream) 
		{
			yield return DownloadManager.Instance.StartCoroutine(WaitDownload());
		} 
		else
		{
			
			//prepare
			yield return null;
			
			// With streaming, the clip is taken before the download finishes, and completion is
			// signalled once the clip reports ready to play or the download ends.
			audioClip = www != null ? www.GetAudioClip(threeD, stream, audioType) : null;
			
			// Polling continues only while all of these hold: www exists, it has not finished, and
			// the clip exists but is not yet playable; a null clip ends polling at once.
			while(www != null && !www.isDone && (audioClip != null && !audioClip.isReadyToPlay))
			{
				DownloadProgress();
				yield return null;
			}

			DownloadProgress();
			isDone = true;
			if(www != null && www.error != null)
				DownloadError();
			else
			{
				
				DownloadCompleted();
			}
		}
	}

	protected override void DownloadCompleted ()
	{
		// Keeps the clip taken during streaming; a whole download fetches it here.
		if(audioClip == null)
			audioClip = www.GetAudioClip(threeD, stream, audioType);
		
		base.DownloadCompleted ();

		if(OnAudioCompleted != null)
			OnAudioCompleted(this, audioClip);
	}
	
	public override void Destroy ()
	{
		OnAudioCompleted = null;
		UnityEngine.Object.Destroy(audioClip); 
		audioClip = null;
		base.Destroy ();
	}
	
}
