// The engine's stand-in: Input, answering with the keys, buttons and mouse state that EngineHost is fed.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _downNext = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _upNext = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKeyDown { get { return _down.Count > 0; } }

		public static bool GetKey(KeyCode key) { return _held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return _down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return _up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
		/// <summary>
		/// Axes are read straight from the held keys, with no smoothing, joystick or Input Manager
		/// settings, so they jump between -1, 0 and 1. An unknown axis name gives 0 here, unlike
		/// Unity, which throws an ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Horizontal":
					return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
				case "Vertical":
					return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
				default:
					return 0f;
			}
		}

		internal static void Press(KeyCode key, bool down)
		{
			if (down)
				_downNext.Add(key);
			else
				_upNext.Add(key);
		}

		internal static void BeginFrame()
		{
			_down.Clear();
			_up.Clear();
			foreach (KeyCode key in _downNext)
				if (_held.Add(key))
					_down.Add(key);
			foreach (KeyCode key in _upNext)
				if (_held.Remove(key))
					_up.Add(key);
			_downNext.Clear();
			_upNext.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Exclaim = 33,
		DoubleQuote = 34,
		Hash = 35,
		Dollar = 36,
		Ampersand = 38,
		Quote = 39,
		LeftParen = 40,
		RightParen = 41,
		Asterisk = 42,
		Plus = 43,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58,
		Semicolon = 59,
		Less = 60,
		Equals = 61,
		Greater = 62,
		Question = 63,
		At = 64,
		LeftBracket = 91,
		Backslash = 92,
		RightBracket = 93,
		Caret = 94,
		Underscore = 95,
		BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266,
		KeypadDivide = 267,
		KeypadMultiply = 268,
		KeypadMinus = 269,
		KeypadPlus = 270,
		KeypadEnter = 271,
		KeypadEquals = 272,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300,
		CapsLock = 301,
		ScrollLock = 302,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		LeftCommand = 310,
		LeftWindows = 311,
		RightWindows = 312,
		AltGr = 313,
		Print = 316,
		Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
