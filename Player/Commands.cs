// The host's hands and eyes: runs frames, taps, drags, keys, the AR camera's view, and prints what the screen shows.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public class Commands {
	readonly TextWriter output;

	public Commands(TextWriter output) {
		this.output = output;
	}

	/// <summary>
	/// Runs one command line; false once the app has quit or the line is "quit".
	/// </summary>
	public bool Run(string line) {
		// A null line counts as empty, and splitting on a null separator breaks on any run of
		// whitespace, so "tap  UI/Main/List" gives two arguments.
		string[] args = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		// Blank lines and lines starting with # run nothing, but they still report whether the app
		// has asked to quit.
		if (args.Length == 0 || args[0].StartsWith("#")) return !Engine.QuitRequested;
		try {
			switch (args[0]) {
			case "wait": Engine.Run(Number(args[1])); break;
			// The offsets count only when both are given: "tap X 5" has three arguments, so dx and
			// dy stay 0 and the 5 is ignored.
			case "tap": Tap(args[1], args.Length > 3 ? Number(args[2]) : 0, args.Length > 3 ? Number(args[3]) : 0); break;
			case "drag": Drag(args[1], Number(args[2]), Number(args[3])); break;
			case "key": Key(args[1]); break;
			case "show": Target(args[1], true); break;
			case "lose": Target(args[1], false); break;
			// The text is everything after the path, with its inner spacing kept: "type
			// UI/Twitter/Input  hi  there" sets "hi  there". With no text after the path it sets
			// an empty string.
			case "type": Type(args[1], line.Trim().Substring(args[0].Length).TrimStart().Substring(args[1].Length).Trim()); break;
			case "screen": PrintScreen(); break;
			case "quit": return false;
			default: Error("unknown command " + args[0]); break;
			}
		} catch (IndexOutOfRangeException) {
			Error("missing argument: " + line.Trim());
		} catch (FormatException) {
			Error("bad number: " + line.Trim());
		}
		return !Engine.QuitRequested;
	}

	void Error(string message) {
		output.WriteLine("error: " + message);
	}

	static float Number(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The object at a path of names from a scene root, e.g. "UI/Language/English"; a "#n" step is the n-th child.
	/// Among children of the same name an active one wins.
	/// </summary>
	public static GameObject Find(string path) {
		// Each root is tried against the whole path. A later match replaces an earlier one only
		// when it is active and the earlier one is not; otherwise the first match stays.
		GameObject found = null;
		foreach (GameObject root in Engine.RootObjects) {
			GameObject go = Find(root, path.Split('/'), 0);
			if (go != null && (found == null || (!found.activeInHierarchy && go.activeInHierarchy))) found = go;
		}
		return found;
	}

	static GameObject Find(GameObject go, string[] steps, int i) {
		// i is the index of the step that go has matched, so at the root the first step must equal
		// the root's name.
		if (i == 0 && go.name != steps[0]) return null;
		if (i == steps.Length - 1) return go;
		string step = steps[i + 1];
		GameObject found = null;
		int index;
		// A step such as "#2" picks the child at that index whatever its name. A "#" step that is
		// not a number is matched as an ordinary name.
		if (step.StartsWith("#") && int.TryParse(step.Substring(1), out index)) {
			return index < go.transform.childCount ? Find(go.transform.GetChild(index).gameObject, steps, i + 1) : null;
		}
		foreach (Transform child in go.transform) {
			if (child.name != step) continue;
			GameObject f = Find(child.gameObject, steps, i + 1);
			if (f != null && (found == null || (!found.activeInHierarchy && f.activeInHierarchy))) found = f;
		}
		return found;
	}

	bool Point(string path, float dx, float dy, out Vector3 point) {
		point = Vector3.zero;
		GameObject go = Find(path);
		if (go == null) {
			Error("no object " + path);
			return false;
		}
		if (Camera.main == null) {
			Error("no camera");
			return false;
		}
		// This is the object's pivot in screen pixels plus the offset, with z dropped. Points on
		// the edges of the camera's pixel rect count as on screen.
		Vector3 p = Camera.main.WorldToScreenPoint(go.transform.position);
		point = p = new Vector3(p.x + dx, p.y + dy, 0);
		if (p.x >= 0 && p.x <= Camera.main.pixelWidth && p.y >= 0 && p.y <= Camera.main.pixelHeight) return true;
		Error(path + " is off the screen");
		return false;
	}

	void Tap(string path, float dx, float dy) {
		Vector3 p;
		if (!Point(path, dx, dy, out p)) return;
		// The button is held down over two frames and then left up over two more, so the press and
		// the release each land in frames of their own.
		Engine.SetMousePosition(p);
		Engine.SetMouseButton(0, true);
		Engine.Frame();
		Engine.Frame();
		Engine.SetMouseButton(0, false);
		Engine.Frame();
		Engine.Frame();
	}

	void Drag(string path, float dx, float dy) {
		const int steps = 10;
		Vector3 p;
		if (!Point(path, 0, 0, out p)) return;
		Engine.SetMousePosition(p);
		Engine.SetMouseButton(0, true);
		Engine.Frame();
		for (int i = 1; i <= steps; i++) {
			// The drag takes ten equal steps, one per frame, and the last step reaches the full
			// offset. A dy of 200 moves 20 pixels a frame and ends at the start y plus 200.
			Engine.SetMousePosition(new Vector3(p.x + dx * i / steps, p.y + dy * i / steps, 0));
			Engine.Frame();
		}
		Engine.SetMouseButton(0, false);
		Engine.Frame();
		Engine.Frame();
	}

	void Key(string name) {
		KeyCode key;
		// Key names match KeyCode case-insensitively, so "escape" gives KeyCode.Escape. The key is
		// down for one frame and up the next.
		if (!Enum.TryParse(name, true, out key)) {
			Error("no key " + name);
			return;
		}
		Engine.SetKey(key, true);
		Engine.Frame();
		Engine.SetKey(key, false);
		Engine.Frame();
	}

	void Target(string name, bool seen) {
		bool known = false;
		foreach (GameObject root in Engine.RootObjects)
			foreach (ImageTargetBehaviour t in root.GetComponentsInChildren<ImageTargetBehaviour>(true))
				known |= t.TrackableName == name;
		if (!known) {
			Error("no image target " + name);
			return;
		}
		if (seen) CameraDevice.Instance.See(name);
		else CameraDevice.Instance.Lose(name);
	}

	void Type(string path, string text) {
		GameObject go = Find(path);
		UIInput input = go != null ? go.GetComponent<UIInput>() : null;
		if (input == null) {
			Error("no input " + path);
			return;
		}
		input.text = text;
	}

	// The renderer's stand-in: every widget a person would see, then every sound playing.
	void PrintScreen() {
		Camera cam = Camera.main;
		if (cam == null) {
			Error("no camera");
			return;
		}
		foreach (GameObject root in Engine.RootObjects) {
			foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>()) {
				Vector3 s = w.transform.lossyScale, p = cam.WorldToScreenPoint(w.transform.position);
				// Skips what could not be seen: a disabled or fully transparent widget, a zero
				// scale, or a pivot outside the camera's pixel rect. Objects inactive in the
				// hierarchy never reach this point.
				if (!w.enabled || w.alpha <= 0 || s.x == 0 || s.y == 0 || p.x < 0 || p.x > cam.pixelWidth || p.y < 0 || p.y > cam.pixelHeight) continue;
				string what;
				UIInput input = w.GetComponent<UIInput>();
				// An input is checked first, so its current text is printed instead of its
				// widget's kind. A label with no text prints nothing.
				if (input != null) what = "input \"" + input.text + "\"";
				else if (w is UILabel) {
					if (((UILabel)w).text.Length == 0) continue;
					what = "label \"" + ((UILabel)w).text + "\"";
				} else if (w is UISprite) what = "sprite " + ((UISprite)w).spriteName;
				else what = "texture " + (w.mainTexture != null ? w.mainTexture.width + "x" + w.mainTexture.height : "none");
				// A line looks like: UI/Main/Help label "Point the camera at a sign" 1 @640,100.
				// Alpha keeps up to two decimals, so 0.5 prints as "0.5", and the pivot is rounded
				// to whole pixels.
				output.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2:0.##} @{3:0},{4:0}", PathOf(w.transform), what, w.alpha, p.x, p.y));
			}
			foreach (AudioSource a in root.GetComponentsInChildren<AudioSource>())
				if (a.isPlaying && a.clip != null) output.WriteLine(PathOf(a.transform) + " sound \"" + a.clip.name + "\"");
		}
	}

	static string PathOf(Transform t) {
		string path = t.name;
		for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
		return path;
	}
}
