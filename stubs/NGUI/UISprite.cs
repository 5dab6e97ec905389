// Stand-in for NGUI 2's UISprite, UISlicedSprite and UIAtlas: a sprite names one entry of its atlas.
using System.Collections.Generic;
using UnityEngine;

public class UISprite : UIWidget {
	UIAtlas mAtlas;
	string mSpriteName;
	Vector4 mBorder;

	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
	// Left, bottom, right, top border of a sliced sprite, in pixels.
	public Vector4 border { get { return mBorder; } set { mBorder = value; } }
}

public class UISlicedSprite : UISprite { }

public class UIAtlas : MonoBehaviour {
	public class Sprite {
		public string name;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}
