// Stand-in for Unity's engine: immediate-mode GUI (nothing drawn, no mouse: buttons never clicked), Screen, Cursor.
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
		public static void Box(Rect position, string text) { }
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
