/*
 * Slides a sign between a tracked spot, a card spot and two hidden spots, showing either a plant
 * or a category. A click on its button raises whichever event matches the item set last.
 * currentPosition records where the sign was sent, so Hide picks the matching hidden spot and
 * ShowCard knows whether to jump first. Init must run before clicks are passed on.
 */
using UnityEngine;

public class TrackedSign : MonoBehaviour {
	
	public GameObject sign;
	
	public enum Position {
		Tracked,
		TrackedHidden,
		Card,
		CardHidden
	}
	
	public Transform positionTracked;
	public Transform positionCard;
	
	public Transform positionHidden;
	public Transform positionCardHidden;
    
	public UILabel title;
	public UILabel subtitle;
	
	public Button btn;
	
	private Plant plant;
	private Category category;
	
	public delegate void PlantClickHandler(Plant plant);
	
	public event PlantClickHandler OnPlantClicked;
	
	public delegate void CategoryClickHandler(Category category);
	
	public event CategoryClickHandler OnCategoryClicked;
	
	public iTween.EaseType ease = iTween.EaseType.easeOutElastic;
	
	/// <summary>
	/// Starts as TrackedHidden, which ShowCard uses to decide whether to place the sign at the
	/// card's hidden spot first.
	/// </summary>
	private Position currentPosition = Position.TrackedHidden;
	
	public void Init() {
		btn.OnClicked += OnClick;
	}
	
	void OnClick() {
		// Plant and category exclude each other, because each setter clears the other; with no
		// listener for the matching event, the click does nothing.
		if(plant != null && OnPlantClicked != null) {
			OnPlantClicked(plant);
		}
		else if(category != null && OnCategoryClicked != null) {
			OnCategoryClicked(category);
		}
	}
	
	public void SetPlant(Plant plant) {
		this.plant = plant;
		category = null;
		
		title.text = plant.Title;
		subtitle.text = plant.LatinTitle;
	}

	public void SetCategory(Category category) {
		plant = null;
		this.category = category;

		title.text = category.Title;
		// Categories have no Latin title, so the subtitle is cleared.
		subtitle.text = string.Empty;
	}
	
	public void Show() {
		currentPosition = Position.Tracked;
		Tween.MoveTo(sign,
			positionTracked.localPosition,
			Constants.TrackedSignMoveTime,
			0, 0, true,
			iTween.LoopType.none,
			ease, null, string.Empty, null, string.Empty, null, string.Empty);
	}
    
	public void ShowCard() {
		if(currentPosition == Position.TrackedHidden) {
			// Coming from hidden, the sign jumps to the card's hidden spot so it slides in from
			// there; from Tracked, it moves straight from where it is.
			sign.transform.localPosition = positionCardHidden.localPosition;
		}
		
		currentPosition = Position.Card;
		Tween.MoveTo(sign,
			positionCard.localPosition,
			Constants.TrackedSignMoveTime,
			0, 0, true,
			iTween.LoopType.none,
			ease, null, string.Empty, null, string.Empty, null, string.Empty);
	}
	
	public void Hide() {
		if(currentPosition == Position.Card) {
			// After the card slides out, GotoInitialPosition moves it to the tracked hidden spot,
			// so a later Show slides in from there.
			Tween.MoveTo(sign,
				positionCardHidden.localPosition,
				Constants.TrackedSignMoveTime,
				0, 0, true,
				iTween.LoopType.none,
				ease, null, string.Empty, null, string.Empty, gameObject, "GotoInitialPosition");
		}
		else if(currentPosition == Position.Tracked) {
			Tween.MoveTo(sign,
				positionHidden.localPosition,
				Constants.TrackedSignMoveTime,
				0, 0, true,
				iTween.LoopType.none,
				ease, null, string.Empty, null, string.Empty, null, string.Empty);
		}
		
		// Set at once, before any move ends, so a ShowCard called during the slide-out makes the
		// sign jump to the card's hidden spot.
		currentPosition = Position.TrackedHidden;
	}
	
	void GotoInitialPosition() {
		sign.transform.localPosition = positionHidden.localPosition;
		currentPosition = Position.TrackedHidden;
	}
}
