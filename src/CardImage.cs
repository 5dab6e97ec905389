/*
 * One image on a card. It draws a bordered texture and switches between a small state and an
 * enlarged one. Scale and Restore tween its position and scale and set scaled, and when a tween
 * ends they raise OnScaled or OnRestored. While the image is enlarged, press and drag input is
 * sorted by horizontal drag distance into a click (OnClicked) or a swipe (OnDragged). The owner
 * decides what those events do.
 */
using System;
using UnityEngine;


public class CardImage : MonoBehaviour {
	
	private const float imageScale = 2f;
	
	public Material imageMaterial;
	
	public UITexture image;
	public UISlicedSprite back;
	public GameObject scaleOffset;
	
	public FadeWidget imageFadeWidget;
	public FadeWidget backFadeWidget;
	
	[HideInInspector]
	public bool scaled;
	
	Vector3 originalPosition;
	
	// how far it was dragged
	float dragAmmount;
	/// <summary>
	/// Drag distance, in input units, at or below which a release of an enlarged image counts as a
	/// click.
	/// </summary>
	public float clickThreshold = 10;
	/// <summary>
	/// Drag distance at or above which a release counts as a swipe. Releases between the two
	/// thresholds raise nothing.
	/// </summary>
	public float dragThreshold = 200;
	
	// EVENTS
	public delegate void CardImageClickHandler(CardImage cardImage);
	public event CardImageClickHandler OnClicked;
	public event CardImageClickHandler OnScaled;
	public event CardImageClickHandler OnRestored;
	public delegate void CardImagedDragHandler(CardImage cardImage, Direction direction);
	public event CardImagedDragHandler OnDragged;
	public delegate void CardImageLoadHandler(CardImage cardImage);
	public event CardImageLoadHandler OnPlantLoaded;
	
	/// <summary>
	/// Keeps the current y and z and takes only the x from the caller.
	/// </summary>
	public void RegisterOriginalPosition(float position) {
		originalPosition = new Vector3(position, transform.localPosition.y, transform.localPosition.z);
	}
	
	// sets the alpha of the image
	public float Alpha {
		set {
			imageFadeWidget.Alpha = value;
			backFadeWidget.Alpha = value;
		}
	}

	public bool Enabled {
		set {
			collider.enabled = value;
		}
	}
	
	public enum Direction : int {
		Left = 0,
		Right = 1
	}
	
	// what to do when something is pressed
	void OnPress(bool isDown) {
		if (scaled) {
			if (isDown) {
				// Each press starts a new measurement, because OnDrag adds its deltas to this
				// value.
				dragAmmount = 0;
			} else {
				
				// if the drag ammount is smaller than the threshold
				if (Mathf.Abs(dragAmmount) <= clickThreshold) {
					if (OnClicked != null) {
						OnClicked(this);
					}
				} else if (Mathf.Abs(dragAmmount) >= dragThreshold) {
					// A negative total means the finger moved left, which is reported as Right,
					// meaning "show the next image". Example: a total of -250 with the default
					// thresholds raises Right.
					if (dragAmmount < 0)
					{
						if (OnDragged != null)
						{
							OnDragged(this, Direction.Right);
						}
					} else if (OnDragged != null) {
						OnDragged(this, Direction.Left);
					}
				}
			}
		} else {
			// While small, the image treats any release as a click, however far it was dragged.
			if (!isDown) {
				if (OnClicked != null) {
					OnClicked(this);
				}
			}
		}
	}
	
	void OnDrag(Vector2 delta) {
		dragAmmount += delta.x;
	}

	// Use this for initialization
	void Start () {
		imageFadeWidget.Init();
		backFadeWidget.Init();
	}
	
	// display or not display the scalled image
	public void Scale(Vector3 targetPosition) {
		scaled = true;
		
		// get the target scale
		float targetScale = Constants.ScaledImageSize / (back.transform.localScale.y * scaleOffset.transform.localScale.y);
		
		// position it properly
		Tween.MoveTo(gameObject, targetPosition, 1, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty);
		Tween.ScaleTo(gameObject, targetScale, 1, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, "OnImageScaled");
		(this.collider as BoxCollider).size = new Vector3(400,400,0);
	}
	
	public void Restore() {
		scaled = false;
		
		// position it properly
		Tween.MoveTo(gameObject, originalPosition, 1, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty);
		// After one second the tween sends OnImageRestored, which raises OnRestored for the owner.
		Tween.ScaleTo(gameObject, 1, 1, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, "OnImageRestored");
		(this.collider as BoxCollider).size = new Vector3(200,200,0);
	}
	
	// handle the iamge scaled event
	void OnImageScaled() {
		if (OnScaled != null) {
			OnScaled(this);
		}	
	}
	
	// handle the iamge restored event
	void OnImageRestored() {
		if (OnRestored != null) {
			OnRestored(this);
		}	
	}
	
	
	public void SetImage(PoiImage poiImage) {
		// set the image
		Texture texture = poiImage.texture;
		// Each image gets its own copy of the material, and Destroy frees it later.
		image.material = Instantiate(imageMaterial) as Material;

		image.mainTexture = texture;

		Vector2 imageSize = new Vector2(texture.width, texture.height);

		// Draws at twice the texture's pixel size. A 100x80 texture gives a 200x160 back.
		imageSize *= imageScale;
		back.transform.localScale = new Vector3(imageSize.x, imageSize.y, 0);
		// The picture is the back minus its left+right and top+bottom borders. For example,
		// 10-unit borders on a 200x160 back give a 180x140 picture.
		image.transform.localScale = new Vector3(imageSize.x - (back.border.x + back.border.z), imageSize.y - (back.border.y + back.border.w), 0);
		
		float offset = imageSize.y - (back.border.y + back.border.w);
		// The picture height was just set to the same value, so this offset comes to zero. The
		// picture therefore sits back.border.w above the centre.
		offset = (offset - image.transform.localScale.y) / 2;
		image.transform.localPosition = new Vector3(0, back.border.w + offset, image.transform.localPosition.z);
		
		// invoke the created callback
		if (OnPlantLoaded != null) {
			OnPlantLoaded(this);
		}
	}
	
	/// <summary>
	/// Frees the copied material as well as the game object.
	/// </summary>
	public void Destroy() {
		UnityEngine.Object.Destroy(image.material);
		UnityEngine.Object.Destroy(gameObject);
	}
}
