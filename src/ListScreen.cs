/*
 * Builds a carousel of category tiles and, below it, a carousel of the plants in the centred
 * category. Both are laid out on UIGrids, with the centred element at index Count / 2 of its list.
 * Init creates the tiles once. Show slides the title in, and its tween callback starts loading
 * plants. A category drag or click rotates the tile list, then loads the new category's plants.
 * Plants load one at a time: SetCategoryPlants creates one ListPlant, and its loaded callback
 * calls SetCategoryPlants again until the category is complete, with a progress sprite spinning
 * meanwhile. OnAllPlantsLoaded holds what runs once loading ends, so it must be set before each
 * load starts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListScreen : MonoBehaviour {

	public delegate void ScreenHideHandler();
	public event ScreenHideHandler OnListHidden;

	public GameObject categoryPrefab;
	public GameObject plantPrefab;
	public UIGrid categories;
	public ListCategoriesController categoriesCarrouselController;
	public ListPlantsController plantsCarrouselController;
	public UIGrid plants;
	public GameObject title;
	public GameObject categoriesRoot;
	public GameObject plantsRoot;
	public Button btnFacebook;
	public Button btnTwitter;
	public UISprite progressSprite;
	public UILabel progressLabel;
	public bool clonePlants;

	/// <summary>
	/// Category tiles in on-screen order, left to right. The tile at Count / 2 is the centred one,
	/// and each tile's name keeps its index into the category list without its first entry.
	/// </summary>
	private List<GameObject> categoriesGo;
	/// <summary>
	/// True from the start of a category move until OnDragEnded; further drags and clicks are
	/// ignored meanwhile.
	/// </summary>
	private bool draggingCategories;
	/// <summary>
	/// Plant objects of the current category in on-screen order, clones included. Its count drives
	/// the loading progress and picks the next plant to load.
	/// </summary>
	private List<GameObject> categoryPlants;
	/// <summary>
	/// Index of the centred category in the category list without its first entry.
	/// </summary>
	private int currentCategory;
	/// <summary>
	/// Runs once every plant of a category is loaded: ShowInterface after Show, EnableColliders
	/// after a category move.
	/// </summary>
	private Action OnAllPlantsLoaded;
	private Timer progressTimer;

	public void Init() {

		btnFacebook.OnClicked += OnFacebookClick;
		btnFacebook.Enabled = false;
		btnTwitter.OnClicked += OnTwitterClick;
		btnTwitter.Enabled = false;

		categoriesGo = new List<GameObject>();
		categoryPlants = new List<GameObject>();

		List<Category> list = new List<Category>(DataManager.Instance.Categories);
		list.RemoveAt(0); // Always delete the initial "all" category

		for (int t = 0; t < list.Count; t++) {
			GameObject cat = Instantiate(categoryPrefab) as GameObject;
			Vector3 scale = cat.transform.localScale;
			cat.transform.parent = categories.transform;
			cat.transform.localScale = scale;
			// The name stores the tile's index so OnLanguageChanged and OnListCategoryClicked can
			// find its category after the list has been rotated.
			cat.name = t.ToString();
			cat.GetComponentInChildren<UILabel>().text = list[t].Title;
			categoriesGo.Add(cat);
			// Only the middle tile is fully opaque; with 5 categories, tile 2 is at alpha 1 and
			// the rest at 0.5.
			cat.GetComponentInChildren<UIWidget>().alpha = t == (list.Count / 2) ? 1 : 0.5f;
		}

		categories.Reposition();
		float offset = 0;
		if (list.Count % 2 == 0) {
			offset = -categories.cellWidth / 2;
		}
		// Shifts the grid so tile Count / 2 sits at the origin, with cells cellWidth apart from
		// the grid origin. With 5 tiles and cellWidth 100, the grid goes to (-500 + 100) / 2 =
		// -200, putting tile 2 at 0. With 4 tiles, the extra -50 also gives -200, again putting
		// tile 2 at 0.
		categories.transform.localPosition = new Vector3((-list.Count * categories.cellWidth + categories.cellWidth) / 2 + offset, categories.transform.localPosition.y, categories.transform.localPosition.z);

		categoriesCarrouselController.OnCarruselDrag += OnCategoriesCarrouselDrag;
		categoriesCarrouselController.OnListCategoryClicked += OnListCategoryClicked;

		plantsCarrouselController.OnCarrouselDrag += OnPlantsCarrouselDrag;
		plantsCarrouselController.OnCarrouselTransition += OnPlantsCarrouselTransition;
		plantsCarrouselController.OnCarrouselDragFinished += OnPlantsCarrouselDragFinished;
		plantsCarrouselController.OnListPlantClicked += OnListPlantClicked;

		// list.Count / 2 is integer division before CeilToInt, so this is the same middle index
		// highlighted above.
		currentCategory = Mathf.CeilToInt(list.Count / 2);
		// Both carousels stay disabled until Show.
		categoriesCarrouselController.Enabled = false;
		plantsCarrouselController.Enabled = false;

		title.transform.localPosition = new Vector3(0, 175, 0f);
		progressLabel.alpha = 0;
		progressSprite.alpha = 0;

		progressTimer = gameObject.AddComponent<Timer>();
		progressTimer.startAutomatically = false;
		// The timer is not subscribed here; OnProgressTimer is attached when a load starts and
		// detached when it ends.
		progressTimer.repeatRate = Constants.LoadingProgressTime;
	}

	private void OnProgressTimer() {
		// Turns the spinner 36 degrees per tick, a full turn every ten ticks.
		progressSprite.transform.localRotation = Quaternion.Euler(0f, 0f, progressSprite.transform.localRotation.eulerAngles.z - 36f);
	}

	public void OnLanguageChanged() {
		List<Category> list = new List<Category>(DataManager.Instance.Categories);
		list.RemoveAt(0); // Always delete the initial "all" category

		for (int t = 0; t < categoriesGo.Count; t++) {
			// Looks up each tile by the index stored in its name, since categoriesGo has been
			// rotated and list position no longer matches.
			categoriesGo[t].GetComponentInChildren<UILabel>().text = list[int.Parse(categoriesGo[t].name)].Title;
		}
	}

	public void Show() {

		// Starts the categories root off to the right by half the tile count plus two cells, times
		// the root's scale, so ShowInterface can slide it in to zero.
		float leftPosition = (categoriesGo.Count / 2 + 2) * categories.cellWidth;
		float offsetCategoriesX = leftPosition * categoriesRoot.transform.localScale.x;
		categoriesRoot.transform.localPosition = new Vector3(offsetCategoriesX, 0f, 0f);

		plantsRoot.transform.localPosition = Vector3.zero;

		btnFacebook.Enabled = true;
		btnTwitter.Enabled = true;

		categoriesCarrouselController.Enabled = true;
		plantsCarrouselController.Enabled = true;
		OnAllPlantsLoaded = ShowInterface;
		// Plants stay invisible at zero scale until OnPlantLoaded has positioned them all.
		this.plants.transform.localScale = Vector3.zero;
		// When the title tween ends, iTween calls OnCartelShown on this object, which starts
		// loading plants.
		Tween.MoveTo(title, Vector3.zero, Constants.ListScreenAnimationTime, 0f, 0f, true, iTween.LoopType.none, iTween.EaseType.easeOutElastic, null, string.Empty, null, string.Empty, gameObject, "OnCartelShown");
	}

	private void OnCartelShown() {

		progressLabel.alpha = 1f;
		progressSprite.alpha = 1f;
		progressLabel.text = "0%";
		progressTimer.OnTimer += OnProgressTimer;
		progressTimer.StartTimer();

		//Remove plants before loading new category
		RemoveCategoryPlants();

		//Load category plants
		SetCategoryPlants();
	}

	public void Hide() {

		btnFacebook.Enabled = false;
		btnTwitter.Enabled = false;

		categoriesCarrouselController.Enabled = false;
		plantsCarrouselController.Enabled = false;

		// Same offscreen position that Show uses, so the categories slide back where they came
		// from.
		float offsetCategoriesX = (categoriesGo.Count / 2 + 2) * categories.cellWidth * this.categoriesRoot.transform.localScale.x;

		Tween.MoveTo(categoriesRoot, new Vector3(offsetCategoriesX, 0f, 0f), Constants.ListScreenAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);

		// Moves the plants left by half their count plus three cells; 4 plants of width 100 go to
		// -500.
		float offsetPlantsX = -(categoryPlants.Count / 2 + 3) * plants.cellWidth;

		Tween.MoveTo(plantsRoot, new Vector3(offsetPlantsX, 0f, 0f), Constants.ListScreenAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);

		// OnScreenHidden runs only after this title tween ends, and it raises OnListHidden.
		Tween.MoveTo(title, new Vector3(0f, 175f), Constants.ListScreenAnimationTime, 0f, 0f, true, iTween.LoopType.none, iTween.EaseType.easeOutElastic, null, string.Empty, null, string.Empty, gameObject, "OnScreenHidden");
	}

	private void OnScreenHidden() {
		if (OnListHidden != null) {
			OnListHidden();
		}
	}

	private void ShowInterface() {
		Tween.MoveTo(categoriesRoot, Vector3.zero, Constants.ListScreenAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);
	}

	#region Categories methods

	public enum CarruselDirection {
		Left,
		Right
	}

	public delegate void DragElementTransitionHandler(CarruselDirection direction, int ammount = 1);
	public delegate void ListClickHandler(GameObject listPlant);

	/// <summary>
	/// Rotates the category carousel by ammount steps and reloads plants. Left moves the grid one
	/// cell left per step and advances currentCategory; Right does the reverse.
	/// </summary>
	private void OnCategoriesCarrouselDrag(CarruselDirection direction, int ammount = 1) {
		if (!this.draggingCategories) {
			categoriesCarrouselController.Enabled = false;
			plantsCarrouselController.Enabled = false;
			// Dims the centre tile before the rotation. After SwapCategories, the same index holds
			// the new centre tile, which is brightened below.
			TweenAlpha.Begin(categoriesGo[categoriesGo.Count / 2], Constants.CarrouselAnimationTime, 0.5f);

			progressLabel.alpha = 1f;
			progressSprite.alpha = 1f;
			progressLabel.text = "0%";
			progressTimer.OnTimer += OnProgressTimer;
			// This subscription pairs with the unsubscribe in SetCategoryPlants or OnPlantLoaded
			// once loading ends.
			progressTimer.StartTimer();

			//Remove plants before loading new category
			RemoveCategoryPlants();

			draggingCategories = true;
			for (int t = 0; t < ammount; t++) {
				SwapCategories(direction);
			}

			float offset = ((direction == CarruselDirection.Left ? -categories.cellWidth : categories.cellWidth) * ammount);
			// OnDragEnded is called by message when the slide finishes; loading of the new plants
			// waits until then.
			Tween.MoveTo(categories.gameObject, categories.transform.localPosition + new Vector3(offset, 0, 0), Constants.CarrouselAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, gameObject, "OnDragEnded");
			TweenAlpha.Begin(categoriesGo[categoriesGo.Count / 2], Constants.CarrouselAnimationTime, 1);
		}
	}

	private void OnDragEnded() {
		// Controllers disabled at the start of the move are re-enabled only after the new
		// category's plants have all loaded.
		OnAllPlantsLoaded = EnableColliders;
		plants.transform.localScale = Vector3.zero;
		//Load plants of the new category
		SetCategoryPlants();
		draggingCategories = false;
	}

	private void EnableColliders() {
		categoriesCarrouselController.Enabled = true;
		plantsCarrouselController.Enabled = true;
	}

	/// <summary>
	/// Moves the outermost tile to the other end so the strip seems endless while categoriesGo
	/// stays in screen order. Left: the first tile is placed one cell past the last and appended,
	/// and currentCategory goes forward with wrap, so 4 of 5 becomes 0. Right: the last tile is
	/// placed one cell before the first and inserted at the front, and currentCategory goes back, 0
	/// becoming Count - 1.
	/// </summary>
	private void SwapCategories(CarruselDirection direction) {
		GameObject categorySwapped;
		if (direction == CarruselDirection.Left) {
			categorySwapped = categoriesGo[0];
			categorySwapped.transform.localPosition = categoriesGo[categoriesGo.Count - 1].transform.localPosition + new Vector3(categories.cellWidth, 0, 0);
			categoriesGo.RemoveAt(0);
			categoriesGo.Add(categorySwapped);

			List<Category> list = new List<Category>(DataManager.Instance.Categories);
			// Delete the initial "all" category
			list.RemoveAt(0);

			currentCategory = (currentCategory + 1) % list.Count; 
		} else {
			categorySwapped = categoriesGo[categoriesGo.Count - 1];
			categorySwapped.transform.localPosition = categoriesGo[0].transform.localPosition - new Vector3(categories.cellWidth, 0, 0);
			categoriesGo.RemoveAt(categoriesGo.Count - 1);
			categoriesGo.Insert(0, categorySwapped);

			currentCategory--;
			if (currentCategory < 0) {
				List<Category> list = new List<Category>(DataManager.Instance.Categories);
				// Delete the initial "all" category
				list.RemoveAt(0);
				currentCategory = list.Count - 1;
			}
		}
	}

	private void OnListCategoryClicked(GameObject category) {
		if (draggingCategories) {
			return;
		}
		
		// The tile's name is its category index, whatever its current place.
		int index = int.Parse(category.name);

		if (index != currentCategory) {
			CarruselDirection direction;

			// Compare if next next's click, counting across the wrap point e.g. currentCategory = 3,
			// click = 0 of 5
			// ... 1 2 3 4 0 1 ...
			if ((index - currentCategory + categoriesGo.Count) % categoriesGo.Count <= 2) {
				direction = CarruselDirection.Left;
			} else {
				direction = CarruselDirection.Right;
			}

			// Get the ammount of elements that have to be swaped
			int ammount = Math.Abs(currentCategory - index);
			if (ammount == categoriesGo.Count - 1) {
				ammount = 1;
			} else if (ammount == categoriesGo.Count - 2) {
				ammount = 2;
			}

			OnCategoriesCarrouselDrag(direction, ammount);
		} else {
			// Show category
			List<Category> list = new List<Category>(DataManager.Instance.Categories);
			// Delete the initial "all" category
			list.RemoveAt(0);

			// A click on the centred tile opens its category card instead of rotating.
			AppLogic.Instance.ui.ShowCardFromList(list[currentCategory]);
		}
	}

	#endregion

	#region Plants methods

	public delegate void DragHandler(float delta);
	public delegate void DragStopHandler();

	private void OnPlantsCarrouselDrag(float delta) {
		// The strip follows the finger directly; snapping happens in
		// OnPlantsCarrouselDragFinished.
		plants.transform.localPosition += new Vector3(delta, 0, 0);
	}

	private void OnPlantsCarrouselTransition(CarruselDirection direction, int ammount = 1) {
		if (clonePlants) {
			// Without clones the list is finite, so no recycling happens.
			SwapPlants(direction);
		}
	}

	/// <summary>
	/// Snaps the plant strip to a whole cell. Right rounds up and Left rounds down: with x = -250
	/// and cellWidth 100, Right gives -200 and Left -300.
	/// </summary>
	private void OnPlantsCarrouselDragFinished(CarruselDirection direction, int ammount = 1) {
		int localPositionX = (int)plants.transform.localPosition.x;
		float offset;
		if (direction == CarruselDirection.Right) {
			offset = Mathf.CeilToInt(localPositionX / plants.cellWidth) * plants.cellWidth;
		} else {
			offset = Mathf.FloorToInt(localPositionX / plants.cellWidth) * plants.cellWidth;
		}

		// Without clones the strip is clamped between x = 0, first plant at the origin, and
		// -(Count - 1) * cellWidth, last plant at the origin.
		if (!clonePlants) {
			if (offset > 0) {
				offset = 0;
			} else if (offset < -(plants.cellWidth * (categoryPlants.Count - 1))) {
				offset = -plants.cellWidth * (categoryPlants.Count - 1);
			}
		}

		Tween.MoveTo(plants.gameObject, new Vector3(offset, 0, 0), Constants.CarrouselAnimationTime, 0, 0, true, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);
		// Tells the controller how far the snap moves the strip, measured before the tween starts.
		plantsCarrouselController.AddDelta(offset - plants.transform.localPosition.x);
	}

	/// <summary>
	/// Same recycling as SwapCategories, applied to plant objects, with no index to update.
	/// </summary>
	private void SwapPlants(CarruselDirection direction) {
		GameObject plantSwapped;
		if (direction == CarruselDirection.Left) {
			plantSwapped = categoryPlants[0].gameObject;
			plantSwapped.transform.localPosition = categoryPlants[categoryPlants.Count - 1].transform.localPosition + new Vector3(plants.cellWidth, 0, 0);
			categoryPlants.RemoveAt(0);
			categoryPlants.Add(plantSwapped);
		} else {
			plantSwapped = categoryPlants[categoryPlants.Count - 1];
			plantSwapped.transform.localPosition = categoryPlants[0].transform.localPosition - new Vector3(plants.cellWidth, 0, 0);
			categoryPlants.RemoveAt(categoryPlants.Count - 1);
			categoryPlants.Insert(0, plantSwapped);
		}
	}

	private void RemoveCategoryPlants() {
		foreach (GameObject plant in categoryPlants) {
			// Each ListPlant handles its own destruction. The list is then emptied, so progress
			// and loading restart from zero.
			plant.GetComponent<ListPlant>().Destroy();
		}		
		this.categoryPlants.Clear();
	}

	private void SetCategoryPlants() {
		List<Category> list = new List<Category>(DataManager.Instance.Categories);
		// Delete the initial "all" category
		list.RemoveAt(0);

		if (list[currentCategory].Plants.Count == 0) { // We don't have a plant to load
			// Empty category: loading ends at once, and the completion action still runs so the
			// interface is shown or re-enabled.
			progressLabel.alpha = 0;
			progressSprite.alpha = 0;
			progressTimer.OnTimer -= OnProgressTimer;
			progressTimer.StopTimer();
			if (OnAllPlantsLoaded != null) {
				OnAllPlantsLoaded();
			}
		} else if (list[currentCategory].Plants.Count > categoryPlants.Count) { // Only load if we have at least one more plant to load
			GameObject plant = Instantiate(plantPrefab) as GameObject;
			plant.transform.parent = this.plants.transform;
			plant.transform.localPosition = Vector3.zero;
			plant.transform.localScale = new Vector3(1, 1, 1);
			ListPlant listPlant = plant.GetComponent<ListPlant>();
			// The object is added before SetPlant, so Count - 1 is its index into the category's
			// plants.
			this.categoryPlants.Add(plant);

			// OnPlantLoaded continues the chain, so only one plant loads at a time.
			listPlant.OnPlantLoaded += OnPlantLoaded;
			listPlant.SetPlant(list[currentCategory].Plants[this.categoryPlants.Count - 1]);
		}
	}

	private void OnPlantLoaded(ListPlant listPlant) {
		listPlant.OnPlantLoaded -= OnPlantLoaded;

		List<Category> list = new List<Category>(DataManager.Instance.Categories);
		// Delete the initial "all" category
		list.RemoveAt(0);

		// Progress is loaded plants over total: 3 of 4 shows 75%.
		progressLabel.text = string.Format("{0:##0}%", ((float)categoryPlants.Count / list[currentCategory].Plants.Count) * 100f);

		// Load the next plant
		if (categoryPlants.Count == list[currentCategory].Plants.Count) {
			// Cloning happens only after the real plants are all in, and only while the count is
			// under the limit.
			if (clonePlants && categoryPlants.Count < Constants.ListCloneLimit) {
				// We have to clone the plants to have infinite scroll
				ClonePlants();
			}
			plants.Reposition();
			// Centres plant Count / 2 at the origin: 3 plants of width 100 give -(300 - 100) / 2 =
			// -100, and 4 give -200.
			float offset = (categoryPlants.Count % 2 == 1) ? plants.cellWidth : 0f;
			plants.transform.localPosition = new Vector3(-(plants.cellWidth * categoryPlants.Count - offset) / 2, plants.transform.localPosition.y, plants.transform.localPosition.z);
			// Restoring the scale reveals the strip hidden in Show or OnDragEnded.
			plants.transform.localScale = new Vector3(1, 1, 1);


			progressLabel.alpha = 0;
			progressSprite.alpha = 0;
			progressTimer.OnTimer -= OnProgressTimer;
			progressTimer.StopTimer();
			if (OnAllPlantsLoaded != null) {
				OnAllPlantsLoaded();
			}
		} else {
			// Not done yet, so create and load the next plant.
			SetCategoryPlants();
		}
	}

	private void ClonePlants() {
		// Integer division: a limit of 10 with 3 plants gives 3 passes, ending with 12 plants.
		int clones = Constants.ListCloneLimit / categoryPlants.Count;

		int t = categoryPlants.Count;
		for (int k = 0; k < clones; k++) {
			for (int i = 0; i < t; i++) {
				// Only the first t entries, the originals, are copied. Clones get their plant set
				// directly and no loaded handler, so they add no progress.
				GameObject plant = Instantiate(categoryPlants[i].gameObject) as GameObject;
				plant.transform.parent = this.plants.transform;
				plant.transform.localPosition = Vector3.zero;
				plant.transform.localScale = new Vector3(1, 1, 1);
				ListPlant listPlant = plant.GetComponent<ListPlant>();
				this.categoryPlants.Add(plant);

				listPlant.SetPlant(categoryPlants[i].GetComponent<ListPlant>().plant);
			}
		}
	}

	private void OnListPlantClicked(GameObject plant) {
		float xPos = (plant.transform.localPosition + plant.transform.parent.localPosition).x;
		// Only plants within two cells of the centre open a card, judged by their position plus
		// the strip's offset.
		if (Mathf.Abs(xPos) < plants.cellWidth * 2) {
			ListPlant listPlant = plant.GetComponent<ListPlant>();
			AppLogic.Instance.ui.ShowCardFromList(listPlant.plant);
		}
	}

	#endregion
	
	
	private void OnFacebookClick() {
		// Shares the label text of the centred tile, in the current language.
		string name = categoriesGo[categoriesGo.Count / 2].GetComponentInChildren<UILabel>().text;
		SocialNetworkController.Share(SocialNetworkController.Network.Facebook, SocialNetworkController.MessageType.Category, name);
	}

	private void OnTwitterClick() {
		string name = categoriesGo[categoriesGo.Count / 2].GetComponentInChildren<UILabel>().text;
		SocialNetworkController.Share(SocialNetworkController.Network.Twitter, SocialNetworkController.MessageType.Category, name);
	}
}
