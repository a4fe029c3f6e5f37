// Stand-in for Unity's engine: Time, game time advancing 1/60 s a frame.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get { return (float)Engine.s_time; } }
	}
}
