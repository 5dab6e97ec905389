// Stand-in for UnityEngine's Transform (the engine is not rebuilt): the hierarchy, local values and a world position without rotation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() {
			localScale = Vector3.one;
			localRotation = Quaternion.identity;
		}

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Quaternion localRotation { get; set; }

		public Transform parent {
			get { return parentT; }
			set { Reparent(value); }
		}

		public Vector3 lossyScale { get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); } }

		public Vector3 position {
			// Ignores every parent's rotation, unlike Unity, which turns the local position by the
			// parent's rotation.
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set {
				if (parentT == null) { localPosition = value; return; }
				Vector3 s = parentT.lossyScale, d = value - parentT.position;
				localPosition = new Vector3(s.x != 0f ? d.x / s.x : 0f, s.y != 0f ? d.y / s.y : 0f, s.z != 0f ? d.z / s.z : 0f);
			}
		}

		// World rotation: the Euler angles of the chain added up (exact for turns about one axis; positions ignore rotation).
		public Quaternion rotation {
			get { return parentT == null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles); }
			set { localRotation = parentT == null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles); }
		}

		public void Translate(float x, float y, float z) {
			position = position + new Vector3(x, y, z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		void Reparent(Transform p) {
			if (ReferenceEquals(p, parentT)) return;
			for (Transform t = p; t != null; t = t.parentT) {
				if (t == this) {
					Debug.LogError("Cannot make " + name + " a child of itself or of its descendants.");
					return;
				}
			}
			if (parentT != null) parentT.children.Remove(this);
			else Engine.roots.Remove(go);
			// Keeps localPosition, so the world position moves; Unity's parent setter keeps the
			// world position instead.
			parentT = p;
			if (p != null) p.children.Add(this);
			else Engine.roots.Add(go);
			Engine.Sync(go);
		}
	}
}
