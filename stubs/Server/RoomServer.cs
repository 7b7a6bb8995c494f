// Stand-in for the Photon game server (Photon PUN's rooms), spoken to by the Photon stand-in (stubs/Photon)
// when a setting names this server. It keeps named rooms; the first player in a room is its master client
// (the next one when he leaves). It forwards RPCs and observed views' data without reading them.
// Frames (int32 operation first):
//   client -> server: 1 create (string room, bool visible, bool open, int maxPlayers); 2 join (string room);
//     3 leave; 4 rpc (int target: PhotonTargets, int group, bytes the call); 5 view data (bytes);
//     6 remove the buffered rpcs of a player (int id, 0 = the sender); 7 remove the buffered rpcs of a group (int)
//   server -> client: 11 joined (bool created, int your id, int master id, int count, ids of the players);
//     12 failed (bool on create, string reason); 13 a player came or left (bool came, int id, int master id);
//     14 rpc (int sender id, bytes); 15 view data (int sender id, bytes)
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class RoomServer : FrameServer
{
	// PhotonTargets: All, Others, MasterClient, AllBuffered, OthersBuffered (All runs on the sender itself)
	const int MasterClient = 2, AllBuffered = 3, OthersBuffered = 4;

	class Player { public Peer peer; public int id; public Room room; }
	class Room
	{
		public string name;
		public bool open;
		public int max;
		public List<Player> players = new List<Player>();
		public List<(Player sender, int group, byte[] call)> buffer = new List<(Player, int, byte[])>();
	}

	readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	int lastId;

	protected override void serve(Peer peer)
	{
		var me = new Player { peer = peer };
		lock (rooms) me.id = ++lastId;
		byte[] frame;
		while ((frame = peer.Read()) != null) {
			BinaryReader r = reader(frame);
			int op = r.ReadInt32();
			lock (rooms) {
				Room room = me.room;
				if (op == 1 || op == 2) {
					string name = r.ReadString();
					// The visible flag is read and dropped because this stub keeps no room list.
					// In Photon an invisible room is only left out of the lobby's list and can
					// still be joined by name.
					if (op == 1) { r.ReadBoolean(); }
					bool open = op == 1 ? r.ReadBoolean() : true;
					int max = op == 1 ? r.ReadInt32() : 0;
					string failure = room != null ? "already in a room" : op == 1 ? (rooms.ContainsKey(name) ? "a room of that name exists" : null)
						: !rooms.TryGetValue(name, out room) ? "no room of that name"
						: !room.open || (room.max > 0 && room.players.Count >= room.max) ? "the room is closed or full" : null;
					if (failure != null) {
						peer.Send(w => { w.Write(12); w.Write(op == 1); w.Write(failure); });
						continue;
					}
					if (op == 1) rooms[name] = room = new Room { name = name, open = open, max = max };
					foreach (Player p in room.players) p.peer.Send(w => { w.Write(13); w.Write(true); w.Write(me.id); w.Write(room.players[0].id); });
					room.players.Add(me);
					me.room = room;
					peer.Send(w => {
						w.Write(11); w.Write(op == 1); w.Write(me.id); w.Write(room.players[0].id); w.Write(room.players.Count);
						foreach (Player p in room.players) w.Write(p.id);
					});
					foreach (var b in room.buffer) peer.Send(w => { w.Write(14); w.Write(b.sender.id); w.Write(b.call); });
				} else if (room == null) {
					continue;
				} else if (op == 3) {
					leave(me);
				} else if (op == 4) {
					int target = r.ReadInt32(), group = r.ReadInt32();
					byte[] call = r.ReadBytes(frame.Length - 12);
					if (target == AllBuffered || target == OthersBuffered) room.buffer.Add((me, group, call));
					foreach (Player p in room.players)
						if (p != me && (target != MasterClient || p == room.players[0]))
							p.peer.Send(w => { w.Write(14); w.Write(me.id); w.Write(call); });
				} else if (op == 5) {
					byte[] data = r.ReadBytes(frame.Length - 4);
					foreach (Player p in room.players) if (p != me) p.peer.Send(w => { w.Write(15); w.Write(me.id); w.Write(data); });
				} else if (op == 6) {
					int id = r.ReadInt32();
					room.buffer.RemoveAll(b => b.sender.id == (id == 0 ? me.id : id));
				} else if (op == 7) {
					int group = r.ReadInt32();
					room.buffer.RemoveAll(b => b.group == group);
				}
			}
		}
		lock (rooms) if (me.room != null) leave(me);
	}

	// The player's buffered RPCs go with him; an empty room is closed.
	void leave(Player me)
	{
		Room room = me.room;
		me.room = null;
		room.players.Remove(me);
		room.buffer.RemoveAll(b => b.sender == me);
		if (room.players.Count == 0) rooms.Remove(room.name);
		foreach (Player p in room.players) p.peer.Send(w => { w.Write(13); w.Write(false); w.Write(me.id); w.Write(room.players[0].id); });
	}
}
