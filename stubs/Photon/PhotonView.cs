// Stand-in for Photon PUN: PhotonView, the component that RPCs are sent through.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Views get ids in the order they are created, counting from 1 anew in each scene load, so the views
/// the host builds for a scene have the same ids on both clients (as do clones made in the same
/// order on both). ownerId 0 is a scene view, owned by the master client; otherwise it is the actor
/// number (PhotonPlayer.ID) of the player whose view it is. A view whose observed component is its
/// Transform (set in the inspector) sends that Transform's position and rotation to the others
/// whenever they change on the client it is mine on.
/// </summary>
public class PhotonView : UnityEngine.MonoBehaviour
{
	static string s_scene;
	static int s_nextId;
	static readonly Dictionary<int, PhotonView> s_views = new Dictionary<int, PhotonView>();

	[NonSerialized]
	public int viewID;
	public int ownerId;
	public Component observed;

	[NonSerialized]
	internal Vector3 m_sentPosition;
	[NonSerialized]
	internal Quaternion m_sentRotation;

	public PhotonView()
	{
		// A scene loaded anew destroys the views of the one before, even when it has the same name.
		if (s_scene != Engine.SceneName || !AnyAlive())
		{
			s_scene = Engine.SceneName;
			s_nextId = 0;
			s_views.Clear();
		}
		viewID = ++s_nextId;
		s_views[viewID] = this;
	}

	/// <summary>
	/// Offline, or outside an online room, every view is this client's.
	/// </summary>
	public bool isMine
	{
		get
		{
			if (!PhotonNetwork.inOnlineRoom)
			{
				return true;
			}
			return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID;
		}
	}

	static bool AnyAlive()
	{
		foreach (PhotonView view in s_views.Values)
		{
			if (view != null)
			{
				return true;
			}
		}
		return false;
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		PhotonNetwork.RPC(this, methodName, target, parameters ?? new object[0]);
	}

	internal static IEnumerable<PhotonView> Views
	{
		get { return s_scene == Engine.SceneName ? new List<PhotonView>(s_views.Values) : new List<PhotonView>(); }
	}

	internal static PhotonView Find(int id)
	{
		PhotonView view;
		if (s_scene == Engine.SceneName && s_views.TryGetValue(id, out view) && view != null)
		{
			return view;
		}
		return null;
	}

	/// <summary>
	/// Calls the [PunRPC] method of that name whose parameters take these arguments, on every script
	/// of this object that has one. An exception in it is thrown on as the script's own.
	/// </summary>
	internal void Execute(string methodName, object[] args)
	{
		bool found = false;
		foreach (UnityEngine.MonoBehaviour script in GetComponents<UnityEngine.MonoBehaviour>())
		{
			MethodInfo method = FindMethod(script.GetType(), methodName, args);
			if (method == null)
			{
				continue;
			}
			found = true;
			try
			{
				method.Invoke(script, args);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}
		if (!found)
		{
			Debug.LogError("PhotonView " + viewID + " on " + gameObject.name + " has no [PunRPC] method " + methodName + " taking " + args.Length + " such arguments");
		}
	}

	static MethodInfo FindMethod(Type type, string name, object[] args)
	{
		for (Type t = type; t != null && t != typeof(UnityEngine.MonoBehaviour); t = t.BaseType)
		{
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (m.Name == name && m.IsDefined(typeof(PunRPC), true) && Takes(m.GetParameters(), args))
				{
					return m;
				}
			}
		}
		return null;
	}

	static bool Takes(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length)
		{
			return false;
		}
		for (int i = 0; i < ps.Length; i++)
		{
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i]))
			{
				return false;
			}
		}
		return true;
	}
}
