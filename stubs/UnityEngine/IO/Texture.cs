// Stand-in for UnityEngine's Texture, Texture2D and Material (the engine is not rebuilt): sizes and texture mapping only, no pixels drawn.
namespace UnityEngine {
	public enum TextureWrapMode { Repeat, Clamp }
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7 }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Texture : Object {
		public int width { get; set; }
		public int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}

	public class Texture2D : Texture {
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) {
		}

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) {
			this.width = width;
			this.height = height;
		}
	}

	public class Material : Object {
		public Texture mainTexture { get; set; }
		public Vector2 mainTextureScale { get; set; }
		public Vector2 mainTextureOffset { get; set; }

		public Material() {
			mainTextureScale = Vector2.one;
		}
	}
}
