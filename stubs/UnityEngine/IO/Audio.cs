// Stand-in for UnityEngine's AudioClip and AudioSource (the engine is not rebuilt): no sound device; Play logs the clip's name.
namespace UnityEngine {
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21 }

	public class AudioClip : Object {
		public byte[] bytes { get; private set; }
		public bool isReadyToPlay { get; private set; }

		internal AudioClip(string name, byte[] bytes, bool ready) {
			this.name = name;
			this.bytes = bytes;
			isReadyToPlay = ready;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public bool isPlaying { get; private set; }

		public void Play() {
			if (clip == null) return;
			Debug.Log("Playing " + clip.name);
			isPlaying = true;
		}

		public void Stop() {
			isPlaying = false;
		}
	}
}
