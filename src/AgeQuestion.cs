/*
 * Runs a single-choice question where exactly one answer point is highlighted. Show fills the
 * label and point texts from pollQuestion and fades everything in. The points' Enabled flag is
 * switched on only after the fade finishes. Choosing a point passes its index to ValueChanged,
 * which stores it in pollQuestion and highlights that point alone. Hide fades everything out and
 * switches Enabled off again.
 */
using UnityEngine;

public class AgeQuestion : MonoBehaviour {

	public UILabel label;
	
	public AgeQuestionPoint[] questionPoints;

	public PollQuestion pollQuestion;

	private int value;
	public int Value {
		get {
			return value;
		}
	}
	
	void Start() {
		// Points start with Enabled off and get a back-reference to this question so their clicks
		// can reach ValueChanged.
		foreach(AgeQuestionPoint point in questionPoints) {
			point.Enabled = false;
			point.question = this;
		}
	}
	
	public void SetTexts() {
		label.text = pollQuestion.Text;
		
		// The loop is bounded by the answer count, so questionPoints needs at least as many
		// entries as AnswerTexts; any extra points keep their old text.
		for(int i = 0; i < pollQuestion.AnswerTexts.Count; ++i) {
			questionPoints[i].Text = pollQuestion.AnswerTexts[i];
		}
	}
	
	public void ValueChanged(int value) {
		pollQuestion.points = value;
		this.value = value;
		for(int i = 0; i < questionPoints.Length; ++i) {
			// Only the point whose index equals value is selected; for example value 2 selects
			// point 2 and dims points 0, 1, 3 and so on.
			if(i == value) {
				questionPoints[i].Select();
			}
			else {
				questionPoints[i].Unselect();
			}
		}
	}
	
	public void Show() {
		// Setting alpha to zero before the tween hides the widgets right away, before the first
		// tween step arrives.
		OnAlphaUpdated(0);
		SetTexts();

		Tween.ValueTo(gameObject,
			0, 1,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedIn");
	}
	
	public void Hide() {
		Tween.ValueTo(gameObject,
			1, 0,
			Constants.FadeTime,
			0, 0,
			iTween.LoopType.none,
			iTween.EaseType.linear, null, string.Empty, null, "OnAlphaUpdated", null, "OnFadedOut");
	}
	
	void OnAlphaUpdated(float value) {
		label.alpha = value;
		
		for(int i = 0; i < questionPoints.Length; ++i) {
			// The chosen point shows full opacity and the others half, scaled by the fade.
			questionPoints[i].Alpha = (i == this.value ? 1 : 0.5f) * value;
		}
	}
	
	void OnFadedIn() {
		foreach(AgeQuestionPoint point in questionPoints) {
			point.Enabled = true;
		}
	}

	void OnFadedOut() {
		foreach(AgeQuestionPoint point in questionPoints) {
			point.Enabled = false;
		}
	}
}
