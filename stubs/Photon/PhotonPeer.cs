// Stand-in for Photon's client library (ExitGames.Client.Photon): the connection to the relay
// (stubs/PhotonServer) and the encoding of its messages.
//
// The protocol is one message per line, fields separated by tabs (see stubs/PhotonServer/Program.cs).
// RPC arguments are one field each: a type letter and the value, i int, f float, b bool (0/1),
// s string, n null. In strings \ tab and newline are written \\ \t \n.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ExitGames.Client.Photon
{
	public class PhotonPeer
	{
		/// <summary>
		/// Lines from the relay, plus "@connected", "@failed" and "@closed" from the connection itself.
		/// </summary>
		public readonly ConcurrentQueue<string> Incoming = new ConcurrentQueue<string>();

		TcpClient m_client;
		StreamWriter m_writer;
		volatile bool m_closed;

		/// <summary>
		/// Connects in the background; the outcome arrives in Incoming.
		/// </summary>
		public void Connect(string host, int port)
		{
			Thread thread = new Thread(() => Run(host, port));
			thread.IsBackground = true;
			thread.Start();
		}

		void Run(string host, int port)
		{
			try
			{
				TcpClient client = new TcpClient();
				client.NoDelay = true;
				client.Connect(host, port);
				lock (this)
				{
					if (m_closed)
					{
						client.Close();
						return;
					}
					m_client = client;
					m_writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false));
					m_writer.NewLine = "\n";
					m_writer.AutoFlush = true;
				}
				Incoming.Enqueue("@connected");
				StreamReader reader = new StreamReader(client.GetStream(), new UTF8Encoding(false));
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					Incoming.Enqueue(line);
				}
			}
			catch (Exception)
			{
				if (m_client == null)
				{
					Incoming.Enqueue("@failed");
					return;
				}
			}
			Incoming.Enqueue("@closed");
		}

		public void Send(params string[] fields)
		{
			lock (this)
			{
				if (m_writer == null || m_closed)
				{
					return;
				}
				try
				{
					m_writer.WriteLine(string.Join("\t", fields));
				}
				catch (Exception)
				{
					// The reader thread reports the lost connection.
				}
			}
		}

		public void Close()
		{
			lock (this)
			{
				m_closed = true;
				if (m_client != null)
				{
					m_client.Close();
				}
			}
		}

		public static string Encode(object arg)
		{
			switch (arg)
			{
				case null: return "n";
				case int i: return "i" + i.ToString(CultureInfo.InvariantCulture);
				case float f: return "f" + Number(f);
				case bool b: return b ? "b1" : "b0";
				case string s: return "s" + Escape(s);
			}
			throw new ArgumentException("an RPC argument can't be a " + arg.GetType().Name);
		}

		public static string Number(float value)
		{
			return value.ToString("R", CultureInfo.InvariantCulture);
		}

		public static object Decode(string field)
		{
			string v = field.Substring(1);
			switch (field[0])
			{
				case 'i': return int.Parse(v, CultureInfo.InvariantCulture);
				case 'f': return float.Parse(v, CultureInfo.InvariantCulture);
				case 'b': return v == "1";
				case 's': return Unescape(v);
			}
			return null;
		}

		public static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n");
		}

		public static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					i++;
					sb.Append(s[i] == 't' ? '\t' : s[i] == 'n' ? '\n' : s[i]);
				}
				else
				{
					sb.Append(s[i]);
				}
			}
			return sb.ToString();
		}
	}
}
