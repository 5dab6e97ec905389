// Stand-in for NGUI 2's UITexture: a widget showing one texture.
using UnityEngine;

public class UITexture : UIWidget {
	// Sizes the widget to its texture, one unit per texel.
	public override void MakePixelPerfect() {
		Texture tex = mainTexture;
		if (tex != null) cachedTransform.localScale = new Vector3(tex.width, tex.height, 1f);
	}
}
