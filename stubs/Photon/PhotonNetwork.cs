// Stand-in for Photon PUN: PhotonNetwork, the static face of the network. Offline mode plays on
// this machine alone; online it talks to the relay (stubs/PhotonServer) at the address in the
// environment variable PHOTON_SERVER (default 127.0.0.1:5055), pumped at the start of each frame.
// While connecting or connected the frame loop keeps wall-clock pace (Engine.RealTime).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using ExitGames.Client.Photon;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class PhotonNetwork
{
	/// <summary>
	/// An RPC from the relay that waits for this client to be in the scene it was sent from.
	/// </summary>
	class Held
	{
		public int sender;
		public int viewId;
		public string scene;
		public string method;
		public object[] args;
		public long time;
	}

	static bool m_offlineMode;
	static PhotonPeer m_peer;
	static ConnectionState m_state = ConnectionState.Disconnected;
	static PeerState m_detailed = PeerState.PeerCreated;
	static Room m_room;
	static RoomInfo[] m_roomList = new RoomInfo[0];
	static PhotonPlayer m_player = new PhotonPlayer(-1, "");
	static int m_ping;
	static long m_pingSent = -1000000;
	static readonly Stopwatch s_clock = Stopwatch.StartNew();
	static readonly List<Held> m_held = new List<Held>();
	/// <summary>
	/// The scene each player's latest RPC came from: a held RPC from an earlier scene of theirs is stale.
	/// </summary>
	static readonly Dictionary<int, string> m_senderScene = new Dictionary<int, string>();

	/// <summary>
	/// When set, the master's LoadLevel loads that scene on the others too, and a player who joins
	/// loads the scene the master is in.
	/// </summary>
	public static bool automaticallySyncScene;

	public static string playerName
	{
		get { return m_player.name; }
		set { m_player.name = value; }
	}

	public static PhotonPlayer player
	{
		get { return m_player; }
	}

	public static string ServerAddress
	{
		get
		{
			string address = Environment.GetEnvironmentVariable("PHOTON_SERVER");
			return string.IsNullOrEmpty(address) ? "127.0.0.1:5055" : address;
		}
	}

	/// <summary>
	/// Switching it on drops any connection to the relay; switching it off leaves the offline room.
	/// </summary>
	public static bool offlineMode
	{
		get { return m_offlineMode; }
		set
		{
			if (value == m_offlineMode)
			{
				return;
			}
			if (value)
			{
				Close();
			}
			m_room = null;
			m_offlineMode = value;
		}
	}

	public static bool connected
	{
		get { return m_offlineMode || m_state == ConnectionState.Connected; }
	}

	public static bool connecting
	{
		get { return !m_offlineMode && m_state == ConnectionState.Connecting; }
	}

	public static PeerState connectionStateDetailed
	{
		get
		{
			if (m_offlineMode)
			{
				return m_room != null ? PeerState.Joined : PeerState.ConnectedToMaster;
			}
			return m_detailed;
		}
	}

	public static Room room
	{
		get { return m_room; }
	}

	public static bool inRoom
	{
		get { return m_room != null; }
	}

	internal static bool inOnlineRoom
	{
		get { return !m_offlineMode && m_room != null; }
	}

	public static bool isMasterClient
	{
		get { return m_offlineMode || m_room != null && m_room.masterId == m_player.ID; }
	}

	/// <summary>
	/// The rooms in the last list the relay sent to this client in the lobby.
	/// </summary>
	public static int countOfRooms
	{
		get { return m_roomList.Length; }
	}

	public static RoomInfo[] GetRoomList()
	{
		return m_roomList;
	}

	/// <summary>
	/// The last measured round trip to the relay in milliseconds (0 offline).
	/// </summary>
	public static int GetPing()
	{
		return m_offlineMode ? 0 : m_ping;
	}

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (m_offlineMode || m_state != ConnectionState.Disconnected)
		{
			return false;
		}
		string[] address = ServerAddress.Split(':');
		m_peer = new PhotonPeer();
		m_peer.Connect(address[0], address.Length > 1 ? int.Parse(address[1]) : 5055);
		m_state = ConnectionState.Connecting;
		m_detailed = PeerState.Connecting;
		Engine.RealTime = true;
		Engine.PreFrame -= Update;
		Engine.PreFrame += Update;
		return true;
	}

	public static void Disconnect()
	{
		if (m_offlineMode)
		{
			offlineMode = false;
			return;
		}
		Close();
	}

	static void Close()
	{
		if (m_peer != null)
		{
			m_peer.Close();
			m_peer = null;
		}
		m_state = ConnectionState.Disconnected;
		m_detailed = PeerState.PeerCreated;
		m_room = null;
		m_roomList = new RoomInfo[0];
		m_held.Clear();
		Engine.RealTime = false;
	}

	public static bool CreateRoom(string roomName)
	{
		return CreateRoom(roomName, new RoomOptions(), null);
	}

	/// <summary>
	/// Offline the room is made here at once, with this client as its only player and master.
	/// Online OnCreatedRoom follows when the relay has made it.
	/// </summary>
	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		if (m_offlineMode)
		{
			m_player.ID = 1;
			m_room = new Room();
			m_room.name = roomName;
			m_room.maxPlayers = roomOptions.maxPlayers;
			m_room.playerCount = 1;
			m_room.masterId = 1;
			m_room.players.Add(m_player);
			return true;
		}
		if (m_state != ConnectionState.Connected)
		{
			return false;
		}
		m_peer.Send("CREATE", roomName, roomOptions.maxPlayers.ToString(), roomOptions.isVisible ? "1" : "0", playerName);
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (m_state != ConnectionState.Connected)
		{
			return false;
		}
		m_peer.Send("JOIN", roomName, playerName);
		return true;
	}

	/// <summary>
	/// OnPhotonRandomJoinFailed follows when no room is open.
	/// </summary>
	public static bool JoinRandomRoom()
	{
		if (m_state != ConnectionState.Connected)
		{
			return false;
		}
		m_peer.Send("RANDOM", playerName);
		return true;
	}

	/// <summary>
	/// In the lobby the relay sends the room list whenever it changes.
	/// </summary>
	public static bool JoinLobby()
	{
		if (m_state != ConnectionState.Connected)
		{
			return false;
		}
		m_peer.Send("LOBBY");
		m_detailed = PeerState.JoinedLobby;
		return true;
	}

	public static bool LeaveLobby()
	{
		if (m_state != ConnectionState.Connected)
		{
			return false;
		}
		m_peer.Send("NOLOBBY");
		m_detailed = PeerState.ConnectedToMaster;
		return true;
	}

	public static bool LeaveRoom()
	{
		if (m_room == null)
		{
			return false;
		}
		if (!m_offlineMode)
		{
			m_peer.Send("LEAVE");
			m_detailed = PeerState.ConnectedToMaster;
			m_held.Clear();
		}
		m_room = null;
		return true;
	}

	/// <summary>
	/// Loads the scene at the end of the frame; the master's load goes to the others too when
	/// automaticallySyncScene is on.
	/// </summary>
	public static void LoadLevel(string levelName)
	{
		if (automaticallySyncScene && inOnlineRoom && isMasterClient)
		{
			m_room.scene = levelName;
			m_peer.Send("SCENE", levelName);
		}
		Application.LoadLevel(levelName);
	}

	/// <summary>
	/// Drops the buffered RPCs of that view, so later joiners don't get them.
	/// </summary>
	public static void RemoveRPCs(PhotonView targetView)
	{
		if (inOnlineRoom)
		{
			m_peer.Send("REMOVERPCS", targetView.viewID.ToString());
		}
	}

	/// <summary>
	/// Offline (or outside an online room) only the targets that include this client run, here and
	/// at once. Online the RPC goes to the relay for the others, and All/AllBuffered also run here
	/// at once.
	/// </summary>
	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] args)
	{
		bool here = target == PhotonTargets.All || target == PhotonTargets.AllBuffered;
		if (inOnlineRoom)
		{
			string[] fields = new string[5 + args.Length];
			fields[0] = "RPC";
			fields[1] = target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered ? "B" : "O";
			fields[2] = view.viewID.ToString();
			fields[3] = Engine.SceneName;
			fields[4] = methodName;
			for (int i = 0; i < args.Length; i++)
			{
				fields[5 + i] = PhotonPeer.Encode(args[i]);
			}
			m_peer.Send(fields);
		}
		if (here)
		{
			view.Execute(methodName, args);
		}
	}

	/// <summary>
	/// Runs at the start of every frame while a connection exists: handles what the relay sent,
	/// runs the RPCs meant for the current scene, and measures the ping once a second.
	/// </summary>
	static void Update()
	{
		if (m_peer == null)
		{
			return;
		}
		PhotonPeer peer = m_peer;
		string line;
		while (peer == m_peer && peer.Incoming.TryDequeue(out line))
		{
			Handle(line.Split('\t'));
		}
		RunHeld();
		SendObserved();
		if (m_state == ConnectionState.Connected && s_clock.ElapsedMilliseconds - m_pingSent >= 1000)
		{
			m_pingSent = s_clock.ElapsedMilliseconds;
			m_peer.Send("PING", m_pingSent.ToString());
		}
	}

	static void Handle(string[] f)
	{
		switch (f[0])
		{
			case "@connected":
				m_state = ConnectionState.Connected;
				m_detailed = PeerState.ConnectedToMaster;
				Engine.Broadcast("OnConnectedToPhoton");
				break;
			case "@failed":
				Close();
				Debug.LogWarning("Photon: no relay answers at " + ServerAddress);
				break;
			case "@closed":
				Close();
				Debug.LogWarning("Photon: the relay closed the connection");
				break;
			case "PONG":
				m_ping = (int)(s_clock.ElapsedMilliseconds - long.Parse(f[1]));
				break;
			case "ROOMS":
				List<RoomInfo> list = new List<RoomInfo>();
				for (int i = 1; i + 2 < f.Length; i += 3)
				{
					RoomInfo info = new RoomInfo();
					info.name = f[i];
					info.playerCount = int.Parse(f[i + 1]);
					info.maxPlayers = int.Parse(f[i + 2]);
					list.Add(info);
				}
				m_roomList = list.ToArray();
				break;
			case "JOINED":
				Joined(f);
				break;
			case "FAILED":
				if (f[1] == "random")
				{
					Engine.Broadcast("OnPhotonRandomJoinFailed");
				}
				else
				{
					Debug.LogWarning("Photon: could not " + f[1] + " room " + f[2]);
				}
				break;
			case "ENTER":
				if (m_room != null)
				{
					m_room.players.Add(new PhotonPlayer(int.Parse(f[1]), f[2]));
					m_room.playerCount = m_room.players.Count;
					Engine.Broadcast("OnPhotonPlayerConnected");
				}
				break;
			case "LEFT":
				if (m_room != null)
				{
					int actor = int.Parse(f[1]);
					m_room.players.RemoveAll(p => p.ID == actor);
					m_room.playerCount = m_room.players.Count;
					m_room.masterId = int.Parse(f[2]);
					m_held.RemoveAll(h => h.sender == actor);
					Engine.Broadcast("OnPhotonPlayerDisconnected");
				}
				break;
			case "RPC":
				if (m_room != null)
				{
					Held held = new Held();
					held.sender = int.Parse(f[1]);
					held.viewId = int.Parse(f[2]);
					held.scene = f[3];
					held.method = f[4];
					held.args = new object[f.Length - 5];
					for (int i = 0; i < held.args.Length; i++)
					{
						held.args[i] = PhotonPeer.Decode(f[5 + i]);
					}
					held.time = s_clock.ElapsedMilliseconds;
					m_senderScene[held.sender] = held.scene;
					m_held.Add(held);
				}
				break;
			case "SYNC":
				if (m_room != null)
				{
					Moved(f);
				}
				break;
			case "SCENE":
				if (m_room != null)
				{
					m_room.scene = f[1];
					if (automaticallySyncScene && f[1] != Engine.SceneName)
					{
						Application.LoadLevel(f[1]);
					}
				}
				break;
		}
	}

	/// <summary>
	/// SYNC viewId scene x y z qx qy qz qw: the observed Transforms of this client's views that moved.
	/// </summary>
	static void SendObserved()
	{
		if (!inOnlineRoom)
		{
			return;
		}
		foreach (PhotonView view in PhotonView.Views)
		{
			Transform t = view.observed as Transform;
			if (view == null || t == null || !view.isMine || t.position.Equals(view.m_sentPosition) && t.rotation.Equals(view.m_sentRotation))
			{
				continue;
			}
			view.m_sentPosition = t.position;
			view.m_sentRotation = t.rotation;
			Vector3 p = t.position;
			Quaternion q = t.rotation;
			m_peer.Send("SYNC", view.viewID.ToString(), Engine.SceneName, PhotonPeer.Number(p.x), PhotonPeer.Number(p.y), PhotonPeer.Number(p.z),
				PhotonPeer.Number(q.x), PhotonPeer.Number(q.y), PhotonPeer.Number(q.z), PhotonPeer.Number(q.w));
		}
	}

	/// <summary>
	/// SYNC sender viewId scene x y z qx qy qz qw: a view of another client moved (ignored outside that scene).
	/// </summary>
	static void Moved(string[] f)
	{
		if (f[3] != Engine.SceneName)
		{
			return;
		}
		PhotonView view = PhotonView.Find(int.Parse(f[2]));
		Transform t = view != null ? view.observed as Transform : null;
		if (t == null || view.isMine)
		{
			return;
		}
		float[] v = new float[7];
		for (int i = 0; i < 7; i++)
		{
			v[i] = (float)PhotonPeer.Decode("f" + f[4 + i]);
		}
		t.position = new Vector3(v[0], v[1], v[2]);
		t.rotation = new Quaternion(v[3], v[4], v[5], v[6]);
	}

	/// <summary>
	/// JOINED created room max actor master scene (actor name)...: this client is in the room.
	/// </summary>
	static void Joined(string[] f)
	{
		m_room = new Room();
		m_room.name = f[2];
		m_room.maxPlayers = int.Parse(f[3]);
		m_player.ID = int.Parse(f[4]);
		m_room.masterId = int.Parse(f[5]);
		m_room.scene = f[6].Length > 0 ? f[6] : null;
		for (int i = 7; i + 1 < f.Length; i += 2)
		{
			int id = int.Parse(f[i]);
			m_room.players.Add(id == m_player.ID ? m_player : new PhotonPlayer(id, f[i + 1]));
		}
		m_room.playerCount = m_room.players.Count;
		m_detailed = PeerState.Joined;
		m_held.Clear();
		m_senderScene.Clear();
		if (f[1] == "1")
		{
			Engine.Broadcast("OnCreatedRoom");
		}
		if (automaticallySyncScene && m_room.scene != null && m_room.scene != Engine.SceneName)
		{
			Application.LoadLevel(m_room.scene);
		}
	}

	/// <summary>
	/// Runs, in the order they came, the held RPCs sent from the scene this client is in; drops
	/// those whose sender has since moved to another scene, or that waited more than 10 seconds.
	/// </summary>
	static void RunHeld()
	{
		int i = 0;
		while (i < m_held.Count && m_room != null)
		{
			Held held = m_held[i];
			if (held.scene == Engine.SceneName)
			{
				m_held.RemoveAt(i);
				PhotonView view = PhotonView.Find(held.viewId);
				if (view == null)
				{
					Debug.LogWarning("Photon: RPC " + held.method + " for view " + held.viewId + ", which " + held.scene + " doesn't have");
					continue;
				}
				// An exception in it ends this frame's pump, printed by the engine; the rest run next frame.
				view.Execute(held.method, held.args);
			}
			else if (m_senderScene[held.sender] != held.scene || s_clock.ElapsedMilliseconds - held.time > 10000)
			{
				m_held.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}
}
