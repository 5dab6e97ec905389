// Stand-in for UnityEngine's Physics, Ray, RaycastHit, LayerMask, Collider and BoxCollider (the engine is not rebuilt): rays along +z against axis-aligned boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public struct Ray {
		Vector3 o, d;

		public Ray(Vector3 origin, Vector3 direction) { o = origin; d = direction.normalized; }

		public Vector3 origin { get { return o; } set { o = value; } }
		public Vector3 direction { get { return d; } set { d = value.normalized; } }

		public override string ToString() { return "Origin: " + o + ", Dir: " + d; }
	}

	public struct RaycastHit {
		internal Collider hitCollider;

		public Collider collider { get { return hitCollider; } }
		public Transform transform { get { return hitCollider != null ? hitCollider.transform : null; } }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	public struct LayerMask {
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		int mask;

		public int value { get { return mask; } set { mask = value; } }

		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }

		public static int NameToLayer(string layerName) {
			if (string.IsNullOrEmpty(layerName)) return -1;
			return System.Array.IndexOf(names, layerName);
		}

		public static string LayerToName(int layer) { return layer >= 0 && layer < names.Length ? names[layer] : ""; }
	}

	public class Collider : Component {
		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		public Collider() {
			enabled = true;
		}

		internal virtual bool GetBox(out Vector3 center, out Vector3 extents) {
			center = extents = Vector3.zero;
			return false;
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size { get; set; }
		public Vector3 center { get; set; }

		public BoxCollider() {
			size = Vector3.one;
		}

		internal override bool GetBox(out Vector3 c, out Vector3 extents) {
			Vector3 s = transform.lossyScale;
			c = transform.position + Vector3.Scale(s, center);
			extents = new Vector3(System.Math.Abs(s.x * size.x), System.Math.Abs(s.y * size.y), System.Math.Abs(s.z * size.z)) / 2f;
			return true;
		}
	}

	public static class Physics {
		/// <summary>
		/// -1 takes every layer, while Unity's default mask leaves out the Ignore Raycast layer.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, -1); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, -1); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) {
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, -1); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, -1); }

		/// <summary>
		/// Casts along +z whatever ray.direction holds, against boxes that ignore rotation; Unity
		/// casts along the direction against rotated boxes.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask) {
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 o = ray.origin;
			foreach (Collider col in Engine.ActiveComponents<Collider>()) {
				Vector3 c, e;
				if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0 || !col.GetBox(out c, out e)) continue;
				if (System.Math.Abs(o.x - c.x) > e.x || System.Math.Abs(o.y - c.y) > e.y || c.z + e.z < o.z) continue;
				// An origin inside a box gives a hit at distance 0 here; Unity does not report
				// colliders that contain the ray's origin.
				float d = System.Math.Max(0f, c.z - e.z - o.z);
				if (d > distance) continue;
				hits.Add(new RaycastHit { hitCollider = col, point = new Vector3(o.x, o.y, o.z + d), distance = d });
			}
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
