// Stand-in for Photon's cloud: a relay on loopback that keeps rooms and passes messages between the
// players in them. `dotnet run --project stubs/PhotonServer [-- --port N]` (default 5055; 0 picks a
// free port). It prints "relay listening on 127.0.0.1:PORT" once it accepts connections.
//
// Protocol: one message per line, fields separated by tabs.
// Client to relay:
//   PING t                                  answered PONG t
//   LOBBY / NOLOBBY                         in the lobby the relay sends ROOMS on every change
//   CREATE room maxPlayers visible(1/0) playerName
//   JOIN room playerName / RANDOM playerName / LEAVE
//   RPC kind viewId scene method args...    kind O = the others, B = the others and kept for
//                                           later joiners
//   REMOVERPCS viewId                       drops the kept RPCs of that view
//   SCENE name                              the master loaded that scene (automaticallySyncScene)
//   SYNC viewId scene x y z qx qy qz qw     a view's observed Transform moved; to the others
// Relay to client:
//   PONG t
//   ROOMS (room playerCount maxPlayers)...  the visible rooms
//   JOINED created(1/0) room maxPlayers yourActor masterActor scene (actor name)...
//   FAILED create|join|random room
//   ENTER actor name / LEFT actor newMasterActor
//   RPC senderActor viewId scene method args...
//   SYNC senderActor viewId scene x y z qx qy qz qw
//   SCENE name
// Args are passed on as they came. A player leaving, or whose connection closes, is dropped from
// the room with the RPCs they had kept; the room goes when its last player leaves.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class Program
{
	class Client
	{
		public StreamWriter writer;
		public Room room;
		public int actor;
		public string name;
		public bool inLobby;

		public void Send(string line)
		{
			try
			{
				writer.WriteLine(line);
			}
			catch (Exception)
			{
				// Its reader notices the closed connection.
			}
		}
	}

	class Room
	{
		public string name;
		public int maxPlayers;
		public bool visible;
		public List<Client> players = new List<Client>();
		public int nextActor = 1;
		public int master;
		public string scene = "";
		public List<Kept> buffer = new List<Kept>();

		public bool Full
		{
			get { return maxPlayers > 0 && players.Count >= maxPlayers; }
		}
	}

	/// <summary>
	/// A buffered RPC, as it is forwarded.
	/// </summary>
	class Kept
	{
		public string viewId;
		public int sender;
		public string line;
	}

	static readonly object s_lock = new object();
	static readonly List<Client> s_clients = new List<Client>();
	static readonly List<Room> s_rooms = new List<Room>();

	public static int Main(string[] args)
	{
		int port = 5055;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--port")
			{
				port = int.Parse(args[i + 1]);
			}
		}
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("relay listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		while (true)
		{
			TcpClient tcp = listener.AcceptTcpClient();
			tcp.NoDelay = true;
			Thread thread = new Thread(() => Serve(tcp));
			thread.IsBackground = true;
			thread.Start();
		}
	}

	static void Serve(TcpClient tcp)
	{
		Client client = new Client();
		client.writer = new StreamWriter(tcp.GetStream(), new UTF8Encoding(false));
		client.writer.NewLine = "\n";
		client.writer.AutoFlush = true;
		lock (s_lock)
		{
			s_clients.Add(client);
		}
		try
		{
			StreamReader reader = new StreamReader(tcp.GetStream(), new UTF8Encoding(false));
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				lock (s_lock)
				{
					Handle(client, line);
				}
			}
		}
		catch (Exception)
		{
			// A closed connection is a player leaving.
		}
		lock (s_lock)
		{
			Leave(client);
			s_clients.Remove(client);
		}
		tcp.Close();
	}

	static void Handle(Client c, string line)
	{
		string[] f = line.Split('\t');
		switch (f[0])
		{
			case "PING":
				c.Send("PONG\t" + f[1]);
				break;
			case "LOBBY":
				c.inLobby = true;
				c.Send(RoomList());
				break;
			case "NOLOBBY":
				c.inLobby = false;
				break;
			case "CREATE":
				Leave(c);
				if (s_rooms.Exists(r => r.name == f[1]))
				{
					c.Send("FAILED\tcreate\t" + f[1]);
					break;
				}
				Room room = new Room();
				room.name = f[1];
				room.maxPlayers = int.Parse(f[2]);
				room.visible = f[3] == "1";
				s_rooms.Add(room);
				Join(c, room, f[4], true);
				break;
			case "JOIN":
				Leave(c);
				Room named = s_rooms.Find(r => r.name == f[1]);
				if (named == null || named.Full)
				{
					c.Send("FAILED\tjoin\t" + f[1]);
					break;
				}
				Join(c, named, f[2], false);
				break;
			case "RANDOM":
				Leave(c);
				Room free = s_rooms.Find(r => r.visible && !r.Full);
				if (free == null)
				{
					c.Send("FAILED\trandom\t");
					break;
				}
				Join(c, free, f[1], false);
				break;
			case "LEAVE":
				Leave(c);
				break;
			case "RPC":
				if (c.room == null)
				{
					break;
				}
				string forward = "RPC\t" + c.actor + line.Substring(line.IndexOf('\t', 4));
				foreach (Client other in c.room.players)
				{
					if (other != c)
					{
						other.Send(forward);
					}
				}
				if (f[1] == "B")
				{
					Kept kept = new Kept();
					kept.viewId = f[2];
					kept.sender = c.actor;
					kept.line = forward;
					c.room.buffer.Add(kept);
				}
				break;
			case "SYNC":
				if (c.room != null)
				{
					string moved = "SYNC\t" + c.actor + line.Substring(4);
					foreach (Client other in c.room.players)
					{
						if (other != c)
						{
							other.Send(moved);
						}
					}
				}
				break;
			case "REMOVERPCS":
				if (c.room != null)
				{
					c.room.buffer.RemoveAll(k => k.viewId == f[1]);
				}
				break;
			case "SCENE":
				if (c.room != null)
				{
					c.room.scene = f[1];
					foreach (Client other in c.room.players)
					{
						if (other != c)
						{
							other.Send("SCENE\t" + f[1]);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// The joiner learns the room and its players, then gets the kept RPCs; the others learn of it.
	/// </summary>
	static void Join(Client c, Room room, string name, bool created)
	{
		c.inLobby = false;
		c.name = name;
		c.actor = room.nextActor++;
		c.room = room;
		if (room.players.Count == 0)
		{
			room.master = c.actor;
		}
		foreach (Client other in room.players)
		{
			other.Send("ENTER\t" + c.actor + "\t" + name);
		}
		room.players.Add(c);
		StringBuilder joined = new StringBuilder();
		joined.Append("JOINED\t" + (created ? "1" : "0") + "\t" + room.name + "\t" + room.maxPlayers + "\t" + c.actor + "\t" + room.master + "\t" + room.scene);
		foreach (Client p in room.players)
		{
			joined.Append("\t" + p.actor + "\t" + p.name);
		}
		c.Send(joined.ToString());
		foreach (Kept kept in room.buffer)
		{
			c.Send(kept.line);
		}
		RoomsChanged();
	}

	/// <summary>
	/// The master's role passes to the player who joined earliest of those left.
	/// </summary>
	static void Leave(Client c)
	{
		Room room = c.room;
		if (room == null)
		{
			return;
		}
		c.room = null;
		room.players.Remove(c);
		room.buffer.RemoveAll(k => k.sender == c.actor);
		if (room.players.Count == 0)
		{
			s_rooms.Remove(room);
		}
		else
		{
			if (room.master == c.actor)
			{
				room.master = room.players[0].actor;
			}
			foreach (Client other in room.players)
			{
				other.Send("LEFT\t" + c.actor + "\t" + room.master);
			}
		}
		RoomsChanged();
	}

	static string RoomList()
	{
		StringBuilder list = new StringBuilder("ROOMS");
		foreach (Room room in s_rooms)
		{
			if (room.visible)
			{
				list.Append("\t" + room.name + "\t" + room.players.Count + "\t" + room.maxPlayers);
			}
		}
		return list.ToString();
	}

	static void RoomsChanged()
	{
		string list = RoomList();
		foreach (Client c in s_clients)
		{
			if (c.inLobby)
			{
				c.Send(list);
			}
		}
	}
}
