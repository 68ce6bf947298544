// Stand-in for UnityEngine's Input (no Unity here): key, mouse and touch state the host sets, with per-frame down/up edges.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public float deltaTime { get; set; }
		public int tapCount { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyCode> toPress = new List<KeyCode>(), toRelease = new List<KeyCode>(), releaseNext = new List<KeyCode>();
		static readonly bool[] mouseWanted = new bool[3], mouseHeld = new bool[3], mouseDown = new bool[3], mouseUp = new bool[3];
		static Touch[] current = new Touch[0], given;
		static Vector3 lastTouchPosition;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Nothing here reads this flag, so touches never show up as mouse state, unlike Unity,
		/// where a true value makes touches also report as mouse input.
		/// </summary>
		public static bool simulateMouseWithTouches { get; set; } = true;
		/// <summary>
		/// Settable here, and SetTouches turns it on when it is given touches; in Unity it is
		/// read-only and comes from the device.
		/// </summary>
		public static bool touchSupported { get; set; }
		public static int touchCount { get { return current.Length; } }
		public static Touch GetTouch(int index) { return current[index]; }

		/// <summary>
		/// Mouse key codes (Mouse0 and up) count as held only when the host presses them through
		/// Press, unlike Unity, where GetKey(KeyCode.Mouse0) follows the left mouse button.
		/// </summary>
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButton(int button) { return button >= 0 && button < 3 && mouseHeld[button]; }
		public static bool GetMouseButtonDown(int button) { return button >= 0 && button < 3 && mouseDown[button]; }
		public static bool GetMouseButtonUp(int button) { return button >= 0 && button < 3 && mouseUp[button]; }

		internal static void Press(KeyCode key, bool oneFrame)
		{
			toPress.Add(key);
			toRelease.Remove(key);
			if (oneFrame) releaseNext.Add(key);
		}
		internal static void Release(KeyCode key) { toRelease.Add(key); }

		internal static void SetMouse(Vector3 screen, bool pressed, int button)
		{
			mousePosition = screen;
			mouseWanted[button] = pressed;
		}

		internal static void SetTouches(Touch[] touches)
		{
			given = touches.Length > 0 ? touches : null;
			if (given != null) touchSupported = true;
		}

		// Turns what the host asked for since the last frame into this frame's state and edges.
		internal static void BeginFrame()
		{
			down.Clear();
			up.Clear();
			foreach (KeyCode k in toRelease) if (held.Remove(k)) up.Add(k);
			toRelease.Clear();
			foreach (KeyCode k in toPress) if (held.Add(k)) down.Add(k);
			toPress.Clear();
			toRelease.AddRange(releaseNext);
			releaseNext.Clear();
			for (int b = 0; b < 3; b++)
			{
				mouseDown[b] = mouseWanted[b] && !mouseHeld[b];
				mouseUp[b] = !mouseWanted[b] && mouseHeld[b];
				mouseHeld[b] = mouseWanted[b];
			}
			// If the host gives no touches, a held or just-released left button becomes one touch
			// with phase Began, Moved, Stationary or Ended, unlike Unity, where a mouse produces
			// no touches.
			if (given != null) current = given;
			else if (mouseHeld[0] || mouseUp[0])
			{
				Vector3 delta = mouseDown[0] ? Vector3.zero : mousePosition - lastTouchPosition;
				TouchPhase phase = mouseDown[0] ? TouchPhase.Began : mouseUp[0] ? TouchPhase.Ended : delta == Vector3.zero ? TouchPhase.Stationary : TouchPhase.Moved;
				current = new[] { new Touch { position = mousePosition, deltaPosition = delta, deltaTime = Time.unscaledDeltaTime, tapCount = 1, phase = phase } };
			}
			else current = new Touch[0];
			lastTouchPosition = mousePosition;
		}

		internal static void Reset()
		{
			held.Clear(); down.Clear(); up.Clear();
			toPress.Clear(); toRelease.Clear(); releaseNext.Clear();
			for (int b = 0; b < 3; b++) mouseWanted[b] = mouseHeld[b] = mouseDown[b] = mouseUp[b] = false;
			current = new Touch[0];
			given = null;
			mousePosition = lastTouchPosition = Vector3.zero;
			touchSupported = false;
			simulateMouseWithTouches = true;
		}
	}

	public enum KeyCode
	{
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
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, RightCommand = 309, LeftCommand = 310, LeftWindows = 311, RightWindows = 312,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
