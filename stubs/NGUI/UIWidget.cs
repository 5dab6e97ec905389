// Stand-in for NGUI 2's UIWidget (no renderer: a widget only holds the state a renderer would draw).
using UnityEngine;

public class UIWidget : MonoBehaviour {
	float mAlpha = 1f;
	int mDepth;
	Material mMat;
	Texture mTex;

	public float alpha { get { return mAlpha; } set { mAlpha = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public virtual Material material { get { return mMat; } set { mMat = value; } }

	public virtual Texture mainTexture {
		get { return mTex != null ? mTex : (mMat != null ? mMat.mainTexture : null); }
		set { mTex = value; if (mMat != null) mMat.mainTexture = value; }
	}

	public Transform cachedTransform { get { return transform; } }

	// Size in local units before the transform's scale (NGUI 2 keeps a widget's size in its localScale).
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public virtual void MakePixelPerfect() { }
}
