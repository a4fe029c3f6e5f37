// Stand-in for Unity's engine: Object, the base of every engine object (name, Destroy, Instantiate, Find).
using System;

namespace UnityEngine
{
	public class Object
	{
		static int s_nextId = 1;
		internal int m_id = s_nextId++;
		internal bool m_destroyed;
		string m_name = "";

		/// <summary>
		/// A destroyed object still gives its name in this stub, while Unity throws
		/// MissingReferenceException.
		/// </summary>
		public virtual string name { get { return m_name; } set { m_name = value; } }

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return other is Object ? ReferenceEquals(this, other) : (other == null && m_destroyed); }
		public override int GetHashCode() { return m_id; }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.m_destroyed;
			bool bNull = b is null || b.m_destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.m_destroyed; }

		public static void Destroy(Object obj) { Engine.QueueDestroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.QueueDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go is null) return;
			go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Clone(original, null, null, parent); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
	}
}
