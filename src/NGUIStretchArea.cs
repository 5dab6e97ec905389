using UnityEngine;

/// <summary>
/// Also runs in the editor, so resizing shows without entering play mode.
/// </summary>
[ExecuteInEditMode]
public class NGUIStretchArea : MonoBehaviour {
	public ScaleMode scaleMode = ScaleMode.ScaleToFit;
	public float width;
	public float height;
	
	private UITexture uiTexture;
	private UISprite uiSprite;
	private Transform mTrans;
	private Material material;
	private float spriteRatio;

	void OnEnable()
	{
		uiTexture = GetComponent<UITexture>();
		// UISprite is only used when there is no UITexture.
		if (!uiTexture) {
			uiSprite = GetComponent<UISprite>();
		}
	}
	
	void Update ()
	{
		if (!uiTexture && !uiSprite) {
			return;
		}
		if (mTrans == null)
		mTrans = transform;
		// The UVs are set on a copy, so other widgets sharing the material or atlas are left alone.
		if (material == null) {
			UIWidget widget = uiTexture ? (UIWidget)uiTexture : uiSprite;
			widget.material = material = Instantiate(widget.material) as Material;
		}
		
		float w = width;
		float h = height;
		
		/**
		 * Get the current volume of the area to stretch
		 * This will be used to manged the final result of the size for the object
		 */
		Vector3 s = mTrans.localScale;
		
		/**
		 * Override the width or the height of the current volume
		 * with the one of the area
		 */
		s.x = w;
		// Width and height replace x and y every frame; z is kept.
		s.y = h;
		
		float initialRatio;
		if (uiTexture) {
			initialRatio = (float)uiTexture.mainTexture.width / uiTexture.mainTexture.height;
		} else {
			// Read once, before this script sets the scale to the area.
			if (spriteRatio == 0) {
				spriteRatio = uiSprite.cachedTransform.localScale.x / uiSprite.cachedTransform.localScale.y;
			}
			initialRatio = spriteRatio;
		}
		float areaRatio = w / h;
		
		switch (scaleMode)
		{
		// The object keeps the full area size and the UVs crop the image around its centre. For
		// example, an area ratio of 2 with a square image gives a UV scale y of 0.5 and an offset
		// of 0.25.
		case ScaleMode.ScaleAndCrop:
			Material m;
			if (uiTexture) {
				m = uiTexture.material;
			} else {
				m = uiSprite.material;
			}
			if (areaRatio > initialRatio)
			{
				m.mainTextureScale = new Vector2(1,initialRatio/areaRatio);
				m.mainTextureOffset = new Vector2(0, (1-initialRatio/areaRatio)/2);
			}
			else
			{
				m.mainTextureScale = new Vector2(areaRatio/initialRatio,1);
				m.mainTextureOffset = new Vector2((1-areaRatio/initialRatio)/2,0);
			}
			break;
		// For example, a 400x200 area with a square image gives a width of 400*0.5 = 200.
		case ScaleMode.ScaleToFit:
			if (areaRatio > initialRatio)
			{
				s.x *= initialRatio/areaRatio;
			}
			else
			{
				s.y *= areaRatio/initialRatio;
			}
			break;
		case ScaleMode.StretchToFill:
			break;
		}
		
		// Resets the UVs so a crop from an earlier ScaleAndCrop frame does not persist.
		if (scaleMode != ScaleMode.ScaleAndCrop) {
			if (uiTexture) {
				uiTexture.material.mainTextureScale = Vector2.one;
				uiTexture.material.mainTextureOffset = Vector2.zero;
			} else {
				uiSprite.material.mainTextureScale = Vector2.one;
				uiSprite.material.mainTextureOffset = Vector2.zero;
			}
		}
		
		mTrans.localScale = s;
	}
	
	void OnDestroy ()
	{
		Destroy(material);
	}
}
