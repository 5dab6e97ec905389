/*
 * Fades the list, map and close buttons in and out, enabling them only after a fade-in. For the
 * Pro version it also shows a help label at half opacity. Poll mode swaps the map button's icon
 * for the ok icon, hides the list button, and keeps later fades off the map button's widgets.
 */
using UnityEngine;

public class MainInterface : MonoBehaviour {

	/// <summary>
	/// These must be assigned before Init, which adds their current values to the buttons;
	/// reassigning them later does not reach the buttons.
	/// </summary>
	public Button.ClickHandler OnListClicked;
	public Button.ClickHandler OnMapClicked;
	public Button.ClickHandler OnCloseClicked;

	public Button btnList;
	public Button btnMap;
	public Button btnClose;
	public UISprite iconMap;
	public UISprite iconOk;
	public UILabel help;

	private UIWidget[] widgetsList;
	private UIWidget[] widgetsMap;
	private UIWidget[] widgetsClose;

	private Mode mode;

	public void Init() {
		btnList.OnClicked += OnListClicked;
		btnList.Enabled = false;

		btnMap.OnClicked += OnMapClicked;
		btnMap.Enabled = false;

		btnClose.OnClicked += OnCloseClicked;
		btnClose.Enabled = false;

		// The true argument includes inactive children.
		widgetsMap = btnMap.gameObject.GetComponentsInChildren<UIWidget>(true);
		widgetsList = btnList.gameObject.GetComponentsInChildren<UIWidget>(true);
		widgetsClose = btnClose.gameObject.GetComponentsInChildren<UIWidget>(true);

		help.alpha = 0;
		iconOk.alpha = 0;
	}

	public void Show() {
		FadeTo(1);
	}

	public void Hide() {
		FadeTo(0);
	}

	public void ShowHelp() {
		// Only the Pro version starts tracking and shows help; other versions keep it hidden.
		if (AppLogic.Instance.version == AppLogic.AppVersion.Pro) {
			AppLogic.Instance.StartTracking();

			Tween.ValueTo(gameObject, 0, 0.5f, Constants.FadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnHelpAlphaUpdated", null, string.Empty);
		} else {
			help.alpha = 0;
		}
	}

	public void HideHelp() {
		if (AppLogic.Instance.version == AppLogic.AppVersion.Pro) {
			Tween.ValueTo(gameObject, 0.5f, 0, Constants.FadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnHelpAlphaUpdated", null, string.Empty);
		} else {
			help.alpha = 0;
		}
	}

	public void EnableButtons() {
		btnList.Enabled = true;
		btnMap.Enabled = true;
		btnClose.Enabled = true;
	}

	private void OnHelpAlphaUpdated(float value) {
		help.alpha = value;
	}

	public void FadeTo(int target) {
		// target is 0 or 1. The tween runs from 1 - target to target, and only a fade-in enables
		// the buttons at its end.
		string callback = (target == 0) ? "OnFadedOut" : "OnFadedIn";
		Tween.ValueTo(gameObject, (1 - target), target, Constants.FadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, callback);
	}

	private void OnAlphaUpdated(float value) {
		foreach (UIWidget widget in widgetsMap) {
			// In Poll mode the map button's widgets are left as SetPollMode set them, and iconOk
			// is never touched here.
			if ((mode == Mode.Normal) && (widget != iconOk)) {
				widget.alpha = value;
			}
		}

		foreach (UIWidget widget in widgetsList) {
			widget.alpha = value;
		}

		foreach (UIWidget widget in widgetsClose) {
			widget.alpha = value;
		}
	}

	private void OnFadedIn() {
		EnableButtons();
	}

	private void OnFadedOut() {
		
	}

	public void SetPollMode() {
		mode = Mode.Poll;

		btnList.Enabled = false;

		Tween.ValueTo(gameObject, 1f, 0, Constants.FadeTime, 0f, 0f, iTween.LoopType.none, iTween.EaseType.linear, null, string.Empty, null, "OnModeChangeAlphaUpdated", null, string.Empty);
	}

	private void OnModeChangeAlphaUpdated(float value) {
		foreach (UIWidget widget in widgetsList) {
			widget.alpha = value;
		}

		iconMap.alpha = value;
		// The icons cross-fade: as the map icon goes from 1 to 0, ok goes from 0 to 1.
		iconOk.alpha = 1f - value;
	}
	private enum Mode {
		Normal,
		Poll
	}
}
