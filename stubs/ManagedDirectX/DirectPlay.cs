// Stand-in for Managed DirectX 9 (Microsoft.DirectX.DirectPlay): peer sessions over TCP on localhost, written from zViewer's callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Microsoft.DirectX.DirectPlay
{
	public enum SendFlags { Guaranteed = 8 }

	public class NetworkPacket
	{
		readonly MemoryStream data = new MemoryStream();
		public NetworkPacket() { }
		internal NetworkPacket(byte[] bytes) { data.Write(bytes, 0, bytes.Length); }
		/// <summary>
		/// Takes only a byte or a byte array, and any other value throws InvalidCastException here,
		/// while DirectPlay's NetworkPacket also writes other value types.
		/// </summary>
		public void Write(object value)
		{
			if (value is byte) data.WriteByte((byte)value);
			else data.Write((byte[])value, 0, ((byte[])value).Length);
		}
		public byte[] GetData() { return data.ToArray(); }
	}

	public class PlayerCreatedMessage { public int PlayerID { get; internal set; } }
	public class PlayerDestroyedMessage { public int PlayerID { get; internal set; } }
	public class ReceiveMessage { public int SenderID { get; internal set; } public NetworkPacket ReceiveData { get; internal set; } }
	public struct PlayerInformation { public int PlayerID { get; internal set; } public bool Local { get; internal set; } }

	public class PlayerCreatedEventArgs : EventArgs { public PlayerCreatedMessage Message { get; internal set; } }
	public class PlayerDestroyedEventArgs : EventArgs { public PlayerDestroyedMessage Message { get; internal set; } }
	public class HostMigratedEventArgs : EventArgs { }
	public class ReceiveEventArgs : EventArgs { public ReceiveMessage Message { get; internal set; } }
	public class SessionTerminatedEventArgs : EventArgs { }

	public delegate void PlayerCreatedEventHandler(object sender, PlayerCreatedEventArgs e);
	public delegate void PlayerDestroyedEventHandler(object sender, PlayerDestroyedEventArgs e);
	public delegate void HostMigratedEventHandler(object sender, HostMigratedEventArgs e);
	public delegate void ReceiveEventHandler(object sender, ReceiveEventArgs e);
	public delegate void SessionTerminatedEventHandler(object sender, SessionTerminatedEventArgs e);

	/// <summary>
	/// A session: the host is player 1 and relays; the others connect to it and get ids from 2. SendTo player 0 reaches
	/// every player, this one included. Events come one at a time, on the thread that hosted or connected when it runs
	/// a WinForms message loop. A frame on the wire: kind (byte), from, to, length (ints), the bytes.
	/// </summary>
	public class Peer : IDisposable
	{
		const byte Data = 0, Created = 1, Destroyed = 2, Welcome = 3;
		const int HostId = 1;

		public event PlayerCreatedEventHandler PlayerCreated;
		public event PlayerDestroyedEventHandler PlayerDestroyed;
		/// <summary>
		/// This stub never raises HostMigrated: when the host's link drops, the others get
		/// SessionTerminated. DirectPlay raises HostMigrated when the host leaves a session that
		/// allows host migration.
		/// </summary>
		public event HostMigratedEventHandler HostMigrated;
		public event ReceiveEventHandler Receive;
		public event SessionTerminatedEventHandler SessionTerminated;

		readonly Dictionary<int, Stream> links = new Dictionary<int, Stream>();
		readonly object gate = new object();
		SynchronizationContext context;
		TcpListener listener;
		int localId, nextId = HostId + 1;
		bool closed;

		public void Host(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Started(HostId);
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Connect(string host, int port)
		{
			Stream s = new TcpClient(host, port).GetStream();
			int kind, from, to;
			Read(s, out kind, out from, out to);
			links[HostId] = s;
			Started(to);
			new Thread(() => Listen(HostId, s)) { IsBackground = true }.Start();
		}

		void Started(int id)
		{
			context = SynchronizationContext.Current as System.Windows.Forms.WindowsFormsSynchronizationContext;
			localId = id;
			OnPlayerCreated(id);
		}

		/// <summary>
		/// The timeout and flags are ignored: every send goes over TCP and arrives whole and in
		/// order. In DirectPlay, sends without Guaranteed may be dropped, and the timeout is
		/// honoured.
		/// </summary>
		public void SendTo(int playerID, NetworkPacket data, int timeout, SendFlags flags)
		{
			byte[] b = data.GetData();
			if (playerID == 0 || playerID == localId) Raise(() => OnReceive(localId, b));
			if (playerID != localId) Route(localId, playerID, b);
		}

		void Accept()
		{
			try
			{
				while (true)
				{
					Stream s = listener.AcceptTcpClient().GetStream();
					int id;
					lock (links)
					{
						id = nextId++;
						Write(s, Welcome, HostId, id, new byte[0]);
						Write(s, Created, HostId, 0, new byte[0]);
						foreach (KeyValuePair<int, Stream> l in links)
						{
							Write(s, Created, l.Key, 0, new byte[0]);
							Write(l.Value, Created, id, 0, new byte[0]);
						}
						links[id] = s;
					}
					Raise(() => OnPlayerCreated(id));
					new Thread(() => Listen(id, s)) { IsBackground = true }.Start();
				}
			}
			catch (Exception) { }
		}

		/// <summary>Host: passes a packet on to its player(s), raising Receive when it is for the host.</summary>
		void Route(int from, int to, byte[] b)
		{
			if (localId != HostId) { Write(links[HostId], Data, from, to, b); return; }
			if (to == 0 && from != HostId || to == HostId) Raise(() => OnReceive(from, b));
			lock (links)
				foreach (KeyValuePair<int, Stream> l in links)
					if (to == 0 ? l.Key != from : l.Key == to) Write(l.Value, Data, from, to, b);
		}

		void Listen(int id, Stream s)
		{
			try
			{
				while (true)
				{
					int kind, from, to;
					byte[] b = Read(s, out kind, out from, out to);
					if (localId == HostId) Route(id, to, b);
					else if (kind == Data) Raise(() => OnReceive(from, b));
					else if (kind == Created) Raise(() => OnPlayerCreated(from));
					else Raise(() => OnPlayerDestroyed(from));
				}
			}
			catch (Exception) { }
			if (closed) return;
			if (localId != HostId) { Raise(() => SessionTerminated?.Invoke(this, new SessionTerminatedEventArgs())); return; }
			lock (links)
			{
				links.Remove(id);
				foreach (Stream l in links.Values) Write(l, Destroyed, id, 0, new byte[0]);
			}
			Raise(() => OnPlayerDestroyed(id));
		}

		/// <summary>
		/// Answers for any id, even one that is not in the session, whereas DirectPlay throws for
		/// an unknown player.
		/// </summary>
		public PlayerInformation GetPeerInformation(int playerID) { return new PlayerInformation { PlayerID = playerID, Local = playerID == localId }; }

		void OnPlayerCreated(int id) { PlayerCreated?.Invoke(this, new PlayerCreatedEventArgs { Message = new PlayerCreatedMessage { PlayerID = id } }); }

		void OnPlayerDestroyed(int id) { PlayerDestroyed?.Invoke(this, new PlayerDestroyedEventArgs { Message = new PlayerDestroyedMessage { PlayerID = id } }); }

		void OnReceive(int from, byte[] b) { Receive?.Invoke(this, new ReceiveEventArgs { Message = new ReceiveMessage { SenderID = from, ReceiveData = new NetworkPacket(b) } }); }

		void Raise(Action a)
		{
			if (context != null) context.Post(delegate { lock (gate) a(); }, null);
			else lock (gate) a();
		}

		static void Write(Stream s, byte kind, int from, int to, byte[] b)
		{
			MemoryStream m = new MemoryStream();
			BinaryWriter w = new BinaryWriter(m);
			w.Write(kind); w.Write(from); w.Write(to); w.Write(b.Length); w.Write(b);
			try { lock (s) s.Write(m.GetBuffer(), 0, (int)m.Length); }
			catch (IOException) { }
		}

		static byte[] Read(Stream s, out int kind, out int from, out int to)
		{
			BinaryReader r = new BinaryReader(s);
			kind = r.ReadByte(); from = r.ReadInt32(); to = r.ReadInt32();
			int n = r.ReadInt32();
			byte[] b = r.ReadBytes(n);
			if (b.Length < n) throw new EndOfStreamException();
			return b;
		}

		public void Dispose()
		{
			closed = true;
			if (listener != null) listener.Stop();
			lock (links)
				foreach (Stream s in links.Values) s.Close();
		}
	}
}
