// Stand-in for Unity's player loop: the host's handle on the engine (scenes, frames, input, output).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
	/// <summary>
	/// Runs a Unity-style scene and frame loop for a host program. LoadScene destroys each root
	/// object not marked to be kept and calls SceneBuilder with activation deferred. It then gives
	/// the deferred scripts Awake and OnEnable and broadcasts OnLevelWasLoaded. Each Step advances
	/// a fixed 1/60 s clock, then runs queued Starts, FixedUpdate, trigger checks, Update,
	/// coroutines, Invokes, LateUpdate, OnGUI, end-of-frame coroutines, due destroys and any
	/// requested scene load, in that order. Static lists shared by these parts hold the objects,
	/// scripts, coroutines, Invokes and pending destroys.
	/// </summary>
	public static class Engine
	{
		public static Func<string, bool> SceneBuilder;
		public static Action<string> Output = Console.WriteLine;
		public static string SceneName;
		public static int FrameCount;
		public static bool QuitRequested;
		public static bool RealTime;
		public static event Action PreFrame;

		internal const float FrameTime = 1f / 60f;
		internal static double s_time;

		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_deferred = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> s_startQueue = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, double>> s_destroyQueue = new List<KeyValuePair<Object, double>>();
		static bool s_building;
		static string s_pendingScene;
		static readonly Stopwatch s_clock = Stopwatch.StartNew();
		static double s_nextFrameAt;

		class InvokeEntry
		{
			public MonoBehaviour mb;
			public string name;
			public double due;
			public float repeat;
		}

		// ---------- host API ----------

		public static IEnumerable<GameObject> Objects { get { return SceneObjects(); } }

		public static void LoadScene(string name)
		{
			s_pendingScene = null;
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.transform.m_parent == null && !go.m_keep) DestroyNow(go);
			Purge();
			SceneName = name;
			GUI.s_boxes.Clear();
			bool known = false;
			s_building = true;
			try
			{
				if (SceneBuilder != null) known = SceneBuilder(name);
			}
			catch (Exception e)
			{
				PrintException(e);
			}
			finally
			{
				s_building = false;
			}
			Print("[scene] " + name + (known ? "" : " (empty scene)"));
			MonoBehaviour[] woken = s_deferred.ToArray();
			s_deferred.Clear();
			foreach (MonoBehaviour mb in woken) Wake(mb);
			// OnLevelWasLoaded always gets 0 here, whatever scene was loaded, unlike Unity, which
			// passes the loaded level's index.
			Broadcast("OnLevelWasLoaded", 0);
		}

		public static void Step()
		{
			if (RealTime)
			{
				double now = s_clock.Elapsed.TotalSeconds;
				if (s_nextFrameAt > now) Thread.Sleep(TimeSpan.FromSeconds(s_nextFrameAt - now));
				s_nextFrameAt = Math.Max(s_nextFrameAt, now) + FrameTime;
			}
			try
			{
				PreFrame?.Invoke();
			}
			catch (Exception e)
			{
				PrintException(e);
			}
			FrameCount++;
			// Game time grows by exactly 1/60 s a frame even with RealTime on, which only paces
			// the wall clock; in Unity, time follows the real length of each frame.
			s_time = FrameCount * (double)FrameTime;
			Input.NewFrame();

			RunStarts();
			// FixedUpdate runs exactly once per Step here, unlike Unity, which runs it zero or
			// more times a frame to keep pace with its fixed timestep.
			CallAll("FixedUpdate");
			Physics.Triggers();
			RunStarts();
			CallAll("Update");
			RunCoroutines(false);
			RunInvokes();
			RunStarts();
			CallAll("LateUpdate");
			// OnGUI runs once per frame here, while Unity calls it once for each GUI event, so
			// several times a frame.
			CallAll("OnGUI");
			RunCoroutines(true);
			RunDestroys();
			if (s_pendingScene != null) LoadScene(s_pendingScene);
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
		}

		public static void Press(params KeyCode[] keys)
		{
			Input.s_requested = new HashSet<KeyCode>(keys);
			Input.s_forced = new HashSet<KeyCode>(keys);
			Step();
			Input.s_requested.Clear();
		}

		public static void Hold(float seconds, params KeyCode[] keys)
		{
			Input.s_requested = new HashSet<KeyCode>(keys);
			Input.s_forced = new HashSet<KeyCode>(keys);
			int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
			for (int i = 0; i < frames && !QuitRequested; i++) Step();
			Input.s_requested.Clear();
		}

		public static void Type(string text)
		{
			UI.InputField field = UI.InputField.s_focused;
			if (field == null || !field.gameObject.activeInHierarchy)
			{
				Print("[error] type: no focused InputField");
				Step();
				return;
			}
			UI.InputField.s_focused = null;
			field.text = text;
			try
			{
				field.onEndEdit.Invoke(text);
			}
			catch (Exception e)
			{
				PrintException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
			Step();
		}

		public static void Broadcast(string method, params object[] args)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (!mb.m_destroyed && !mb.m_gameObject.m_prefab && mb.m_gameObject.activeInHierarchy)
					Messages.Send(mb, method, args);
		}

		public static void MakePrefab(GameObject root)
		{
			MarkPrefab(root);
		}

		static void MarkPrefab(GameObject go)
		{
			go.m_prefab = true;
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour mb) s_deferred.Remove(mb);
			foreach (Transform child in go.transform.m_children) MarkPrefab(child.m_gameObject);
		}

		public static void Reset()
		{
			foreach (GameObject go in s_objects) { go.m_destroyed = true; foreach (Component c in go.m_components) c.m_destroyed = true; }
			s_objects.Clear();
			s_behaviours.Clear();
			s_deferred.Clear();
			s_startQueue.Clear();
			s_coroutines.Clear();
			s_invokes.Clear();
			s_destroyQueue.Clear();
			s_pendingScene = null;
			s_building = false;
			SceneName = null;
			FrameCount = 0;
			s_time = 0;
			QuitRequested = false;
			RealTime = false;
			Input.Clear();
			Physics.Clear();
			PlayerPrefs.s_values = null;
			UI.InputField.s_focused = null;
		}

		// ---------- internals ----------

		internal static void Print(string line) { Output?.Invoke(line); }

		internal static void PrintException(Exception e)
		{
			Print("[error] " + e.GetType().Name + ": " + e.Message);
			string stack = e.StackTrace;
			if (!string.IsNullOrEmpty(stack)) Print("  " + stack.Split('\n')[0].Trim());
		}

		internal static void RequestLoad(string name) { s_pendingScene = name; }

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static IEnumerable<GameObject> SceneObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && !go.m_prefab) yield return go;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.m_components.ToArray())
					if (!c.m_destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			s_behaviours.Add(mb);
			if (!c.m_gameObject.m_prefab && c.m_gameObject.activeInHierarchy) Activate(mb);
		}

		static void Activate(MonoBehaviour mb)
		{
			if (s_building) s_deferred.Add(mb);
			else Wake(mb);
		}

		// Awake (once) and OnEnable for a script whose object is active.
		static void Wake(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (mb.m_destroyed || go.m_prefab || !go.activeInHierarchy) return;
			if (!mb.m_awoken)
			{
				mb.m_awoken = true;
				Messages.Send(mb, "Awake");
			}
			if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && go.activeInHierarchy)
			{
				mb.m_onEnabled = true;
				if (!mb.m_started) s_startQueue.Add(mb);
				Messages.Send(mb, "OnEnable");
			}
		}

		static void Sleep(MonoBehaviour mb, bool stopCoroutines)
		{
			if (stopCoroutines) StopCoroutines(mb, null, null);
			if (!mb.m_onEnabled) return;
			mb.m_onEnabled = false;
			Messages.Send(mb, "OnDisable");
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.m_activeSelf == value) return;
			bool was = go.activeInHierarchy;
			go.m_activeSelf = value;
			ActiveChanged(go, was);
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || go.m_prefab) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectTree(go, list);
			foreach (MonoBehaviour mb in list)
			{
				if (now) Activate(mb);
				else Sleep(mb, true);
			}
		}

		static void CollectTree(GameObject go, List<MonoBehaviour> list)
		{
			foreach (Component c in go.m_components)
				if (c is MonoBehaviour mb && !mb.m_destroyed) list.Add(mb);
			foreach (Transform child in go.transform.m_children)
				if (child.m_gameObject.m_activeSelf) CollectTree(child.m_gameObject, list);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			GameObject go = mb.m_gameObject;
			if (go.m_prefab || !mb.m_awoken || !go.activeInHierarchy) return;
			if (mb.m_enabled) Wake(mb);
			else Sleep(mb, false);
		}

		static void RunStarts()
		{
			while (s_startQueue.Count > 0)
			{
				MonoBehaviour[] list = s_startQueue.ToArray();
				s_startQueue.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (mb.m_started || mb.m_destroyed || !mb.m_onEnabled) continue;
					mb.m_started = true;
					IEnumerator routine = Messages.Call(mb, "Start", new object[0]) as IEnumerator;
					if (routine != null && mb.m_gameObject.activeInHierarchy) StartCoroutine(mb, routine, null);
				}
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in s_behaviours.ToArray())
				if (mb.m_started && mb.m_onEnabled && !mb.m_destroyed && Messages.Has(mb, message))
					Messages.Send(mb, message);
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
		{
			if (!mb.m_gameObject.activeInHierarchy || mb.m_gameObject.m_prefab)
			{
				Print("[error] Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.m_owner = mb;
			co.m_name = name;
			co.m_routine = routine;
			co.m_stack.Push(routine);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					PrintException(e);
					co.m_done = true;
					return;
				}
				if (co.m_done) return;
				if (!moved)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) co.m_done = true;
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_stack.Push(nested);
					continue;
				}
				co.m_waitFrame = FrameCount;
				co.m_waitUntil = 0;
				co.m_waitEndOfFrame = false;
				co.m_waitFor = null;
				if (current is Coroutine other) co.m_waitFor = other;
				else if (current is WaitForSeconds w) co.m_waitUntil = s_time + w.m_seconds;
				else if (current is WaitForEndOfFrame) co.m_waitEndOfFrame = true;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (co.m_owner.m_destroyed || !co.m_owner.m_gameObject.activeInHierarchy) { co.m_done = true; continue; }
				if (co.m_waitEndOfFrame != endOfFrame) continue;
				if (co.m_waitFor != null)
				{
					if (!co.m_waitFor.m_done) continue;
				}
				else if (!endOfFrame && (FrameCount <= co.m_waitFrame || s_time + 1e-9 < co.m_waitUntil)) continue;
				Advance(co);
			}
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutines(MonoBehaviour mb, string name, IEnumerator routine)
		{
			foreach (Coroutine co in s_coroutines)
			{
				if (!ReferenceEquals(co.m_owner, mb)) continue;
				if (name != null && co.m_name != name) continue;
				if (routine != null && co.m_routine != routine) continue;
				co.m_done = true;
			}
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
		{
			s_invokes.Add(new InvokeEntry { mb = mb, name = name, due = s_time + time, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour mb, string name)
		{
			s_invokes.RemoveAll(e => ReferenceEquals(e.mb, mb) && (name == null || e.name == name));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (!s_invokes.Contains(e)) continue;
				if (e.mb.m_destroyed) { s_invokes.Remove(e); continue; }
				if (s_time + 1e-9 < e.due) continue;
				if (e.repeat < 0f) s_invokes.Remove(e);
				else e.due = Math.Max(e.due + e.repeat, s_time + 1e-6);
				Messages.Send(e.mb, e.name);
			}
		}

		// ---------- destroy ----------

		internal static void QueueDestroy(Object obj, float delay)
		{
			if (obj is null || obj.m_destroyed) return;
			s_destroyQueue.Add(new KeyValuePair<Object, double>(obj, s_time + delay));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> e in s_destroyQueue.ToArray())
			{
				if (s_time + 1e-9 < e.Value) continue;
				s_destroyQueue.Remove(e);
				DestroyNow(e.Key);
			}
			Purge();
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj is null || obj.m_destroyed) return;
			if (obj is GameObject go)
			{
				bool wasActive = go.activeInHierarchy;
				DestroyTree(go, wasActive);
				if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
				return;
			}
			Component c = (Component)obj;
			if (c is Transform) { DestroyNow(c.m_gameObject); return; }
			if (c is MonoBehaviour mb) EndBehaviour(mb);
			c.m_destroyed = true;
			c.m_gameObject.m_components.Remove(c);
		}

		static void DestroyTree(GameObject go, bool active)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour mb) EndBehaviour(mb);
				c.m_destroyed = true;
			}
			foreach (Transform child in go.transform.m_children.ToArray())
				DestroyTree(child.m_gameObject, active && child.m_gameObject.m_activeSelf);
			go.m_destroyed = true;
		}

		static void EndBehaviour(MonoBehaviour mb)
		{
			Sleep(mb, true);
			CancelInvoke(mb, null);
			if (mb.m_awoken && !mb.m_gameObject.m_prefab) Messages.Send(mb, "OnDestroy");
			mb.m_destroyed = true;
		}

		static void Purge()
		{
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		// ---------- Instantiate ----------

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject srcRoot = original as GameObject ?? ((Component)original).m_gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CloneTree(srcRoot, map);
			root.name = srcRoot.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component sc) CopyFields(sc, (Component)pair.Value, map);
			if (parent != null)
			{
				root.transform.m_parent = parent;
				parent.m_children.Add(root.transform);
			}
			if (position.HasValue) root.transform.position = position.Value;
			if (rotation.HasValue) root.transform.rotation = rotation.Value;
			if (root.activeInHierarchy)
			{
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				CollectTree(root, list);
				foreach (MonoBehaviour mb in list) Activate(mb);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name);
			if (src.transform is RectTransform srcRect)
			{
				RectTransform rect = go.AddComponent<RectTransform>();
				rect.sizeDelta = srcRect.sizeDelta;
			}
			go.m_activeSelf = src.m_activeSelf;
			go.tag = src.tag;
			go.layer = src.layer;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				if (copy is MonoBehaviour mb) s_behaviours.Add(mb);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.m_children)
			{
				if (child.m_gameObject.m_destroyed) continue;
				GameObject childCopy = CloneTree(child.m_gameObject, map);
				childCopy.transform.m_parent = go.transform;
				go.transform.m_children.Add(childCopy.transform);
			}
			return go;
		}

		// Unity copies serialized fields: public or [SerializeField] in scripts; engine components keep their state.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour b) ((Behaviour)dst).m_enabled = b.m_enabled;
			Assembly engine = typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engineType = t.Assembly == engine;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
					if (!engineType && ((!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serialized(f.FieldType))) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
		}

		// The field types Unity keeps in a scene or prefab (no delegates, no plain classes).
		static bool Serialized(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
			// Nested containers such as List<List<int>> pass this check here, though Unity does
			// not serialize them.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>
		/// Objects of plain [Serializable] classes come back as the same reference, so the original
		/// and the clone share them, unlike Unity, which gives the clone its own copy.
		/// </summary>
		static object Remap(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array arr)
			{
				Array copy = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) copy.SetValue(Remap(arr.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(Remap(item, map));
				return copy;
			}
			return value;
		}
	}
}
