// Stand-in for Unity's engine: Application (scene loads at the end of the frame, Quit).
namespace UnityEngine
{
	public static class Application
	{
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static string loadedLevelName { get { return Engine.SceneName; } }
		public static void Quit()
		{
			Engine.Print("[quit]");
			Engine.QuitRequested = true;
		}
	}
}
