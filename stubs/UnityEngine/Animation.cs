// Stand-in for Unity's engine: Animator (parameters recorded, printed as "[anim] OBJNAME.PARAM = VALUE") and the
// legacy Animation (clips played printed as "[clip] OBJNAME: CLIP").
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_name;
		public bool IsName(string name) { return m_name == name; }
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		[System.NonSerialized] Dictionary<string, object> m_params = new Dictionary<string, object>();
		[System.NonSerialized] string m_state = "";
		// The controller's transitions the code relies on: "PARAM=VALUE" -> state entered when a parameter takes that value.
		[System.NonSerialized] Dictionary<string, string> m_states = new Dictionary<string, string>();

		// Host side: when bool PARAM is set to VALUE, layer 0 goes to STATE.
		public void MapBool(string param, bool value, string state) { m_states[param + "=" + Format(value)] = state; }

		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetFloat(string name, float value) { Set(name, value); }
		public float GetFloat(string name) { object v; return m_params.TryGetValue(name, out v) && v is float f ? f : 0f; }

		public void Play(string stateName)
		{
			m_state = stateName;
			Engine.Print("[clip] " + name + ": " + stateName);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_name = m_state }; }

		void Set(string param, object value)
		{
			object old;
			if (m_params.TryGetValue(param, out old) && old.Equals(value)) return;
			m_params[param] = value;
			Engine.Print("[anim] " + name + "." + param + " = " + Format(value));
			Enter(param + "=" + Format(value));
		}

		void Enter(string key)
		{
			string state;
			if (m_states.TryGetValue(key, out state)) m_state = state;
		}

		static string Format(object value)
		{
			if (value is bool b) return b ? "true" : "false";
			if (value is float f) return f.ToString(CultureInfo.InvariantCulture);
			return value.ToString();
		}
	}

	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float weight;
		public AnimationClip clip;
	}

	public class Animation : Behaviour
	{
		[System.NonSerialized] Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { this[newName].clip = clip; }

		// A clip's state by name (made on first use: clips here are blank).
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!m_states.TryGetValue(name, out s)) { s = new AnimationState { name = name }; m_states[name] = s; }
				return s;
			}
		}

		public bool Play(string animation)
		{
			Engine.Print("[clip] " + name + ": " + animation);
			return true;
		}
		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers); }
		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			Play(animation);
			return this[animation];
		}
		public void Blend(string animation, float targetWeight, float fadeLength) { this[animation].weight = targetWeight; }
		public void Stop() { }
	}

	public class AnimationClip : Object { }
}
