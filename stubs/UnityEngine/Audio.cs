// Stand-in for Unity's engine: AudioClip and AudioSource (plays printed as "[sound] OBJNAME" or "[sound] OBJNAME: CLIP").
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		[System.NonSerialized] bool m_playing;

		public bool isPlaying { get { return m_playing; } }

		public void Play() { m_playing = true; Print(clip); }
		public void Stop() { m_playing = false; }

		void Print(AudioClip c)
		{
			Engine.Print("[sound] " + name + (c != null && !string.IsNullOrEmpty(c.name) ? ": " + c.name : ""));
		}
	}
}

namespace UnityEngine.Audio
{
	// Values kept per parameter; SetFloat printed as "[mixer] PARAM = VALUE".
	public class AudioMixer : Object
	{
		readonly System.Collections.Generic.Dictionary<string, float> m_values = new System.Collections.Generic.Dictionary<string, float>();

		public bool SetFloat(string name, float value)
		{
			m_values[name] = value;
			Engine.Print("[mixer] " + name + " = " + value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return true;
		}

		public bool GetFloat(string name, out float value)
		{
			return m_values.TryGetValue(name, out value);
		}
	}
}
