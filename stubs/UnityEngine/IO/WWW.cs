// Stand-in for UnityEngine's WWW (the engine is not rebuilt): reads file:// URLs and fetches http(s):// ones synchronously in the constructor; done from the next frame on, as a download takes one at least.
using System;
using System.Collections;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine {
	/// <summary>
	/// Unity's WWW downloads in the background, but this constructor blocks until the file or
	/// response is fully read. IsDone still stays false until Time.time moves past the creation
	/// time.
	/// </summary>
	public class WWW : IDisposable {
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseCookies = false, PooledConnectionLifetime = TimeSpan.Zero });

		byte[] data = new byte[0];
		AssetBundle bundle;
		readonly float started = Time.time;

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return Time.time > started; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return data; } }
		public string text { get { return Encoding.UTF8.GetString(data); } }

		public WWW(string url) : this(url, (byte[])null, null) {
		}

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) {
		}

		public WWW(string url, byte[] postData, Hashtable headers) {
			this.url = url;
			try {
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) {
					string path = url.Substring("file://".Length);
					if (File.Exists(path)) data = File.ReadAllBytes(path);
					else error = "Couldn't open file " + path;
				} else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)) {
					Fetch(postData, headers);
				} else {
					error = "Unsupported URL: " + url;
				}
			} catch (Exception e) {
				data = new byte[0];
				error = e.Message;
			}
		}

		void Fetch(byte[] postData, Hashtable headers) {
			var request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null) request.Content = new ByteArrayContent(postData);
			if (headers != null) {
				foreach (DictionaryEntry h in headers) {
					string key = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
					if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null) {
						request.Content.Headers.Remove(key);
						request.Content.Headers.TryAddWithoutValidation(key, value);
					}
				}
			}
			using (HttpResponseMessage response = client.Send(request)) {
				var ms = new MemoryStream();
				using (Stream s = response.Content.ReadAsStream()) s.CopyTo(ms);
				data = ms.ToArray();
				if ((int)response.StatusCode >= 400) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
		}

		/// <summary>
		/// The version argument is ignored and nothing is cached, unlike Unity.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) {
			return new WWW(url);
		}

		public AssetBundle assetBundle {
			get {
				if (error != null) return null;
				if (bundle == null) bundle = new AssetBundle(data);
				return bundle;
			}
		}

		/// <summary>
		/// Only width and height are taken from the decoded image; no pixels are stored in tex,
		/// unlike Unity.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) {
			try {
				var image = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
				tex.width = image.Width;
				tex.height = image.Height;
			} catch (Exception e) {
				Debug.LogError("LoadImageIntoTexture: cannot decode " + url + ": " + e.Message);
			}
		}

		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType) {
			string path = url.Split('?', '#')[0];
			return new AudioClip(path.Substring(path.LastIndexOf('/') + 1), data, isDone && error == null);
		}

		public void Dispose() {
			data = new byte[0];
			bundle = null;
		}
	}
}
