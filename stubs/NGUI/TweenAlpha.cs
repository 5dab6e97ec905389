// Stand-in for NGUI 2's TweenAlpha: fades a widget's alpha over game time.
using UnityEngine;

public class TweenAlpha : MonoBehaviour {
	UIWidget widget;
	float from, to, duration, elapsed;

	// Tweens the first widget in go or its children from its current alpha to alpha.
	public static TweenAlpha Begin(GameObject go, float duration, float alpha) {
		TweenAlpha tween = go.GetComponent<TweenAlpha>();
		if (tween == null) tween = go.AddComponent<TweenAlpha>();
		tween.widget = go.GetComponentInChildren<UIWidget>();
		tween.from = tween.widget != null ? tween.widget.alpha : alpha;
		tween.to = alpha;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		if (duration <= 0f) tween.Apply(1f);
		return tween;
	}

	void Update() {
		elapsed += Time.deltaTime;
		Apply(duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f);
	}

	void Apply(float factor) {
		if (widget != null) widget.alpha = Mathf.Lerp(from, to, factor);
		if (factor >= 1f) enabled = false;
	}
}
