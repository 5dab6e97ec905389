/*
 * List entry showing one plant's names and first image. SetPlant fills the labels and asks the
 * plant for its first image. The handler unsubscribes itself, sizes a bordered backdrop and the
 * image from the texture, and raises OnPlantLoaded whether or not a texture arrived.
 */
using UnityEngine;

public class ListPlant : MonoBehaviour {
	
	private const float imageScale	= 2;
	
	public delegate void PlantLoadHandler(ListPlant listPlant);
	
	public Material 		imageMaterial;
	
	public UITexture 		image;
	public UISlicedSprite 	back;
	public UILabel 			plantName;
	public UILabel 			latinName;
	
	public Plant			plant;
	
	public event PlantLoadHandler 	OnPlantLoaded;
	
	public void SetPlant(Plant plant) {
		
		this.plant					= plant;
		
		plantName.text				= plant.Title;
		latinName.text				= plant.LatinTitle;
		
		plant.OnTexturesDownloaded 	+= OnFirstImageLoaded;
		plant.LoadFirstImage();
	}
	
	private void OnFirstImageLoaded(Plant plant) {
		
		plant.OnTexturesDownloaded 	-= OnFirstImageLoaded;
		
		if (plant.Textures.Count > 0) {
			Texture texture				= plant.Textures[0].texture;
			
			// Each entry gets its own copy of the material, which Destroy later removes.
			image.material				= (Instantiate(imageMaterial) as Material);
			image.mainTexture			= texture;
			
			Vector2 imageDimension		= new Vector2(texture.width, texture.height) * imageScale;
		
			back.transform.localScale	= new Vector3(imageDimension.x, imageDimension.y, 0);

			// Example: a 100x80 texture becomes 200x160, and with borders of 10 on every side the
			// image is 180x140. The padding computed next works out to 0, so the image sits at y =
			// 10.
			image.transform.localScale	= new Vector3(imageDimension.x - (back.border.x + back.border.z), imageDimension.y - (back.border.y + back.border.w), 0);

			float backHeight			= (imageDimension.y - (back.border.y + back.border.w));
			
			backHeight					= (backHeight - image.transform.localScale.y) / 2.0f;

			image.transform.localPosition	= new Vector3(0, back.border.w + backHeight, image.transform.localPosition.z);
		
		}
		
		if (OnPlantLoaded != null) OnPlantLoaded(this);
	}
	
	public void Destroy() {
		
		plant.UnloadImages();
		
		Destroy(image.material);
		Destroy(gameObject);
	}
}
