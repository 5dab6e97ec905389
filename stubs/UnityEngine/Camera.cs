// Stand-in for UnityEngine's Camera (the engine is not rebuilt): orthographic, 1 world unit = 1 pixel, centred on its world position, looking along +z.
using System.Collections.Generic;

namespace UnityEngine {
	public class Camera : Behaviour {
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public int cullingMask { get; set; }
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		public Camera() {
			// A new camera starts orthographic here, while Unity's cameras default to perspective.
			orthographic = true;
			cullingMask = -1;
		}

		public static Camera main {
			get {
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.tag == "MainCamera") return c;
				// With no camera tagged MainCamera, this stub falls back to the first enabled
				// camera, where Unity returns null.
				return all.Length > 0 ? all[0] : null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (Camera c in Engine.ActiveComponents<Camera>()) if (c.enabled) list.Add(c);
				return list.ToArray();
			}
		}

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 p = transform.position;
			return new Ray(new Vector3(p.x + position.x - pixelWidth / 2f, p.y + position.y - pixelHeight / 2f, p.z), new Vector3(0f, 0f, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(position.x - p.x + pixelWidth / 2f, position.y - p.y + pixelHeight / 2f, position.z - p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) {
			Vector3 p = transform.position;
			return new Vector3(p.x + (position.x - 0.5f) * pixelWidth, p.y + (position.y - 0.5f) * pixelHeight, p.z + position.z);
		}
	}
}
