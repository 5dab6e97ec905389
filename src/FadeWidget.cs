/*
 * Records a widget's starting alpha as a ceiling, then lets callers fade it up to that value.
 */
using UnityEngine;

public class FadeWidget : MonoBehaviour
{
    public UIWidget widget;

    public float alphaTarget;

    public float Alpha
    {
        // Values above the ceiling are dropped, not clamped, so the alpha keeps its last accepted
        // value.
        set { if (value <= alphaTarget) widget.alpha = value; }
    }

	public void Init(float alpha = 0)
	{
        if (widget == null) widget = GetComponent<UIWidget>();
        alphaTarget = widget.alpha;
        widget.alpha = alpha;
	}
}
