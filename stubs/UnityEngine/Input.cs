// Stand-in for Unity's engine: Input, keys from the host's commands; no joystick (axes 0, buttons false).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		internal static HashSet<KeyCode> s_requested = new HashSet<KeyCode>();  // held during the next frame
		internal static HashSet<KeyCode> s_forced = new HashSet<KeyCode>();     // pressed anew in the next frame
		static HashSet<KeyCode> s_held = new HashSet<KeyCode>();
		static HashSet<KeyCode> s_down = new HashSet<KeyCode>();

		// The axes and buttons of the project's input settings.
		static readonly HashSet<string> s_axes = new HashSet<string> {
			"L_XAxis_1", "L_YAxis_1", "R_XAxis_1", "Triggers_1",
			"L_XAxis_2", "L_YAxis_2", "R_XAxis_2", "Triggers_2" };
		static readonly HashSet<string> s_buttons = new HashSet<string> {
			"A_1", "B_1", "X_1", "Y_1", "LB_1", "RB_1",
			"A_2", "B_2", "X_2", "Y_2", "LB_2", "RB_2" };

		internal static void NewFrame()
		{
			HashSet<KeyCode> held = new HashSet<KeyCode>(s_requested);
			s_down = new HashSet<KeyCode>();
			foreach (KeyCode k in held)
				if (!s_held.Contains(k) || s_forced.Contains(k)) s_down.Add(k);
			s_held = held;
			s_forced = new HashSet<KeyCode>();
		}

		internal static void Clear()
		{
			s_requested = new HashSet<KeyCode>();
			s_forced = new HashSet<KeyCode>();
			s_held = new HashSet<KeyCode>();
			s_down = new HashSet<KeyCode>();
		}

		public static bool GetKey(KeyCode key) { return s_held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return s_down.Contains(key); }
		public static bool anyKeyDown { get { return s_down.Count > 0; } }

		public static string[] GetJoystickNames() { return new string[0]; }

		public static float GetAxis(string axisName)
		{
			if (!s_axes.Contains(axisName)) throw new ArgumentException("Input Axis " + axisName + " is not setup.");
			return 0f;
		}
		public static bool GetButton(string buttonName) { CheckButton(buttonName); return false; }
		public static bool GetButtonDown(string buttonName) { CheckButton(buttonName); return false; }
		static void CheckButton(string buttonName)
		{
			if (!s_buttons.Contains(buttonName)) throw new ArgumentException("Input Button " + buttonName + " is not setup.");
		}
	}
}
