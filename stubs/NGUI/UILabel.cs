// Stand-in for NGUI 2's UILabel: holds its text; its size is measured in characters and lines.
using UnityEngine;

public class UILabel : UIWidget {
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }

	// (longest line length, line count), in character units.
	public override Vector2 relativeSize {
		get {
			string[] lines = mText.Replace("\r\n", "\n").Split('\n');
			int longest = 0;
			foreach (string line in lines) if (line.Length > longest) longest = line.Length;
			return new Vector2(longest, lines.Length);
		}
	}
}
