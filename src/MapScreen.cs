/*
 * Init builds one map marker per plant and per category, keyed by id, and wires their clicks. Show
 * and Hide fade the map widgets and slide the title in and out; Hide raises OnMapHidden once the
 * title's move ends. When zoomed, a marker click shows the shared MapPoiLabel above it. If the
 * label is already visible, it is hidden first and the click is replayed from the hide callback
 * through nextGo. SetScale tweens the draggable layer's scale and counter-scales the markers. Init
 * must run before the other methods, since pois and widgets are created there.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapScreen : MonoBehaviour {

	/// <summary>
	/// Entries are assigned by indexer, so a category sharing an id with a plant replaces the
	/// plant's entry, although both markers are instantiated.
	/// </summary>
	private Dictionary<string, MapPoiSelectedBehaviour> pois;
	public Transform poisParent;
	
	public GameObject poiPrefab;
	
	private Vector3 titleHidePos = new Vector3(0, 175, 0);
	
	public GameObject title;
	
	public GameObject map;
	
	public UITexture background;
	
	private UIWidget[] widgets;

	public UIPanel mapRoot;
	public UIDraggablePanel draggablePanel;
	
	public MapScaler draggableScale;
	
	public MapPoiLabel mapPoiLabel;
	
	public event System.Action OnMapHidden;
	
	public void Init() {
		pois = new Dictionary<string, MapPoiSelectedBehaviour>();
		
		GameObject newGo;

		foreach(Plant p in DataManager.Instance.Plants) {
			newGo = Instantiate(poiPrefab) as GameObject;
			newGo.name = p.Id;
			newGo.transform.parent = poisParent;
			newGo.transform.localScale = new Vector3(1, 1, 1);
			// Y is negated so that a larger MapPositionY in the data places the marker lower,
			// because Unity's Y axis points up.
			newGo.transform.localPosition = new Vector3(p.MapPositionX, -p.MapPositionY, 0);

			pois[p.Id] = newGo.GetComponent<MapPoiSelectedBehaviour>();
			pois[p.Id].OnClicked += OnPoiClicked;
			
			newGo.SetActiveRecursively(false);
		}
		
		foreach(Category c in DataManager.Instance.Categories) {
			newGo = Instantiate(poiPrefab) as GameObject;
			newGo.name = c.Id;
			newGo.transform.parent = poisParent;
			newGo.transform.localScale = new Vector3(1, 1, 1);
			newGo.transform.localPosition = new Vector3(c.MapPositionX, -c.MapPositionY, 0);
			
			pois[c.Id] = newGo.GetComponent<MapPoiSelectedBehaviour>();
			pois[c.Id].OnClicked += OnPoiClicked;

			newGo.SetActiveRecursively(false);
		}
		
		// The map can't be dragged or zoomed until Show enables these.
		draggablePanel.enabled = false;
		draggableScale.collider.enabled = false;
		draggableScale.enabled = false;
		
		// The true argument includes inactive children, so widgets hidden at this point still take
		// part in later fades.
		widgets = map.GetComponentsInChildren<UIWidget>(true);
		
		OnAlphaUpdated(0);
	}
	
	/// <summary>
	/// Holds the marker whose click waits for the label to finish hiding; ShowNextPoi replays the
	/// click and then clears it.
	/// </summary>
	GameObject nextGo;
	
	void OnPoiClicked(GameObject go) {
		// At normal scale, marker clicks do nothing; labels appear only while zoomed.
		if(draggableScale.state == MapScaler.State.Zoom) {
			Plant plant = DataManager.Instance.GetPlantForId(go.name);
			// Both are looked up by the same id; if both exist, the plant is the one shown.
			Category category = DataManager.Instance.GetCategoryForId(go.name);
			
			if(!mapPoiLabel.Visible) {
				// The label is placed 50 units above the marker and keeps its own z.
				mapPoiLabel.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y + 50, mapPoiLabel.transform.localPosition.z);
				
				if(plant != null) {
					mapPoiLabel.Show(plant);
				}
				else {
					mapPoiLabel.Show(category);
				}
			}
			else {
				nextGo = go;
				// Once hidden, the replayed click finds the label not visible and shows it for the
				// new marker.
				mapPoiLabel.Hide(ShowNextPoi);
			}
		}
	}
	
	void ShowNextPoi() {
		OnPoiClicked(nextGo);
		nextGo = null;
	}
	
	public void SelectPoi(string id) {
		foreach(KeyValuePair<string, MapPoiSelectedBehaviour> entry in pois) {
			entry.Value.Selected = entry.Key == id;
		}
	}
	
	void OnAlphaUpdated(float value) {
		foreach(UIWidget widget in widgets) {
			// Widgets that belong to the label are skipped, so the map fade doesn't change the
			// label's own visibility.
			if(!mapPoiLabel.ContainsWidget(widget)) {
				widget.alpha = value;
			}
		}
		
		// The background reaches only half opacity; a value of 1 gives 0.5.
		background.alpha = 0.5f * value;
	}
	
	public void Show() {
		draggablePanel.enabled = true;
		draggableScale.collider.enabled = true;
		draggableScale.enabled = true;

		title.transform.localPosition = titleHidePos;
		// SetScale runs while state still holds the old value, so a map left zoomed also recenters
		// its panel before state is reset to Normal.
		SetScale(1);
		draggableScale.state = MapScaler.State.Normal;
		
		Tween.MoveTo(title,
			Vector3.zero,
			Constants.MapAnimationTime,
			0, 0, true,
			iTween.LoopType.none,
			iTween.EaseType.easeOutElastic, null, string.Empty, null, string.Empty, null, string.Empty);
		
		Tween.ValueTo(gameObject,
			0, 1,
			Constants.MapAnimationTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, string.Empty);
	}
	
	public void Hide() {
		draggablePanel.enabled = false;
		draggableScale.collider.enabled = false;
		draggableScale.enabled = false;
		
		if(mapPoiLabel.Visible) {
			// Passing a null callback means no click is replayed after this hide.
			mapPoiLabel.Hide(null);
		}

		Tween.MoveTo(title,
			titleHidePos,
			Constants.MapAnimationTime,
			0, 0, true,
			iTween.LoopType.none,
			iTween.EaseType.easeOutElastic, null, string.Empty, null, string.Empty, gameObject, "OnHidden");
		
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.MapAnimationTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, string.Empty);
	}
	
	void OnHidden() {
		if(OnMapHidden != null) {
			OnMapHidden();
		}
	}
	
	public void SetScale(float scale) {
		// Tweens from the current x scale to the target over one second, and OnScaleChanged
		// applies each step.
		Tween.ValueTo(gameObject,
			draggableScale.transform.localScale.x, scale,
			1,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnScaleChanged", null, string.Empty);
		
		// Only when zooming out from Zoom: the panel moves back to the origin and both clip
		// offsets tween to 0, which undoes any dragging.
		if(scale == 1 && draggableScale.state == MapScaler.State.Zoom) {
			Tween.MoveTo(mapRoot.gameObject,
				new Vector3(0, 0, mapRoot.gameObject.transform.localPosition.z),
				1,
				0, 0, true,
				iTween.LoopType.none,
				iTween.EaseType.linear, null, string.Empty, null, string.Empty, null, string.Empty);
			
			Tween.ValueTo(gameObject,
				mapRoot.clipRange.x, 0,
				1,
				0, 0,
				iTween.LoopType.none,
				iTween.EaseType.linear, null, string.Empty, null, "OnClippingXUpdated", null, string.Empty);
			
			Tween.ValueTo(gameObject,
				mapRoot.clipRange.y, 0,
				1,
				0, 0,
				iTween.LoopType.none,
				iTween.EaseType.linear, null, string.Empty, null, "OnClippingYUpdated", null, string.Empty);
		}
	}
	
	void OnClippingXUpdated(float value) {
		mapRoot.clipRange = new Vector4(value,
			mapRoot.clipRange.y,
			mapRoot.clipRange.z,
			mapRoot.clipRange.w);
	}
	
	void OnClippingYUpdated(float value) {
		mapRoot.clipRange = new Vector4(mapRoot.clipRange.x,
			value,
			mapRoot.clipRange.z,
			mapRoot.clipRange.w);
	}
	
	void OnScaleChanged(float value) {
		// Any SpringPanel on mapRoot is removed at each step so it doesn't keep moving the panel
		// while it scales.
		Destroy(mapRoot.GetComponent<SpringPanel>());
		draggableScale.transform.localScale = new Vector3(value, value, 1);
		
		foreach(KeyValuePair<string, MapPoiSelectedBehaviour> entry in pois) {
			// Markers get the inverse scale so they keep their on-screen size; at value 2 each
			// marker gets 0.5.
			entry.Value.transform.localScale = new Vector3(1f / value, 1f / value, 1);
		}
	}
}
