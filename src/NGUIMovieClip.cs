/*
 * Shows textures[index] on the sibling UITexture and resizes it pixel-perfect. Update swaps the
 * texture whenever index changes, for example through an animation.
 */
using UnityEngine;

public class NGUIMovieClip : MonoBehaviour {

	public Texture2D[] textures;
	public int index;
	
	private UITexture texture;
	
	private void Awake ()
	{
		texture = GetComponent<UITexture>();
	}
	
	private void Start () 
	{
		ChangeTexture();
	}
	
	private void Update () {
		if (texture.mainTexture != textures[index]) {
			ChangeTexture();
		}
	}
	
	private void ChangeTexture ()
	{
		texture.mainTexture = textures[index];
		texture.MakePixelPerfect();
	}
}
