// Stand-in for UnityEngine's Input and KeyCode (the engine is not rebuilt): the host sets the held states through Engine; edges last one frame.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// The host sets mouse, key and axis states instead of real devices, and only three mouse
	/// buttons are tracked.
	/// </summary>
	public static class Input {
		internal static Vector3 mouse;
		internal static readonly bool[] mouseSet = new bool[3], mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		internal static readonly HashSet<KeyCode> keysSet = new HashSet<KeyCode>(), keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get { return mouse; } }
		public static bool anyKey { get { return keysHeld.Count > 0 || mouseHeld[0] || mouseHeld[1] || mouseHeld[2]; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || mouseDown[0] || mouseDown[1] || mouseDown[2]; } }

		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }
		/// <summary>
		/// Unlike Unity, GetKey(KeyCode.Mouse0) does not follow the mouse button. It is true only
		/// if the host put that code in keysSet.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
		/// an axis that is not set up.
		/// </summary>
		public static float GetAxisRaw(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }
		/// <summary>
		/// Unity smooths GetAxis by sensitivity and gravity, but here it returns the raw value.
		/// </summary>
		public static float GetAxis(string axisName) { return GetAxisRaw(axisName); }

		// Called at the start of each frame: the held states set by the host become this frame's, with their edges.
		internal static void NextFrame() {
			for (int i = 0; i < 3; i++) {
				mouseDown[i] = mouseSet[i] && !mouseHeld[i];
				mouseUp[i] = !mouseSet[i] && mouseHeld[i];
				mouseHeld[i] = mouseSet[i];
			}
			keysDown.Clear();
			keysUp.Clear();
			foreach (KeyCode k in keysSet) if (!keysHeld.Contains(k)) keysDown.Add(k);
			foreach (KeyCode k in keysHeld) if (!keysSet.Contains(k)) keysUp.Add(k);
			keysHeld.Clear();
			keysHeld.UnionWith(keysSet);
		}

		internal static void Reset() {
			mouse = Vector3.zero;
			for (int i = 0; i < 3; i++) mouseSet[i] = mouseHeld[i] = mouseDown[i] = mouseUp[i] = false;
			keysSet.Clear(); keysHeld.Clear(); keysDown.Clear(); keysUp.Clear();
			axes.Clear();
		}
	}

	public enum KeyCode {
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightApple, LeftApple,
		LeftWindows = 311, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9
	}
}
