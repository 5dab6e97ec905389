// Stand-in for UnityEngine's AssetBundle (the engine is not rebuilt): holds the downloaded bytes.
namespace UnityEngine {
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public class AssetBundle : Object {
		public byte[] bytes { get; private set; }

		internal AssetBundle(byte[] bytes) {
			this.bytes = bytes;
		}
	}
}
