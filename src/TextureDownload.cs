/*
 * Downloads an image into a texture created up front at 8 by 8 with the chosen format, mipmap flag
 * and wrap mode; on completion the image replaces its contents and size. Texture returns null
 * until the download is done. Clear destroys everything and makes a fresh blank texture so the
 * object can be reused.
 */
using System;
using UnityEngine;

public class TextureDownload : Download
{

	public delegate void CompleteHandler(TextureDownload sender, Texture2D texture);
	public event CompleteHandler OnTextureCompleted;
		
	private TextureWrapMode wrapMode = TextureWrapMode.Clamp;
	private TextureFormat format = TextureFormat.RGBA32;
	private bool mipmap = false;
	
	private Texture2D texture;
	public Texture2D Texture { get { return IsDone ? texture : null; } }
	
	public TextureDownload (string path, PriorityType priority = PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) : base(path, priority)
	{
		this.wrapMode = wrapMode;
		Init();
	}
	
	public TextureDownload (string path, TextureFormat format, bool mipmap, PriorityType priority = PriorityType.Normal, TextureWrapMode wrapMode = TextureWrapMode.Clamp) : base(path, priority)
	{
		this.format = format;
		this.mipmap = mipmap;
		this.wrapMode = wrapMode;
		Init();
	}
	
	private void Init()
	{
		texture = new Texture2D(8, 8, format, mipmap);
		texture.wrapMode = wrapMode;
	}
	
    protected override void DownloadCompleted()
    {
		www.LoadImageIntoTexture(texture);
		
		// Dispose is called after the image has been copied into the texture and before the base
		// completion and the typed event.
		Dispose();
		
		base.DownloadCompleted();
        
        if (OnTextureCompleted != null)
            OnTextureCompleted(this, Texture); 
    }
	
	public void Clear()
	{
		Destroy();
		texture = new Texture2D(8, 8, format, mipmap);
		texture.wrapMode = wrapMode;
	}
	
	public override void Destroy ()
	{
		OnTextureCompleted = null;
		UnityEngine.Object.Destroy(texture);
		texture = null;
		base.Destroy ();
	}
}
