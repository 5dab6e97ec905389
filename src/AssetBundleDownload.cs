/*
 * Fetches an asset bundle through WWW, either directly or through the cache using the version
 * number. After the base completion runs, it raises a typed completion event carrying the bundle,
 * and it destroys the loaded bundle when the download is destroyed.
 */
using System;
using UnityEngine;

public class AssetBundleDownload : Download
{
	
	public enum Type
	{
		Normal,
		Cached
	}
	
	public delegate void CompleteHandler(AssetBundleDownload sender, AssetBundle assetBundle);
	public event CompleteHandler OnAssetBundleCompleted;

    private Type downloadType;
    public Type DownloadType { get { return downloadType; } }

    private int version;
    public int Version { get { return version; } }

    private ThreadPriority threadPriority;
	public ThreadPriority ThreadPriority { get { return threadPriority; } }
	
	/// <summary>
	/// Reads the bundle from www on every access, so it depends on www having been built and
	/// finished.
	/// </summary>
	public AssetBundle AssetBundle { get { return www.assetBundle; } }
	
	public AssetBundleDownload(string path, Type downloadType = Type.Normal, int version = 0, ThreadPriority threadPriority = ThreadPriority.Normal, PriorityType priority = PriorityType.Normal) : base(path, priority)
	{
		this.downloadType = downloadType;
		this.version = version;
		this.threadPriority = threadPriority;
	}
	
	protected override void BuildWWW()
	{
        // Only the Cached type uses version, passing it with the URL to the cache lookup.
        if (downloadType == Type.Normal)
            www = new WWW(url);
        else
            www = WWW.LoadFromCacheOrDownload(url, version);
	}

	
    protected override void DownloadCompleted()
    {
        base.DownloadCompleted();

        if (OnAssetBundleCompleted != null)
            OnAssetBundleCompleted(this, www.assetBundle);
    }

    public override void Destroy()
    {
        UnityEngine.Object.Destroy(www.assetBundle);

        base.Destroy();
    }
}
