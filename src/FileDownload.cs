/*
 * Delivers the raw downloaded bytes through a typed event that fires before the base completion
 * handling, and clears that event on destroy.
 */
using UnityEngine;

public class FileDownload : Download
{
	
	public delegate void CompleteHandler(FileDownload sender, byte[] bytes);
	public event CompleteHandler OnFileCompleted;
	
	public FileDownload(string path, PriorityType priority = PriorityType.Normal) : base(path, priority)
	{
	}
		
    protected override void DownloadCompleted()
    {
		if(OnFileCompleted != null)
			OnFileCompleted(this, this.Bytes);
			
		base.DownloadCompleted();
    }
	
	public override void Destroy ()
	{
		OnFileCompleted = null;
		
		base.Destroy ();
	}
}
