/*
 * Holds serializable settings for texture-packer atlases and a ScriptableObject list of them. Each
 * atlas builds its output file names from its name. It resolves its source and destination folders
 * either as a path starting at "Assets" or as an absolute path under Application.dataPath, and
 * adds a trailing slash if one is missing. The collection adds, fetches and removes atlases, and
 * prunes any whose source and destination both resolve to the bare Assets folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TexturePackerAtlas
{
	[SerializeField]
	public String name;
	[SerializeField]
	public bool enabled;
	[SerializeField]
	public int format;
	[SerializeField]
	public int width;
	[SerializeField]
	public int height;
	[SerializeField]
	public int maxWidth;
	[SerializeField]
	public int maxHeight;
	[SerializeField]
	public String sourcePath;
	[SerializeField]
	public String destPath;
	[SerializeField]
	public bool isNew;
	
	#region Utils
	
	public String GetSourcePath (bool relative = false)
	{
		String path = sourcePath;
		// Only the first "Assets" occurrence counts, and a path without it is kept unchanged apart
		// from the trailing slash; for example "C:/Proj/Assets/Art" becomes "Assets/Art/" when
		// relative.
		if (path.IndexOf ("Assets") != -1) {
			int start = path.IndexOf ("Assets") + "Assets".Length;
			if (start <= path.Length) {
				if (relative) {
					path = path.Substring (path.IndexOf ("Assets"));
				} else {
					path = Application.dataPath + "/" + path.Substring (start);
				}
			}
		}
		// A trailing slash lets callers append the file names below directly.
		if (path [path.Length - 1].CompareTo ('/') != 0) {
			path += "/";
		}
		return path;
	}
	
	/// <summary>
	/// Follows the same rules as GetSourcePath, applied to destPath.
	/// </summary>
	public String GetDestPath (bool relative = false)
	{
		String path = destPath;
		if (path.IndexOf ("Assets") != -1) {
			int start = path.IndexOf ("Assets") + "Assets".Length;
			if (start <= path.Length) {
				if (relative) {
					path = path.Substring (path.IndexOf ("Assets"));
				} else {
					path = Application.dataPath + "/" + path.Substring (start);
				}
			}
		}
		if (path [path.Length - 1].CompareTo ('/') != 0) {
			path += "/";
		}
		return path;
	}
	
	public String GetTextureFileName ()
	{
		return name + ".png";
	}
	
	public String GetDefinitionFileName ()
	{
		return name + ".txt";
	}
	
	public String GetMaterialFileName ()
	{
		return name + ".mat";
	}
	
	public String GetPrefabFileName ()
	{
		return name + ".prefab";
	}
	
	#endregion
}

[Serializable]
public class TexturePackerAtlasCollection : ScriptableObject
{
	[SerializeField]
	private List<TexturePackerAtlas> items;
	
	public TexturePackerAtlasCollection ()
	{
		items = new List<TexturePackerAtlas> ();
	}
	
	public void
	AddAtlas (TexturePackerAtlas a)
	{
		items.Add (a);
	}
	
	public TexturePackerAtlas GetAtlas (int index)
	{
		return items [index];
	}
	
	public void RemoveAtlas (TexturePackerAtlas a)
	{
		items.Remove (a);
	}
	
	public List<TexturePackerAtlas> GetAtlases ()
	{
		return items;
	}
	
	public int Count {
		get { return items.Count; }
	}
	
	/// <summary>
	/// Removes atlases whose source and destination both reduce to "Assets" once slashes are
	/// stripped, such as "Assets/" or a path ending in "/Assets".
	/// </summary>
	public void CheckUnassignedAtlases ()
	{
	        TexturePackerAtlas t;
		for (int i=0; i < items.Count; i++)
		{
		         t = items[i];
		         if (t.GetSourcePath (true).Replace("/", string.Empty) == "Assets" && t.GetDestPath(true).Replace("/", string.Empty) == "Assets")
		         {
		         	RemoveAtlas (t);
		         	// Steps the index back after a removal so the item that shifted into slot i is
		         	// still checked.
		         	i--;
		         }
		}
	}
}
