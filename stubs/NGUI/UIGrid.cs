// Stand-in for NGUI 2's UIGrid: lays out its children one cell apart.
using UnityEngine;

public class UIGrid : MonoBehaviour {
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	// Every child in child order, inactive ones too (src repositions rows of still-inactive items):
	// the i-th at x = i * cellWidth (Horizontal) or y = -i * cellHeight (Vertical), keeping its z.
	public void Reposition() {
		Transform t = transform;
		for (int i = 0; i < t.childCount; i++) {
			Transform child = t.GetChild(i);
			float z = child.localPosition.z;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(i * cellWidth, 0f, z)
				: new Vector3(0f, -i * cellHeight, z);
		}
	}
}
