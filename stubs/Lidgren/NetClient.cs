// Small working replacement of Lidgren.Network (the members the lobby chat calls). Instead of
// Lidgren's UDP protocol it speaks TCP: each message is a frame of an int32 payload length
// (little-endian) followed by the payload, and the client's first frame is the hail message.
// Payload values are written as Lidgren and BinaryWriter write them: int32 and int64 little-endian,
// strings as a 7-bit encoded byte count and UTF-8 bytes.
// A background thread connects and reads frames into a queue that ReadMessage empties; Disconnect
// closes the connection.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Lidgren.Network
{
	public enum NetDeliveryMethod { ReliableOrdered }
	public enum NetConnectionStatus { None, InitiatedConnect, Connected, Disconnected }
	public enum NetIncomingMessageType { StatusChanged, Data }

	public class NetPeerConfiguration
	{
		public readonly string AppIdentifier;
		public bool AutoFlushSendQueue = true;
		public NetPeerConfiguration(string appIdentifier) { AppIdentifier = appIdentifier; }
	}

	public class NetOutgoingMessage
	{
		internal readonly MemoryStream data = new MemoryStream();
		readonly BinaryWriter writer;
		internal NetOutgoingMessage() { writer = new BinaryWriter(data, Encoding.UTF8); }
		public void Write(string source) { writer.Write(source ?? string.Empty); }
		public void Write(int source) { writer.Write(source); }
		public void Write(long source) { writer.Write(source); }
	}

	public class NetIncomingMessage
	{
		readonly BinaryReader reader;
		public readonly NetIncomingMessageType MessageType;
		public readonly int LengthBytes;
		internal NetIncomingMessage(NetIncomingMessageType type, byte[] data)
		{
			MessageType = type;
			LengthBytes = data.Length;
			reader = new BinaryReader(new MemoryStream(data), Encoding.UTF8);
		}
		public int ReadInt32() { return reader.ReadInt32(); }
		public long ReadInt64() { return reader.ReadInt64(); }
		public string ReadString() { return reader.ReadString(); }
	}

	public class NetClient
	{
		/// <summary>Host: points the addresses the game connects to at this machine: "host" or "host:port" (or "*")
		/// to "host" or "host:port", e.g. "203.0.113.10" -> "127.0.0.1".</summary>
		public static Dictionary<string, string> hostMap = new Dictionary<string, string>();

		readonly NetPeerConfiguration config;
		readonly ConcurrentQueue<NetIncomingMessage> received = new ConcurrentQueue<NetIncomingMessage>();
		readonly List<NetOutgoingMessage> toSend = new List<NetOutgoingMessage>();
		TcpClient tcp;
		NetworkStream stream;
		volatile NetConnectionStatus status = NetConnectionStatus.None;

		public NetClient(NetPeerConfiguration config) { this.config = config; }

		public NetConnectionStatus ConnectionStatus { get { return status; } }

		public void Start() { tcp = new TcpClient(); }

		public NetOutgoingMessage CreateMessage() { return new NetOutgoingMessage(); }

		public void Connect(string host, int port, NetOutgoingMessage hailMessage)
		{
			if (tcp == null) throw new InvalidOperationException("Must call Start() first");
			string to;
			if (hostMap.TryGetValue(host + ":" + port, out to) || hostMap.TryGetValue(host, out to) || hostMap.TryGetValue("*", out to)) {
				string[] parts = to.Split(':');
				host = parts[0];
				if (parts.Length > 1) port = int.Parse(parts[1]);
			}
			status = NetConnectionStatus.InitiatedConnect;
			new Thread(() => run(host, port, hailMessage)) { IsBackground = true, Name = "Lidgren " + config.AppIdentifier }.Start();
		}

		void run(string host, int port, NetOutgoingMessage hail)
		{
			try {
				tcp.Connect(host, port);
				lock (toSend) {
					stream = tcp.GetStream();
					write(hail);
					status = NetConnectionStatus.Connected;
				}
				changed("Connected");
				BinaryReader reader = new BinaryReader(stream);
				while (true) {
					int length = reader.ReadInt32();
					if (length < 0) throw new IOException("Bad frame length " + length);
					byte[] payload = reader.ReadBytes(length);
					if (payload.Length < length) throw new EndOfStreamException();
					received.Enqueue(new NetIncomingMessage(NetIncomingMessageType.Data, payload));
				}
			} catch (Exception ex) {
				if (status == NetConnectionStatus.Disconnected) return;
				status = NetConnectionStatus.Disconnected;
				tcp.Close();
				changed(ex is EndOfStreamException ? "Connection closed by the server" : ex.GetBaseException().Message);
			}
		}

		// Lidgren posts each change of the connection's status as a message holding the reason.
		void changed(string reason)
		{
			NetOutgoingMessage m = new NetOutgoingMessage();
			m.Write(reason);
			received.Enqueue(new NetIncomingMessage(NetIncomingMessageType.StatusChanged, m.data.ToArray()));
		}

		void write(NetOutgoingMessage message)
		{
			byte[] payload = message.data.ToArray();
			BinaryWriter writer = new BinaryWriter(stream, Encoding.UTF8, true);
			writer.Write(payload.Length);
			writer.Write(payload);
			writer.Flush();
		}

		// The next message received, or null when there is none.
		public NetIncomingMessage ReadMessage()
		{
			NetIncomingMessage message;
			return received.TryDequeue(out message) ? message : null;
		}

		// Messages sent while not connected are dropped, as Lidgren does.
		public void SendMessage(NetOutgoingMessage message, NetDeliveryMethod method)
		{
			if (status != NetConnectionStatus.Connected) return;
			lock (toSend) toSend.Add(message);
			if (config.AutoFlushSendQueue) FlushSendQueue();
		}

		public void FlushSendQueue()
		{
			lock (toSend) {
				try {
					if (status == NetConnectionStatus.Connected)
						foreach (NetOutgoingMessage message in toSend) write(message);
				} catch (IOException) {
					// the reading thread sees the broken connection and reports it
				}
				toSend.Clear();
			}
		}

		public void Disconnect(string byeMessage)
		{
			if (tcp == null || status == NetConnectionStatus.Disconnected) return;
			status = NetConnectionStatus.Disconnected;
			tcp.Close();
			changed(byeMessage);
		}
	}
}
