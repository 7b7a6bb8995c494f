// Stand-in for the lobby chat server (a Lidgren.Network server, app "chat"): it relays the protocol
// ChatClient speaks. Each message starts with an int32 type.
//   hail (first frame): string "*name*rank*"
//   client -> server: 1 chat text (string); 2 challenge (long id of the challenged); 4 accept (long id of the
//     challenger); 5 cancel or decline (long id of the other player); 7 failed to connect (long id)
//   server -> client: 0 the player list (string: <player><name/><rank/><id/><avatarID/></player>...);
//     1 a chat line (string); 3 a challenge (string name, long id of the challenger); 4 accepted (long id);
//     5 cancelled or declined (long id of who did it); 6 a system text (string); 7 failed to connect (long id)
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

public class ChatServer : FrameServer
{
	class Player { public Peer peer; public long id; public string name; public int rank; }

	readonly List<Player> players = new List<Player>();
	long lastId;

	protected override void serve(Peer peer)
	{
		byte[] hail = peer.Read();
		if (hail == null) return;
		string[] parts = reader(hail).ReadString().Split('*');
		int rank;
		var me = new Player { peer = peer, name = parts.Length > 1 ? parts[1] : "", rank = parts.Length > 2 && int.TryParse(parts[2], out rank) ? rank : 0 };
		lock (players) {
			me.id = ++lastId;
			players.Add(me);
			sendList();
			foreach (Player p in players) if (p != me) p.peer.Send(w => { w.Write(6); w.Write(me.name + " entered the lobby"); });
		}
		byte[] frame;
		while ((frame = peer.Read()) != null) {
			BinaryReader r = reader(frame);
			int type = r.ReadInt32();
			lock (players) {
				if (type == 1) {
					string line = me.name + ": " + r.ReadString();
					foreach (Player p in players) p.peer.Send(w => { w.Write(1); w.Write(line); });
				} else if (type == 2) {
					to(r.ReadInt64(), w => { w.Write(3); w.Write(me.name); w.Write(me.id); });
				} else if (type == 4 || type == 5 || type == 7) {
					to(r.ReadInt64(), w => { w.Write(type); w.Write(me.id); });
				}
			}
		}
		lock (players) {
			players.Remove(me);
			sendList();
			foreach (Player p in players) p.peer.Send(w => { w.Write(6); w.Write(me.name + " left the lobby"); });
		}
	}

	void to(long id, System.Action<BinaryWriter> write)
	{
		Player p = players.FirstOrDefault(x => x.id == id);
		if (p != null) p.peer.Send(write);
	}

	void sendList()
	{
		var list = new StringBuilder();
		foreach (Player p in players)
			list.Append("<player><name>" + p.name + "</name><rank>" + p.rank + "</rank><id>" + p.id + "</id><avatarID>0</avatarID></player>");
		foreach (Player p in players) p.peer.Send(w => { w.Write(0); w.Write(list.ToString()); });
	}
}
