// Stand-in for the Unity player loop (the engine is not rebuilt): the host drives frames; scripts get their messages by name, as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		/// <summary>
		/// Every frame advances game time by exactly this step, and Time.deltaTime never varies,
		/// while Unity's frame times follow the real clock.
		/// </summary>
		public const float FrameTime = 1f / 30f;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static long frameCount;
		static GameObject mouseOver, mousePressed;

		class Invocation {
			public MonoBehaviour owner;
			public string method;
			public float time, rate;
			public bool repeat;
		}

		public static IEnumerable<GameObject> RootObjects { get { return roots.ToArray(); } }
		public static bool QuitRequested { get; internal set; }

		public static void Reset() {
			foreach (GameObject root in roots.ToArray()) {
				List<GameObject> tree = new List<GameObject>();
				Flatten(root, tree);
				foreach (GameObject g in tree) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
			}
			roots.Clear();
			coroutines.Clear();
			invokes.Clear();
			pendingDestroy.Clear();
			frameCount = 0;
			Time.time = 0f;
			Time.deltaTime = FrameTime;
			Input.Reset();
			mouseOver = mousePressed = null;
			QuitRequested = false;
		}

		public static void SetMousePosition(Vector3 p) { Input.mouse = p; }
		public static void SetMouseButton(int button, bool held) { if (button >= 0 && button < 3) Input.mouseSet[button] = held; }
		public static void SetKey(KeyCode key, bool held) { if (held) Input.keysSet.Add(key); else Input.keysSet.Remove(key); }
		public static void SetAxisRaw(string axis, float value) { Input.axes[axis] = value; }

		public static void Run(float seconds) {
			int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-3);
			for (int i = 0; i < frames; i++) Frame();
		}

		public static void Frame() {
			frameCount++;
			Time.time = (float)(frameCount * (double)FrameTime);
			Time.deltaTime = FrameTime;
			Input.NextFrame();
			List<MonoBehaviour> scripts = ActiveComponents<MonoBehaviour>();
			foreach (MonoBehaviour mb in scripts) {
				if (!IsLive(mb) || mb.started) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			foreach (MonoBehaviour mb in scripts) if (mb.started && IsLive(mb)) Call(mb, "Update");
			foreach (MonoBehaviour mb in scripts) if (mb.started && IsLive(mb)) Call(mb, "LateUpdate");
			// Coroutines resume here, after LateUpdate, whereas Unity resumes those that yield
			// null between Update and LateUpdate.
			StepCoroutines();
			RunInvokes();
			// Mouse messages come after the scripts' Update here, while Unity sends its OnMouse
			// messages before Update.
			MouseEvents();
			while (pendingDestroy.Count > 0) {
				Object[] batch = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
		}

		static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.activeInHierarchy; }

		// Components of active objects, in scene order: roots in creation order, then children depth first.
		internal static List<T> ActiveComponents<T>() {
			List<T> list = new List<T>();
			foreach (GameObject root in roots.ToArray()) Gather(root, list);
			return list;
		}

		static void Gather<T>(GameObject go, List<T> list) {
			if (!go.activeFlag || go.destroyed) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.transform.children) Gather(child.go, list);
		}

		// Awake, OnEnable and OnDisable as the object's active state and the behaviour's enabled state require.
		internal static void Sync(GameObject go) {
			if (go.destroyed) return;
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb) SyncBehaviour(mb);
			foreach (Transform child in go.transform.children.ToArray()) Sync(child.go);
		}

		internal static void SyncBehaviour(MonoBehaviour mb) {
			if (mb.destroyed || !mb.attached || mb.go.destroyed) return;
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken) {
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed) return;
				active = mb.go.activeInHierarchy;
			}
			bool live = active && mb.enabled;
			if (live != mb.live) {
				mb.live = live;
				Call(mb, live ? "OnEnable" : "OnDisable");
			}
			if (!active) StopCoroutines(mb);
		}

		// Methods by name, private ones included, from the script's type up to (not including) MonoBehaviour.
		static MethodInfo[] Methods(Type type, string name) {
			Dictionary<string, MethodInfo[]> byName;
			if (!methodCache.TryGetValue(type, out byName)) methodCache[type] = byName = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] found;
			if (byName.TryGetValue(name, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			return byName[name] = list.ToArray();
		}

		static MethodInfo Pick(MethodInfo[] methods, bool withArgument) {
			MethodInfo other = null;
			foreach (MethodInfo m in methods) {
				if ((m.GetParameters().Length == 1) == withArgument) return m;
				if (other == null) other = m;
			}
			return other;
		}

		static bool Call(MonoBehaviour mb, string name) {
			MethodInfo m = Pick(Methods(mb.GetType(), name), false);
			if (m == null) return false;
			object result = Invoke(mb, m, null, false);
			if (name == "Start" && result is IEnumerator routine) StartCoroutine(mb, routine);
			return true;
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object value, bool hasValue) {
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1) {
				Type pt = ps[0].ParameterType;
				// A one-parameter method called without a value gets the type's default, or null,
				// where Unity instead logs that the function requires a parameter.
				args = new object[] { hasValue ? value : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogError("Exception in " + mb.GetType().Name + "." + m.Name + " on '" + mb.go.name + "': " + e.InnerException);
			} catch (ArgumentException e) {
				Debug.LogError("Failed to call " + mb.GetType().Name + "." + m.Name + " on '" + mb.go.name + "': " + e.Message);
			}
			return null;
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options) {
			bool received = false;
			if (go.activeInHierarchy) {
				foreach (Component c in go.components.ToArray()) {
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb == null || mb.destroyed) continue;
					MethodInfo m = Pick(Methods(mb.GetType(), name), hasValue);
					if (m == null) continue;
					received = true;
					Invoke(mb, m, value, hasValue);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (object '" + go.name + "')");
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine) {
			if (routine == null) {
				Debug.LogError("StartCoroutine: the routine is null (" + mb.GetType().Name + ")");
				return null;
			}
			if (mb.destroyed || !mb.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.go.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = mb, routine = routine, frame = frameCount };
			Step(co);
			if (!co.done) coroutines.Add(co);
			return co;
		}

		static void Step(Coroutine co) {
			try {
				if (co.routine.MoveNext()) co.waitFor = co.routine.Current;
				else co.done = true;
			} catch (Exception e) {
				co.done = true;
				Debug.LogError("Exception in coroutine of " + co.owner.GetType().Name + " on '" + co.owner.go.name + "': " + e);
			}
		}

		static void StepCoroutines() {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; continue; }
				if (co.frame == frameCount || !co.owner.go.activeInHierarchy) continue;
				WWW www = co.waitFor as WWW;
				Coroutine inner = co.waitFor as Coroutine;
				// Only WWW and Coroutine yields are waited on. Any other value, WaitForSeconds
				// included, resumes on the next frame, unlike Unity, which waits the given
				// seconds.
				if ((www != null && !www.isDone) || (inner != null && !inner.done)) continue;
				Step(co);
			}
			coroutines.RemoveAll(c => c.done);
		}

		internal static void StopCoroutines(MonoBehaviour mb) {
			foreach (Coroutine co in coroutines) if (co.owner == mb) co.done = true;
		}

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float rate, bool repeat) {
			invokes.Add(new Invocation { owner = mb, method = method, time = Time.time + delay, rate = rate, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method) {
			invokes.RemoveAll(i => i.owner == mb && (method == null || i.method == method));
		}

		static void RunInvokes() {
			float now = Time.time + 1e-5f;
			foreach (Invocation inv in invokes.ToArray()) {
				if (!invokes.Contains(inv)) continue;
				MonoBehaviour mb = inv.owner;
				if (mb.destroyed) { invokes.Remove(inv); continue; }
				if (inv.time > now || !mb.go.activeInHierarchy) continue;
				if (inv.repeat) {
					inv.time += inv.rate > 0f ? inv.rate : FrameTime;
					if (inv.time <= now) inv.time = Time.time + (inv.rate > 0f ? inv.rate : FrameTime);
				} else {
					invokes.Remove(inv);
				}
				if (!Call(mb, inv.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
			}
		}

		/// <summary>
		/// Only OnMouseEnter, OnMouseOver, OnMouseExit, OnMouseDown and OnMouseUp are sent, while
		/// Unity also sends OnMouseDrag and OnMouseUpAsButton.
		/// </summary>
		static void MouseEvents() {
			GameObject over = null;
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, cam.cullingMask & ~(1 << 2)))
				over = hit.collider.gameObject;
			if (!ReferenceEquals(over, mouseOver)) {
				if (mouseOver) mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
				mouseOver = over;
				if (over) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			}
			if (over) over.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
			if (Input.GetMouseButtonDown(0) && over) {
				mousePressed = over;
				over.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
			}
			if (Input.GetMouseButtonUp(0) && mousePressed != null) {
				GameObject pressed = mousePressed;
				mousePressed = null;
				if (pressed) pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
			}
		}

		internal static void QueueDestroy(Object obj) {
			pendingDestroy.Add(obj);
		}

		static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				List<GameObject> tree = new List<GameObject>();
				Flatten(go, tree);
				foreach (GameObject g in tree) foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour mb) Retire(mb);
				Transform p = go.transform.parentT;
				if (p != null) p.children.Remove(go.transform);
				else roots.Remove(go);
				go.transform.parentT = null;
				foreach (GameObject g in tree) {
					g.destroyed = true;
					foreach (Component c in g.components) c.destroyed = true;
				}
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) {
				obj.destroyQueued = false;
				Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
				return;
			}
			if (comp != null) {
				if (comp is MonoBehaviour mb) Retire(mb);
				comp.go.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		static void Retire(MonoBehaviour mb) {
			if (mb.live) {
				mb.live = false;
				Call(mb, "OnDisable");
			}
			if (mb.awoken) Call(mb, "OnDestroy");
			StopCoroutines(mb);
			CancelInvoke(mb, null);
		}

		static void Flatten(GameObject go, List<GameObject> list) {
			list.Add(go);
			foreach (Transform child in go.transform.children) Flatten(child.go, list);
		}

		// Instantiate: copies the object, its children and components; references inside the copied hierarchy point at the copies.
		internal static GameObject Clone(GameObject original, Dictionary<Object, Object> map) {
			GameObject root = CloneTree(original, null, map);
			root.name = original.name + "(Clone)";
			foreach (Object copy in new List<Object>(map.Values))
				if (copy is Component c && !(c is Transform)) Remap(c, map);
			roots.Add(root);
			Sync(root);
			return root;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			GameObject g = new GameObject(src.name, false);
			g.tag = src.tag;
			g.layer = src.layer;
			g.activeFlag = src.activeFlag;
			Transform t = g.transform, st = src.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			t.parentT = parent;
			if (parent != null) parent.children.Add(t);
			map[src] = g;
			map[st] = t;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)c.ShallowCopy();
				copy.go = g;
				copy.destroyQueued = false;
				if (copy is MonoBehaviour mb) mb.awoken = mb.started = mb.live = false;
				g.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in st.children) CloneTree(child.go, t, map);
			return g;
		}

		static void Remap(Component c, Dictionary<Object, Object> map) {
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					if (v == null) continue;
					object nv = v;
					if (v is Object o) {
						nv = Mapped(o, map);
					} else if (v is Array a && a.Rank == 1) {
						Array copy = (Array)a.Clone();
						if (!a.GetType().GetElementType().IsValueType)
							for (int i = 0; i < copy.Length; i++) if (copy.GetValue(i) is Object e) copy.SetValue(Mapped(e, map), i);
						nv = copy;
					} else if (v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>)) {
						IList list = (IList)v, copy = (IList)Activator.CreateInstance(v.GetType(), list.Count);
						foreach (object e in list) copy.Add(e is Object eo ? Mapped(eo, map) : e);
						nv = copy;
					}
					if (!ReferenceEquals(nv, v)) f.SetValue(c, nv);
				}
			}
		}

		static Object Mapped(Object o, Dictionary<Object, Object> map) {
			Object m;
			return map.TryGetValue(o, out m) ? m : o;
		}
	}
}
