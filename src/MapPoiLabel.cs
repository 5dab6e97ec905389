/*
 * Shows a tappable label for a plant or a category on the map, fading it in and hiding it after a
 * one-shot timer or when tapped. A tap hides it and opens the card for whichever of plant or
 * category was last shown. The collider is enabled only while the label is shown.
 */
using System;
using UnityEngine;

public class MapPoiLabel : MonoBehaviour {
	public UILabel label;
	public UIWidget[] widgets;

	public bool Visible {
		get {
			// Judged by the first widget only; OnAlphaUpdated gives all widgets the same alpha.
			return widgets[0].alpha != 0f;
		}
	}

	private Action OnHidden;
	private Plant plant;
	private Category category;
	private Timer timer;

	private void Start() {
		timer = gameObject.AddComponent<Timer>();
		timer.startAutomatically = false;
		timer.repeatRate = Constants.MapLabelTimer;
		timer.repeatTimes = 1;
		timer.OnComplete += OnTimer;

		collider.enabled = false;

		OnAlphaUpdated(0f);
	}

	private void OnClick() {
		Hide();

		if (plant != null) {
			AppLogic.Instance.ui.ShowCardFromMap(plant);
		} else {
			AppLogic.Instance.ui.ShowCardFromMap(category);
		}
	}

	public bool ContainsWidget(UIWidget widget) {
		foreach (UIWidget w in widgets) {
			if (w == widget)
				return true;
		}
		return false;
	}

	public void Show(Plant plant) {
		this.plant = plant;
		// Clearing the other item lets OnClick open the right card.
		category = null;
		Show(plant.Title[LocaleManager.CurrentLanguage]);
	}

	public void Show(Category category) {
		this.plant = null;
		this.category = category;
		Show(category.Title[LocaleManager.CurrentLanguage]);
	}


	private void Show(string text) {
		this.label.text = text;
		collider.enabled = true;
		// The hide timer starts only once the fade-in has finished.
		Tween.ValueTo(gameObject, 0f, 1f, Constants.FadeTime, 0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "StartTimer");
	}

	public void Hide(Action onHidden = null) {
		StopTimer();
		OnHidden = onHidden;
		collider.enabled = false;
		Tween.ValueTo(gameObject, 1f, 0f, Constants.FadeTime, 0, 0, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnLabelHidden");
	}

	private void OnLabelHidden() {
		if (OnHidden != null) {
			// The callback runs once and is cleared, so a later Hide without one calls nothing.
			OnHidden();
			OnHidden = null;
		}
	}

	private void OnAlphaUpdated(float value) {
		foreach (UIWidget w in widgets) {
			w.alpha = value;
		}
	}

	private void OnDisable() {
		collider.enabled = false;
	}

	private void StartTimer() {
		timer.StartTimer();
	}

	private void StopTimer() {
		timer.StopTimer();
	}

	private void OnTimer() {
		Hide();
	}

}
