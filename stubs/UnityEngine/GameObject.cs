// Stand-in for UnityEngine's GameObject (the engine is not rebuilt): a named node of the scene with its Transform, components and active state.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Tag and layer setters here take any value. Unity throws for a tag that is not defined in the
	/// Tag Manager and rejects a layer outside 0 to 31.
	/// </summary>
	public sealed class GameObject : Object {
		[ThreadStatic] internal static GameObject constructing;
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		readonly Transform tr;

		public string tag { get; set; }
		public int layer { get; set; }

		public GameObject(string name) : this(name, true) {
		}

		internal GameObject(string name, bool inScene) {
			this.name = name;
			tag = "Untagged";
			tr = new Transform();
			tr.go = this;
			tr.attached = true;
			components.Add(tr);
			if (inScene) Engine.roots.Add(this);
		}

		public Transform transform { get { return tr; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy { get { return !destroyed && activeFlag && (tr.parentT == null || tr.parentT.go.activeInHierarchy); } }

		public void SetActive(bool value) {
			if (activeFlag == value) return;
			activeFlag = value;
			Engine.Sync(this);
		}

		public void SetActiveRecursively(bool state) {
			SetFlags(this, state);
			Engine.Sync(this);
		}

		static void SetFlags(GameObject go, bool state) {
			go.activeFlag = state;
			foreach (Transform child in go.tr.children) SetFlags(child.go, state);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType) {
			foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			GameObject previous = constructing;
			constructing = this;
			Component c;
			try {
				c = (Component)Activator.CreateInstance(componentType, true);
			} finally {
				constructing = previous;
			}
			c.go = this;
			c.attached = true;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.SyncBehaviour(mb);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) if (c is T t) return t;
			return default(T);
		}

		public T GetComponentInChildren<T>() {
			if (!activeInHierarchy) return default(T);
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in tr.children) {
				found = child.go.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>() {
			for (Transform t = tr; t != null; t = t.parentT) {
				if (!t.go.activeInHierarchy) continue;
				T found = t.go.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.tr.children) Collect(child.go, includeInactive, list);
		}

		public void SendMessage(string methodName) {
			Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value) {
			Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options) {
			Engine.SendMessage(this, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			Engine.SendMessage(this, methodName, value, true, options);
		}

		protected internal override Object CloneObject() {
			return Engine.Clone(this, new Dictionary<Object, Object>());
		}
	}
}
