// Stand-in for Unity's engine: ParticleSystem (play state and settings kept, nothing simulated).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public Color startColor = new Color(1f, 1f, 1f, 1f);
		public float startSize = 1f;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		[System.NonSerialized] bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; }
		public void Stop() { m_playing = false; }
		public void Clear() { }
		public void Simulate(float t) { }
		public void Emit(int count) { }
	}
}
