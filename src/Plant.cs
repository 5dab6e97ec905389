/*
 * Holds one XML-loaded plant: its id, tracker id, map position, localized and Latin names, family,
 * distribution, description and image folder. It also handles the plant's images at run time, the
 * same way Category does. GetImagePaths lists file URLs, LoadImages downloads them one by one,
 * LoadFirstImage downloads only the first, and UnloadImages frees the textures. Two plants are
 * equal when their Ids are equal, and lookups such as DataManager.GetCategoryForPlant rely on
 * this.
 */
using System.Xml.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

#region Serialization Handling
[Serializable]
[XmlTypeAttribute("plant")]
public partial class Plant {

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

	[XmlElementAttribute("latinTitle")]
	public string LatinTitle {
		get;
		set;
	}

	[XmlElementAttribute("family")]
	public I18nString Family {
		get;
		set;
	}

	[XmlElementAttribute("distribution")]
	public I18nString Distribution {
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
}
#endregion


#region Texture Handling
public partial class Plant {
	
	// list of textures
	[XmlIgnore()]
	List<PoiImage> textures = new List<PoiImage>();
	[XmlIgnore()]
	public List<PoiImage> Textures {
		get {
			return textures;
		}
	}

	// EVENTS
	public delegate void TextureLoadHandler(Plant plant);
	public event TextureLoadHandler OnTexturesDownloaded;



	public void GetImagePaths() {
		string pathString = "file://";
		string realPath = Config.DataPath+"/"+ImagesFolder;
		realPath = realPath.Substring(pathString.Length);
		
		
		if (Directory.Exists(realPath)) {
			string[] files = Directory.GetFiles(realPath);
			foreach (string filePath in files) {
				string path = pathString+filePath;
				path = path.Replace("\\","/");
				PoiImage image = new PoiImage();
				image.Path = path;
				// Each call adds entries without clearing the list, so a second call lists the
				// same files twice.
				textures.Add(image);
			}
		}
	}


	
	public void LoadImages() {
		foreach (PoiImage image in textures) {
			image.OnLoaded += this.OnPoiImageLoaded;
		}
		// LoadNext and OnPoiImageLoaded form a sequential chain. OnTexturesDownloaded is raised
		// only when every texture has loaded.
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
	/// The event comes once the first image is ready. It is raised at once if that image is already
	/// loaded or if there are no images.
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
	/// Paths are kept, so the textures can be loaded again later.
	/// </summary>
	public void UnloadImages() {
		foreach (PoiImage poiImage in textures) {
			if (poiImage.Loaded) {
				poiImage.Destroy();
			}
		}
	}
	
	/// <summary>
	/// Two plants are equal when their Id strings match. Anything that is not a Plant, or null, is
	/// never equal.
	/// </summary>
	public override bool Equals (object obj)
	{
		bool equal = false;
		if (obj != null && obj is Plant) {
			equal = (obj as Plant).Id == this.Id;
		}
		return equal;
	}
	
	public override int GetHashCode ()
	{
		// The Id must parse as an integer, or int.Parse throws a FormatException. Plants with
		// equal Ids get equal hash codes, which matches Equals.
		return int.Parse(Id);
	}
}
#endregion
