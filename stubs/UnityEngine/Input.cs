// Stand-in for the Unity engine's Input: keys and taps fed by Engine.PressKey and Engine.Touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static List<KeyCode> s_Pressed = new List<KeyCode>();
		internal static List<Vector3> s_Touches = new List<Vector3>();
		static HashSet<KeyCode> s_Down = new HashSet<KeyCode>(), s_Held = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
		static bool s_MouseDown, s_MouseHeld, s_MouseUp;
		public static Vector3 mousePosition { get; private set; }

		/// <summary>
		/// A queued key counts as held only in the frame that consumes it and reads as released in
		/// the next. Each queued touch likewise presses the mouse for just one frame. In Unity, a
		/// key or button stays held for as long as it is physically down.
		/// </summary>
		internal static void BeginFrame()
		{
			s_Up = s_Held;
			s_Down = new HashSet<KeyCode>(s_Pressed);
			s_Held = new HashSet<KeyCode>(s_Pressed);
			s_Pressed.Clear();
			s_MouseUp = s_MouseHeld;
			s_MouseDown = s_MouseHeld = s_Touches.Count > 0;
			if (s_MouseDown) { mousePosition = s_Touches[0]; s_Touches.RemoveAt(0); }
		}

		internal static void Reset()
		{
			s_Pressed.Clear();
			s_Touches.Clear();
			s_Down.Clear(); s_Held.Clear(); s_Up.Clear();
			s_MouseDown = s_MouseHeld = s_MouseUp = false;
			mousePosition = Vector3.zero;
		}

		public static bool GetKey(KeyCode key) { return s_Held.Contains(key) || key == KeyCode.Mouse0 && s_MouseHeld; }
		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key) || key == KeyCode.Mouse0 && s_MouseDown; }
		public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key) || key == KeyCode.Mouse0 && s_MouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && s_MouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_MouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && s_MouseUp; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		RightCommand = 309, RightApple = 309, LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313,
		Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
