// Stand-in for Unity's engine: immediate-mode GUI (boxes print their text, no mouse: buttons never clicked), Screen, Cursor.
namespace UnityEngine
{
	public class GUIStyle
	{
		public Font font;
	}

	public sealed class GUILayoutOption { }

	public static class GUI
	{
		public static Color backgroundColor = new Color(1f, 1f, 1f, 1f);
		internal static System.Collections.Generic.Dictionary<string, string> s_boxes = new System.Collections.Generic.Dictionary<string, string>();

		// Prints `[gui] TEXT` when the box drawn at that place shows a new text.
		public static void Box(Rect position, string text)
		{
			string place = position.x + "," + position.y;
			string shown;
			if (s_boxes.TryGetValue(place, out shown) && shown == text) return;
			s_boxes[place] = text;
			Engine.Print("[gui] " + text.Replace("\n", " "));
		}
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
	}

	public static class Screen
	{
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
	}

	public static class Cursor
	{
		public static bool visible = true;
	}
}
