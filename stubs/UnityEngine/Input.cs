// Stand-in for the Unity engine's Input: keys, mouse, touches and axes as the host set them for the frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Input
	{
		static HashSet<KeyCode> s_keys = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_lastKeys = new HashSet<KeyCode>();
		static bool s_mouse, s_lastMouse;
		static Vector3 s_mousePosition;
		static Touch[] s_touches = new Touch[0];
		static Dictionary<string, float> s_axes = new Dictionary<string, float>();

		internal static void Set(InputState state)
		{
			s_lastKeys = s_keys;
			s_lastMouse = s_mouse;
			s_keys = state == null ? new HashSet<KeyCode>() : new HashSet<KeyCode>(state.keys);
			s_mouse = state != null && state.mouseButton;
			if (state != null && state.mousePosition.HasValue)
				s_mousePosition = state.mousePosition.Value;
			s_touches = state == null ? new Touch[0] : state.touches;
			s_axes = state == null ? new Dictionary<string, float>() : state.axes;
		}

		public static bool GetKey(KeyCode key)
		{
			return s_keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return s_keys.Contains(key) && !s_lastKeys.Contains(key);
		}

		public static bool GetKeyUp(KeyCode key)
		{
			return !s_keys.Contains(key) && s_lastKeys.Contains(key);
		}

		public static bool anyKeyDown
		{
			get { return s_keys.Any(k => !s_lastKeys.Contains(k)) || GetMouseButtonDown(0); }
		}

		public static bool GetMouseButton(int button)
		{
			// Only the left button (0) is ever pressed in this stub; Unity also reports the right
			// (1) and middle (2) buttons.
			return button == 0 && s_mouse;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && s_mouse && !s_lastMouse;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !s_mouse && s_lastMouse;
		}

		public static Vector3 mousePosition
		{
			get { return s_mousePosition; }
		}

		public static int touchCount
		{
			get { return s_touches.Length; }
		}

		public static Touch[] touches
		{
			get { return s_touches; }
		}

		public static float GetAxis(string axisName)
		{
			float value;
			// The host's value is returned as set, with no smoothing, and an unknown axis name
			// gives 0; Unity smooths keyboard axes and throws for an axis that is not set up.
			return s_axes.TryGetValue(axisName, out value) ? value : 0f;
		}
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public enum TouchPhase
	{
		Began,
		Stationary
	}

	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		JoystickButton0 = 330,
		JoystickButton1 = 331,
		JoystickButton3 = 333
	}
}
