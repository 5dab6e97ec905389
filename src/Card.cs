/*
 * Shows an information card for either a plant or a category: its texts, a row of images that can
 * be enlarged and swiped, and audio and sharing buttons. The expected order is Init once, then
 * SetPlant or SetCategory, then Show, then Hide. Show and Hide tween alpha through OnAlphaUpdated
 * and finish in OnShown or OnCardHidden. OnCardHidden destroys the CardImages and raises OnHidden.
 * Exactly one of plant and category is non-null after setup, and that field decides what is
 * spoken, shared, tracked and unloaded. CardImage events come back into OnImageClicked,
 * OnImageScaled, OnImageRestored and OnImageDrag, which chain image changes through nextImage.
 */
using UnityEngine;
using System.Collections.Generic;
public class Card : MonoBehaviour {
	
	public UILabel plantCategory;
	public UILabel description;
	public UIPanel dragPanel;
	public BoxCollider dragCollider;
	
	//plant special information
	public GameObject plantInfo;
	public	UILabel	plantFamily;
	public	UILabel	plantDistribution;
	
	
	// SOCIAL BUTTONS
	public Button btnFacebook;
	public Button btnTwitter;


	// SOUND BUTTONS
	public Button audioButton;


	// IMAGES
	public UIGrid images;
	public GameObject cardImagePrefab;
	Plant plant;
	Category category;
	List<CardImage> cardImages;
	
	// TEMP WIDGETS
	FadeWidget[] widgets;
	CardImage nextImage;

	//panel initial position
	public Vector3 panelPosition = new Vector3(-75, 100, 0);
	public Vector4 clipRange = new Vector4(0,0,1500,300);

	// EVENTS
	public delegate void CardAnimationHandler();
	public event CardAnimationHandler OnHidden;

	/// <summary>
	/// Must run before SetPlant or SetCategory, because it creates the cardImages list they fill.
	/// Every button starts disabled until Show.
	/// </summary>
	public void Init() {
		dragCollider.enabled = false;

		// on audio clicked
		audioButton.OnClicked += this.OnAudioClicked;
		audioButton.Enabled = false;
		btnFacebook.OnClicked += this.OnFacebookClick;
		btnFacebook.Enabled = false;
		btnTwitter.OnClicked += this.OnTwitterClick;
		btnTwitter.Enabled = false;
		
		// Passing true also collects FadeWidgets on inactive children, so the fade reaches them
		// too.
		widgets = GetComponentsInChildren<FadeWidget>(true);
		
		foreach (FadeWidget widget in widgets) {
			widget.Init();
		}
		
		cardImages = new List<CardImage>();
	}
	
	// play or stop the audio
	void OnAudioClicked() {
		if (SoundManager.Instance.IsSpeaking) {
			SoundManager.Instance.Stop();
		} else {
			if (plant != null) {
				SoundManager.Instance.Speak(plant);
			} else {
				SoundManager.Instance.Speak(category);
			}
		}
	}
	
	// sets up the card with a plant information
	public void SetPlant(Plant plant) {
		description.text = plant.Description;
		plantCategory.text = DataManager.Instance.GetCategoryForPlant(plant).Title;
		plantFamily.text = plant.Family;
		plantDistribution.text = plant.Distribution;
		this.plant = plant;
		category = null;
		
		SetImages(plant.Textures);
	}

	// sets up the card with a category information
	public void SetCategory(Category category) {
		description.text = category.Description;
		plant = null;
		this.category = category;
		
		SetImages(category.Textures);
	}
	
	// loads the different textures and sets the card
	void SetImages(List<PoiImage> images) {
		// An empty list leaves the grid empty and its position unchanged.
		if (images.Count > 0) {
			CardImage cardImage;
			int index = 0;
			
			// distributes the plants
			foreach (PoiImage image in images) {
				cardImage = (Instantiate(cardImagePrefab) as GameObject).GetComponent<CardImage>();
				// The name holds the image's index, which GetImageIndex parses back.
				cardImage.name = index+"";
				cardImage.SetImage(image);
				cardImage.transform.parent = this.images.transform;
				cardImage.transform.localScale = new Vector3 (1,1,1);
				cardImage.transform.localPosition = Vector3.zero;
				cardImage.gameObject.SetActiveRecursively(false);
				cardImage.OnClicked += this.OnImageClicked;
				cardImage.OnScaled += this.OnImageScaled;
				cardImage.OnRestored += this.OnImageRestored;
				cardImage.OnDragged += this.OnImageDrag;
				cardImage.Enabled = false;
				cardImages.Add(cardImage);
				// The home x position is the index times the cell width. This is where Restore
				// returns the image.
				cardImage.RegisterOriginalPosition(this.images.cellWidth*index);
				
				index ++;
			}
			// Centres the row on the grid's parent. With 4 images and a cell width of 300, the
			// images sit at 0, 300, 600 and 900, and the grid moves to -2*300+150 = -450, so the
			// row spans -450 to 450. With 3 images, the grid moves to -300, so the row spans -300
			// to 300.
			float offset = images.Count % 2 == 0 ? this.images.cellWidth/2 : 0;
			this.images.transform.localPosition = new Vector3(
				-(images.Count/2)*this.images.cellWidth + offset, 
				this.images.transform.localPosition.y,
				0
			);
		}
	}
	
	// what to do when an image is dragged
	void OnImageDrag(CardImage cardImage, CardImage.Direction direction) {
		// Swiping left moves to the previous index and swiping right to the next. The current
		// image is restored first, and OnImageRestored then enlarges nextImage. At either end of
		// the row, nothing changes.
		int nextImageIndex = GetImageIndex(cardImage);
		
		if (direction == CardImage.Direction.Left) {
			nextImageIndex --;
		} else {
			nextImageIndex ++;
		}
		
		if (nextImageIndex >= 0 && nextImageIndex <= cardImages.Count-1) {
			nextImage = cardImages[nextImageIndex];
			cardImage.Restore();
		} else {
			Debug.Log("Nop");
		}
	}
	
	// what to do when an iamge is selected
	void OnImageClicked(CardImage image) {
		if (!image.scaled) {
			float offset = cardImages.Count%2 == 0 ? images.cellWidth/2 : 0;
			// This x cancels the grid's offset so the enlarged image lands at the centre. With 4
			// images and a cell width of 300: 2*300-150 = 450, and the grid sits at -450. The z of
			// -1 brings the image in front of the others.
			Vector3 imagePosition = new Vector3(cardImages.Count/2*images.cellWidth - offset, -250, -1);
			image.Scale(imagePosition);
		} else {
			// Clearing nextImage stops OnImageRestored from enlarging another image after a plain
			// click-to-close.
			nextImage = null;
			image.Restore();
		}
	}
	
	// what to do when an image is scaled
	void OnImageScaled(CardImage image) {
		// Turns off every other image's collider while one is enlarged. Images are matched by
		// name, which is their index.
		foreach (CardImage cardImage in cardImages) {
			if (cardImage.name != image.name) {
				cardImage.Enabled = false;
			}
		}
	}
	
	// what to do when an image is set back to its original size
	void OnImageRestored(CardImage image) {
		foreach (CardImage cardImage in cardImages) {
			cardImage.Enabled = true;
		}
		
		// if this animation we were checking more images move to them
		if (nextImage != null) {
			// This continues a swipe: the neighbour picked in OnImageDrag is enlarged only after
			// the current image has finished shrinking.
			OnImageClicked(nextImage);
		}
	}
	
	int GetImageIndex(CardImage image) {
		// Relies on the index name given in SetImages.
		return int.Parse(image.name);
	}
	
	// shows the card
	public void Show() {
		images.Reposition();
		dragPanel.transform.localPosition = panelPosition;
		dragPanel.clipRange = clipRange;
		
		// The description's drawn height is its relative size times its scale. Dragging is allowed
		// only when that height is taller than the clip height, which is 300 with the default
		// clipRange.
		float sizeDelta = description.relativeSize.y * description.transform.localScale.y;
		dragCollider.enabled = sizeDelta > dragPanel.clipRange.w;
		plantCategory.enabled = plant != null;
		plantInfo.SetActiveRecursively(plant != null);
		
		//enable social buttons
		audioButton.Enabled = true;
		btnFacebook.Enabled = true;
		btnTwitter.Enabled = true;
		
		// Fades the card from 0 to 1. OnShown runs when the tween completes.
		Tween.ValueTo(gameObject, 0, 1f, Constants.FadeTime, 0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnShown");
		
	}
	
	// hides the card
	public void Hide() {
		if (SoundManager.Instance.IsSpeaking) {
			SoundManager.Instance.Stop();
		}
		
		audioButton.Enabled = false;
		dragCollider.enabled = false;
		btnFacebook.Enabled = false;
		btnTwitter.Enabled = false;
		
		// Hide restores every image, so a pending nextImage must be dropped, or OnImageRestored
		// would enlarge it again.
		nextImage = null;
		
		foreach (CardImage cardImage in cardImages) {
			cardImage.Enabled = false;
			cardImage.Restore();
		}
		
		// Fades from 1 to 0. OnCardHidden then frees the textures and the image objects.
		Tween.ValueTo(gameObject, 1, 0, Constants.FadeTime, 0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnCardHidden");
	}
	
	// handle the display complete animation
	void OnShown() {
		
		//Google Analytics
		if (plant != null) {
			AppLogic.Instance.SendToGoogleAnalytics(AppLogic.AnalyticsType.Planta, plant.Id);
		} else {
			AppLogic.Instance.SendToGoogleAnalytics(AppLogic.AnalyticsType.Categoria, category.Id);
		}
		
		foreach (CardImage cardImage in cardImages) {
			cardImage.Enabled = true;
		}
	}
	
	// handle the controller hidden
	void OnCardHidden() {
		
		// Frees the textures of whichever item was shown, so they must be loaded again before a
		// later SetPlant or SetCategory.
		if (plant != null) {
			plant.UnloadImages();
		} else {
			category.UnloadImages();
		}
		
		foreach (CardImage cardImage in cardImages) {
			cardImage.Destroy();
		}
		
		// Clearing the list lets the same card be filled again by the next SetPlant or
		// SetCategory.
		cardImages.Clear();
		
		if (OnHidden != null) {
			OnHidden();
		}
	}
	
	// handle the alpha update event
	void OnAlphaUpdated(float value) {
		foreach (FadeWidget fw in widgets) {
			fw.Alpha = value;
		}
		
		// Without an argument, GetComponentsInChildren returns only active CardImages, so inactive
		// ones keep their previous alpha.
		foreach (CardImage cardImage in images.GetComponentsInChildren<CardImage>()) {
			cardImage.Alpha = value;
		}
	}
	
	void OnFacebookClick() {
		string title = string.Empty;
		SocialNetworkController.MessageType messageType;
		// Shares the plant title when a plant is shown and the category title otherwise. The
		// Twitter handler below follows the same rule.
		if (plant != null) {
			title = plant.Title;
			messageType = SocialNetworkController.MessageType.Plant;
		} else {
			title = category.Title;
			messageType = SocialNetworkController.MessageType.Category;
		}
		SocialNetworkController.Share(SocialNetworkController.Network.Facebook, messageType, title);
	}
	
	void OnTwitterClick() {
		string title = string.Empty;
		SocialNetworkController.MessageType messageType;
		if (plant != null) {
			title = plant.Title;
			messageType = SocialNetworkController.MessageType.Plant;
		} else {
			title = category.Title;
			messageType = SocialNetworkController.MessageType.Category;
		}
		SocialNetworkController.Share(SocialNetworkController.Network.Twitter, messageType, title);
	}
}
