/*
 * Holds one XML-loaded category: its id, tracker id, map position, localized texts, image folder
 * and plants. It also handles that category's images at run time. GetImagePaths fills textures
 * with file URLs from the image folder. LoadImages then downloads them one at a time, and
 * LoadFirstImage downloads only the first one. Either way, OnTexturesDownloaded is raised when the
 * work is done. UnloadImages frees the downloaded textures but keeps their paths.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region Serialization Handling
[Serializable]
[XmlTypeAttribute("category")]
public partial class Category {

	[XmlAttributeAttribute("id")]
	public string Id {
		get;
		set;
	}

	[XmlAttributeAttribute("trackerId")]
	public string TrackerId {
		get;
		set;
	}

	[XmlAttributeAttribute("mapPositionX")]
	public int MapPositionX {
		get;
		set;
	}

	[XmlAttributeAttribute("mapPositionY")]
	public int MapPositionY {
		get;
		set;
	}
	
	[XmlElementAttribute("title")]
	public I18nString Title {
		get;
		set;
	}
	
	[XmlElementAttribute("description")]
	public I18nString Description {
		get;
		set;
	}
	
	[XmlElementAttribute("images")]
	public string ImagesFolder {
		get;
		set;
	}
	
	[XmlArray("plants")]
	public List<Plant> Plants = new List<Plant>();
}
#endregion

#region Texture Handling
public partial class Category {

	[XmlIgnore()]
	List<PoiImage> textures = new List<PoiImage>();
	[XmlIgnore]
	public List<PoiImage> Textures {
		get {
			return textures;
		}
	}
	
	// EVENTS
	public delegate void TextureLoadHandler(Category category);
	public event TextureLoadHandler OnTexturesDownloaded;

	
	public void GetImagePaths() {
		string pathString = "file://";
		string realPath = Config.DataPath+"/"+ImagesFolder;
		realPath = realPath.Substring(pathString.Length);
		
		
		// A missing folder leaves textures unchanged. Each call adds entries to the list without
		// clearing it.
		if (Directory.Exists(realPath)) {
			string[] files = Directory.GetFiles(realPath);
			foreach (string filePath in files) {
				string path = pathString+filePath;
				// Turns backslash separators into forward slashes so the URL is valid on every
				// platform.
				path = path.Replace("\\","/");
				PoiImage image = new PoiImage();
				image.Path = path;
				textures.Add(image);
			}
		}
	}


	public void LoadImages() {
		Debug.Log("Category Load Images "+textures.Count);
		foreach (PoiImage image in textures) {
			image.OnLoaded += this.OnPoiImageLoaded;
		}
		// Downloads run one after another: each OnLoaded calls LoadNext again. An image whose
		// download fails raises no OnLoaded, so the chain stops at that image.
		this.LoadNext();
	}
	
	
	// handle on image loaded
	void OnPoiImageLoaded(PoiImage poiImage) {
		poiImage.OnLoaded -= this.OnPoiImageLoaded;
		this.LoadNext();
	}
	
	// load the next one
	void LoadNext() {
		int index = 0;
		// find the next one that has not been loaded yet
		while (index < textures.Count && textures[index].Loaded) {
			index++;
		}
		
		// if there is still an image to load, load it
		if (index < textures.Count) {
			textures[index].Load();
		} else {
			// else, call the complete event
			if (OnTexturesDownloaded != null) {
				OnTexturesDownloaded(this);
			}
		}
	}

	/// <summary>
	/// Loads only the first image. The event is raised at once when there are no images or when the
	/// first one is already loaded.
	/// </summary>
	public void LoadFirstImage() {
		if (textures.Count > 0) {
			if (textures[0].Loaded) {
				if (OnTexturesDownloaded != null) {
					OnTexturesDownloaded(this);
				}
			} else {
				textures[0].OnLoaded += this.OnFirstPoiImageLoaded;
				textures[0].Load();
			}
		} else {
			if (OnTexturesDownloaded != null) {
				OnTexturesDownloaded(this);
			}
		}
	}
	
	// invoke the created callback
	void OnFirstPoiImageLoaded(PoiImage poiImage) {
		poiImage.OnLoaded -= this.OnFirstPoiImageLoaded;
		OnTexturesDownloaded(this);
	}
	
	
	/// <summary>
	/// Only loaded images are destroyed. Their paths remain, so they can be loaded again.
	/// </summary>
	public void UnloadImages() {
		foreach (PoiImage poiImage in textures) {
			if (poiImage.Loaded) {
				poiImage.Destroy();
			}
		}
	}
}
#endregion
