// Stand-in for UnityEngine's PlayerPrefs (the engine is not rebuilt): "key<TAB>value" lines in prefs.txt under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	/// <summary>
	/// Each SetInt and DeleteKey rewrites the whole file at once. Unity holds changes until Save is
	/// called or the player quits.
	/// </summary>
	public static class PlayerPrefs {
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				string file = FilePath;
				if (file != loadedFrom) {
					loadedFrom = file;
					values.Clear();
					if (File.Exists(file)) {
						foreach (string line in File.ReadAllLines(file)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
					}
				}
				return values;
			}
		}

		static void Write() {
			File.WriteAllLines(FilePath, Values.Select(kv => kv.Key + "\t" + kv.Value));
		}

		public static bool HasKey(string key) {
			return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key) {
			if (Values.Remove(key)) Write();
		}

		public static void SetInt(string key, int value) {
			Values[key] = value.ToString();
			Write();
		}

		public static int GetInt(string key, int defaultValue = 0) {
			string s;
			int v;
			return Values.TryGetValue(key, out s) && int.TryParse(s, out v) ? v : defaultValue;
		}
	}
}
