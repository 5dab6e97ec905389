// Stand-in for UnityEngine's Android Java bridge (the engine is not rebuilt): there is no Java VM here, so every call throws.
using System;

namespace UnityEngine {
	public class AndroidJavaObject : IDisposable {
		public AndroidJavaObject(string className, params object[] args) {
			throw new NotSupportedException("AndroidJavaObject: no Java VM on this platform");
		}

		public void Call(string methodName, params object[] args) {
			throw new NotSupportedException("AndroidJavaObject.Call: no Java VM on this platform");
		}

		public T Call<T>(string methodName, params object[] args) {
			throw new NotSupportedException("AndroidJavaObject.Call: no Java VM on this platform");
		}

		public T GetStatic<T>(string fieldName) {
			throw new NotSupportedException("AndroidJavaObject.GetStatic: no Java VM on this platform");
		}

		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(className) {
		}
	}

	public static class AndroidJNI {
		public static int AttachCurrentThread() {
			throw new NotSupportedException("AndroidJNI: no Java VM on this platform");
		}
	}
}
