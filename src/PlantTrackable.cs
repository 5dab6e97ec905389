/*
 * Shows a clickable sign on a detected image target and passes found and lost events to AppLogic,
 * using the trackable name as the id. A click hides the help and opens the card for the matching
 * plant or category.
 */
using UnityEngine;

public class PlantTrackable : BaseTrackableHandler
{
	
	string id;
	UISprite sprite;
	Button button;

	protected override void OnTracked() {
		if( sprite != null ) sprite.enabled = true;
		button.Enabled = true;
		AppLogic.Instance.OnTracked( id );
	}

	protected override void OnLost() {
		if( sprite != null ) sprite.enabled = false;
		if( button != null ) button.Enabled = false;
		AppLogic.Instance.OnLost();
	}

	private void Start () {
		base.Start();
		sprite = GetComponentInChildren<UISprite>();
		sprite.enabled = false;
		id = GetComponent<ImageTargetBehaviour>().TrackableName;
		button = sprite.gameObject.AddComponent<Button>();
		button.OnClicked += OnClicked;
		// The button starts disabled and is enabled only while the target is tracked.
		button.Enabled = false;
	}

	void OnClicked() {
		AppLogic.Instance.ui.main.HideHelp();
        if(AppLogic.Instance.TrackedIsPlant( id ) ) {
            AppLogic.Instance.ui.ShowCard( DataManager.Instance.GetPlantForTrackerId( id ) );
        }else{
            AppLogic.Instance.ui.ShowCard( DataManager.Instance.GetCategoryForTrackerId( id ) );
        }
	}
}
