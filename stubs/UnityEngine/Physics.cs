// Stand-in for Unity's physics: Box and Sphere colliders, Rigidbody, and OnTriggerEnter when a pair starts to overlap.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		internal Rigidbody attachedRigidbody { get { return m_gameObject.GetComponentInParent<Rigidbody>(); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
	}

	/// <summary>
	/// Here a Rigidbody only marks which colliders belong together for triggers; it has no velocity
	/// or gravity, unlike Unity's, which moves under physics unless kinematic.
	/// </summary>
	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public static class Physics
	{
		static HashSet<(int, int)> s_touching = new HashSet<(int, int)>();

		// A collider's world shape: a sphere (radius > 0) or an oriented box (axes and half sizes).
		struct Shape
		{
			public Collider c;
			public Rigidbody body;
			public Vector3 center;
			public float radius;
			public Vector3[] axes;
			public float[] half;
		}

		internal static void Clear() { s_touching = new HashSet<(int, int)>(); }

		/// <summary>
		/// Only OnTriggerEnter is sent, on the frame a pair starts to overlap; Unity also sends
		/// OnTriggerStay and OnTriggerExit, which this stub never does.
		/// </summary>
		internal static void Triggers()
		{
			List<Shape> shapes = new List<Shape>();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component comp in go.m_components)
					if (comp is Collider c && c.enabled && !c.m_destroyed) shapes.Add(MakeShape(c));
			}
			HashSet<(int, int)> touching = new HashSet<(int, int)>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < shapes.Count; i++)
				for (int j = i + 1; j < shapes.Count; j++)
				{
					Shape a = shapes[i], b = shapes[j];
					if (!a.c.isTrigger && !b.c.isTrigger) continue;
					if (a.body is null && b.body is null) continue;
					if (!(a.body is null) && ReferenceEquals(a.body, b.body)) continue;
					if (!LayerMatrix.Meet(a.c.m_gameObject.layer, b.c.m_gameObject.layer)) continue;
					if (!Overlap(a, b)) continue;
					(int, int) key = a.c.m_id < b.c.m_id ? (a.c.m_id, b.c.m_id) : (b.c.m_id, a.c.m_id);
					touching.Add(key);
					if (!s_touching.Contains(key)) entered.Add(new KeyValuePair<Collider, Collider>(a.c, b.c));
				}
			s_touching = touching;
			foreach (KeyValuePair<Collider, Collider> pair in entered)
			{
				Send(pair.Key, pair.Value);
				Send(pair.Value, pair.Key);
			}
		}

		// OnTriggerEnter goes to the scripts on the collider's object and on its Rigidbody's object.
		static void Send(Collider self, Collider other)
		{
			if (self.m_destroyed) return;
			GameObject go = self.m_gameObject;
			Rigidbody body = self.attachedRigidbody;
			SendTo(go, other);
			if (!(body is null) && !ReferenceEquals(body.m_gameObject, go)) SendTo(body.m_gameObject, other);
		}

		static void SendTo(GameObject go, Collider other)
		{
			foreach (Component c in go.m_components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_destroyed) Messages.Send(mb, "OnTriggerEnter", other);
		}

		static Shape MakeShape(Collider c)
		{
			Transform t = c.transform;
			Vector3 scale = t.lossyScale;
			Shape s = new Shape();
			s.c = c;
			s.body = c.attachedRigidbody;
			if (c is SphereCollider sphere)
			{
				s.center = t.TransformPoint(sphere.center);
				s.radius = sphere.radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
			}
			else
			{
				BoxCollider box = (BoxCollider)c;
				Quaternion rot = t.rotation;
				s.center = t.TransformPoint(box.center);
				s.axes = new[] { rot * new Vector3(1f, 0f, 0f), rot * new Vector3(0f, 1f, 0f), rot * new Vector3(0f, 0f, 1f) };
				s.half = new[] { Math.Abs(box.size.x * scale.x) / 2f, Math.Abs(box.size.y * scale.y) / 2f, Math.Abs(box.size.z * scale.z) / 2f };
			}
			return s;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.axes == null && b.axes == null)
			{
				Vector3 d = a.center - b.center;
				float r = a.radius + b.radius;
				return Vector3.Dot(d, d) <= r * r;
			}
			if (a.axes == null) return SphereBox(a, b);
			if (b.axes == null) return SphereBox(b, a);
			return BoxBox(a, b);
		}

		static bool SphereBox(Shape sphere, Shape box)
		{
			Vector3 d = sphere.center - box.center;
			Vector3 closest = box.center;
			for (int i = 0; i < 3; i++)
			{
				float dist = Vector3.Dot(d, box.axes[i]);
				dist = Math.Max(-box.half[i], Math.Min(box.half[i], dist));
				closest = closest + box.axes[i] * dist;
			}
			Vector3 v = sphere.center - closest;
			return Vector3.Dot(v, v) <= sphere.radius * sphere.radius;
		}

		// Separating axis test for two oriented boxes.
		static bool BoxBox(Shape a, Shape b)
		{
			Vector3 d = b.center - a.center;
			List<Vector3> axes = new List<Vector3>(a.axes);
			axes.AddRange(b.axes);
			foreach (Vector3 u in a.axes)
				foreach (Vector3 v in b.axes)
				{
					Vector3 cross = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
					if (Vector3.Dot(cross, cross) > 1e-8f) axes.Add(cross);
				}
			foreach (Vector3 axis in axes)
			{
				float ra = 0f, rb = 0f;
				for (int i = 0; i < 3; i++)
				{
					ra += a.half[i] * Math.Abs(Vector3.Dot(a.axes[i], axis));
					rb += b.half[i] * Math.Abs(Vector3.Dot(b.axes[i], axis));
				}
				if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
			}
			return true;
		}
	}
}
