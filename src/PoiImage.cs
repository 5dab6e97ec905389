/*
 * A single image file that downloads on demand. Load starts a texture download, OnTextureCompleted
 * stores the result and raises OnLoaded, and Destroy frees the texture.
 */
using UnityEngine;
public class PoiImage {
	
	
	public string Path {
		get; set;
	}
	
	// wher the thumbnail is located
	public Texture2D texture;
	
	// if it has been loaded already
	public bool Loaded {
		get {
			// Loaded depends only on the texture field, so Destroy makes it false again.
			return texture != null;
		}
	}
	
	// EVENTS
	public delegate void LoadHandler(PoiImage image);
	public event LoadHandler OnLoaded;
	
	public void Load() {
		// Uses Clamp wrapping so the edges of the image do not repeat.
		TextureDownload texDownload = new TextureDownload(Path, Download.PriorityType.Normal, TextureWrapMode.Clamp);
		texDownload.OnTextureCompleted += this.OnTextureCompleted;
		texDownload.OnError += this.OnError;
		texDownload.Start(false);
	}
	
	void OnError(Download sender, string errorMessage) {
		UnityEngine.Debug.Log("Image download error: "+errorMessage);
	}
	
	// when the texture has been download
	void OnTextureCompleted(TextureDownload sender, Texture2D texture) {
		Debug.Log("OnTextureDownloaded: "+texture.width+" "+texture.height);
		this.texture = texture;
		if (OnLoaded != null) {
			OnLoaded(this);
		}
	}
	
	public void Destroy() {
		UnityEngine.Object.Destroy(texture);
		// Clearing the field lets Load be called again later.
		texture = null;
	}
}
