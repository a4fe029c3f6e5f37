// Stand-in for Unity's engine: finding and calling script messages (Update, OnTriggerEnter...) by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Messages
	{
		static readonly Dictionary<(Type, string), MethodInfo[]> s_cache = new Dictionary<(Type, string), MethodInfo[]>();

		// The declarations of that name on the most-derived type declaring it, public or private.
		internal static MethodInfo[] Find(Type type, string name)
		{
			MethodInfo[] found;
			if (s_cache.TryGetValue((type, name), out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			s_cache[(type, name)] = found;
			return found;
		}

		internal static bool Has(MonoBehaviour mb, string name) { return Find(mb.GetType(), name).Length > 0; }

		// Calls the message; true when the script declares it. Exceptions are printed and swallowed.
		internal static bool Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo[] methods = Find(mb.GetType(), name);
			if (methods.Length == 0) return false;
			Invoke(mb, Pick(methods, args), args);
			return true;
		}

		// Calls the method and returns its result (null when missing or failed).
		internal static object Call(MonoBehaviour mb, string name, object[] args)
		{
			MethodInfo[] methods = Find(mb.GetType(), name);
			if (methods.Length == 0) return null;
			return Invoke(mb, Pick(methods, args), args);
		}

		static MethodInfo Pick(MethodInfo[] methods, object[] args)
		{
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == args.Length) return m;
			foreach (MethodInfo m in methods) if (m.GetParameters().Length == 0) return m;
			return methods[0];
		}

		static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] a = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++)
			{
				if (i < args.Length) a[i] = args[i];
				else if (ps[i].HasDefaultValue) a[i] = ps[i].DefaultValue;
				else a[i] = ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null;
			}
			try
			{
				return m.Invoke(mb, a);
			}
			catch (TargetInvocationException e)
			{
				Engine.PrintException(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Engine.PrintException(e);
			}
			return null;
		}
	}
}
