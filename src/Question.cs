/*
 * Runs a rating question drawn as a row of points, where every point up to the chosen index is
 * highlighted. Clicking a point calls ValueChanged, which stores the rating in pollQuestion. Show
 * fades the question in and enables the points only once the fade ends. Hide makes it transparent
 * at once.
 */
using UnityEngine;

public class Question : MonoBehaviour {

	public UILabel label;
	
	public QuestionPoint[] points;
	
	public PollQuestion pollQuestion;
	
	/// <summary>
	/// Starts at 2, so points 0 to 2 draw at full opacity before any choice; pollQuestion.points is
	/// set only by a click.
	/// </summary>
	private int value = 2;
	public int Value {
		get {
			return value;
		}
	}
	
	void Start() {
		foreach(QuestionPoint point in points) {
			point.Enabled = false;
			point.question = this;
		}
	}
	
	public void SetText(I18nString value) {
		label.text = value;
	}
	
	public void ValueChanged(int value) {
		pollQuestion.points = value;
		this.value = value;
		for(int i = 0; i < points.Length; ++i) {
			// Ratings are cumulative; value 2 selects points 0, 1 and 2 and dims the rest.
			if(i <= value) {
				points[i].Select();
			}
			else {
				points[i].Unselect();
			}
		}
	}
	
	public void Show() {
		OnAlphaUpdated(0);

		Tween.ValueTo(gameObject,
			0, 1,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedIn");
	}
	
	public void Hide() {
		// Hiding is instant, with no tween.
		OnAlphaUpdated(0);
	}
	
	void OnAlphaUpdated(float value) {
		label.alpha = value;
		
		for(int i = 0; i < points.Length; ++i) {
			points[i].Alpha = (i <= this.value ? 1 : 0.5f) * value;
		}
	}
	
	void OnFadedIn() {
		foreach(QuestionPoint point in points) {
			point.Enabled = true;
		}
	}
}
