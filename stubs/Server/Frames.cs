// Part of the stand-in servers (see Program.cs): a TCP listener whose connections speak the frames of the
// Lidgren and Photon stand-ins: an int32 payload length (little-endian), then the payload.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class Peer
{
	readonly TcpClient tcp;
	readonly NetworkStream stream;
	public Peer(TcpClient tcp) { this.tcp = tcp; stream = tcp.GetStream(); }

	/// <summary>The next frame's payload, or null when the connection is closed.</summary>
	public byte[] Read()
	{
		try {
			var reader = new BinaryReader(stream);
			int length = reader.ReadInt32();
			byte[] payload = reader.ReadBytes(length);
			return payload.Length == length ? payload : null;
		} catch (Exception) {
			return null;
		}
	}

	public void Send(byte[] payload)
	{
		lock (this) {
			try {
				var writer = new BinaryWriter(stream, Encoding.UTF8, true);
				writer.Write(payload.Length);
				writer.Write(payload);
				writer.Flush();
			} catch (Exception) {
				// the reading thread sees the closed connection
			}
		}
	}

	public void Send(Action<BinaryWriter> write)
	{
		var data = new MemoryStream();
		write(new BinaryWriter(data, Encoding.UTF8));
		Send(data.ToArray());
	}

	public void Close() { tcp.Close(); }
}

/// <summary>Accepts connections on loopback; each gets a thread that runs serve(peer) until it returns.</summary>
public abstract class FrameServer
{
	TcpListener listener;
	readonly List<Peer> peers = new List<Peer>();

	public int Start(int port)
	{
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(accept) { IsBackground = true, Name = GetType().Name }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	void accept()
	{
		try {
			while (true) {
				TcpClient tcp = listener.AcceptTcpClient();
				tcp.NoDelay = true;
				var peer = new Peer(tcp);
				lock (peers) peers.Add(peer);
				new Thread(() => {
					try { serve(peer); }
					finally { peer.Close(); lock (peers) peers.Remove(peer); }
				}) { IsBackground = true }.Start();
			}
		} catch (SocketException) {
			// stopped
		}
	}

	protected abstract void serve(Peer peer);

	public void Stop()
	{
		listener.Stop();
		lock (peers) foreach (Peer p in peers) p.Close();
	}

	protected static BinaryReader reader(byte[] payload) { return new BinaryReader(new MemoryStream(payload), Encoding.UTF8); }
}
