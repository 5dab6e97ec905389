// Stand-in for UnityEngine's Object and ScriptableObject (the engine is not rebuilt): a destroyed object compares equal to null.
namespace UnityEngine {
	public class Object {
		string objectName = "";
		internal bool destroyed, destroyQueued;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) {
			if (obj == null || obj.destroyQueued) return;
			obj.destroyQueued = true;
			Engine.QueueDestroy(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
		}

		public static Object Instantiate(Object original) {
			if (original == null) {
				Debug.LogError("The thing you want to instantiate is null.");
				return null;
			}
			return original.CloneObject();
		}

		// Copy made by Instantiate; GameObject and Component clone their hierarchy, anything else is a shallow copy.
		protected internal virtual Object CloneObject() {
			Object copy = (Object)MemberwiseClone();
			copy.destroyQueued = false;
			return copy;
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		public static implicit operator bool(Object obj) { return !IsNull(obj); }

		static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public class ScriptableObject : Object {
	}
}
