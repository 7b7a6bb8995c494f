// Stand-in for Photon PUN classic (Exit Games): PhotonNetwork, Room, PhotonPlayer, PhotonTargets.
// PUN is the client of a game server. When the host names a server (PhotonNetwork.serverAddress, the stand-in
// game server of stubs/Server) this client speaks to it (ServerLink.cs): rooms are kept there, RPCs go to the
// room's other players, and the master client sends its observed views' data (OnPhotonSerializeView).
// Otherwise the rooms are kept in this process: it connects at once, nobody else joins a room, Others and
// OthersBuffered reach nobody and OnPhotonSerializeView is sent nowhere.
// Either way the room's creator is the master client, RPCs whose targets include this client run here at
// once, and the Photon callbacks (OnCreatedRoom, OnJoinedRoom, OnPhotonPlayerConnected, ...) go to the
// scene's MonoBehaviours.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public class PhotonPlayer
{
	public readonly int ID;
	public readonly bool isLocal;
	public PhotonPlayer(int id, bool isLocal) { ID = id; this.isLocal = isLocal; }
}

public class Room
{
	public readonly string name;
	internal readonly bool open;
	internal readonly int maxPlayers;
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer masterClient;
	// In this process: the buffered RPCs the server keeps for players joining later.
	internal List<BufferedRpc> buffer = new List<BufferedRpc>();
	internal Room(string name, bool open, int maxPlayers) { this.name = name; this.open = open; this.maxPlayers = maxPlayers; }
}

internal struct BufferedRpc
{
	public PhotonPlayer sender;
	public int group;
	public PhotonView view;
	public string method;
	public object[] parameters;
}

public static partial class PhotonNetwork
{
	/// <summary>Host: "host:port" of the game server to play through; null keeps the rooms in this process.</summary>
	public static string serverAddress;

	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly HashSet<int> blockedGroups = new HashSet<int>();
	static int levelPrefix;

	static PhotonPlayer player = new PhotonPlayer(1, true);
	public static bool connected { get; private set; }
	public static Room room { get; private set; }
	public static bool isMasterClient { get { return room != null && room.masterClient == player; } }
	// While false, the messages from the server wait (a level is being loaded).
	public static bool isMessageQueueRunning { get; set; } = true;

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) {
			Debug.Log("Warning: ConnectUsingSettings() failed. Can only connect while disconnected.");
			return false;
		}
		if (serverAddress != null && !connectToServer()) {
			SendMonoMessage("OnFailedToConnectToPhoton");
			return false;
		}
		connected = true;
		SendMonoMessage("OnConnectedToPhoton");
		SendMonoMessage("OnJoinedLobby");
		return true;
	}

	public static void Disconnect()
	{
		if (!connected) return;
		if (link != null) closeLink();
		else if (room != null) leave();
		connected = false;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!connected || room != null || joining != null || (link == null && rooms.ContainsKey(roomName))) {
			Debug.LogError("CreateRoom " + roomName + " failed: " + (!connected ? "not connected" : room != null || joining != null ? "already in a room" : "the room exists"));
			SendMonoMessage("OnPhotonCreateRoomFailed");
			return false;
		}
		if (link != null) {
			joining = roomName;
			link.send(w => { w.Write(1); w.Write(roomName); w.Write(isVisible); w.Write(isOpen); w.Write(maxPlayers); });
			return true;
		}
		Room r = new Room(roomName, isOpen, maxPlayers);
		rooms[roomName] = r;
		enter(r);
		SendMonoMessage("OnCreatedRoom");
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		Room r = null;
		if (!connected || room != null || joining != null
			|| (link == null && (!rooms.TryGetValue(roomName, out r) || !r.open || (r.maxPlayers > 0 && r.players.Count >= r.maxPlayers)))) {
			Debug.LogError("JoinRoom " + roomName + " failed: " + (!connected ? "not connected" : room != null || joining != null ? "already in a room" : "no open room of that name with a free place"));
			SendMonoMessage("OnPhotonJoinRoomFailed");
			return false;
		}
		if (link != null) {
			joining = roomName;
			link.send(w => { w.Write(2); w.Write(roomName); });
			return true;
		}
		enter(r);
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		if (link != null) {
			link.send(w => w.Write(3));
			room = null;
		} else leave();
		SendMonoMessage("OnLeftRoom");
		return true;
	}

	static void enter(Room r)
	{
		r.players.Add(player);
		if (r.masterClient == null) r.masterClient = player;
		room = r;
	}

	static void leave()
	{
		room.players.Remove(player);
		room.buffer.RemoveAll(b => b.sender == player);
		if (room.masterClient == player) room.masterClient = room.players.Count > 0 ? room.players[0] : null;
		if (room.players.Count == 0) rooms.Remove(room.name);
		room = null;
	}

	// Removes this client's buffered RPCs from the room.
	public static void RemoveRPCs() { RemoveRPCs(player); }
	public static void RemoveRPCs(PhotonPlayer targetPlayer)
	{
		if (room == null) return;
		if (link != null) link.send(w => { w.Write(6); w.Write(targetPlayer == null ? 0 : targetPlayer.ID); });
		else room.buffer.RemoveAll(b => b.sender == targetPlayer);
	}
	public static void RemoveRPCsInGroup(int group)
	{
		if (room == null) return;
		if (link != null) link.send(w => { w.Write(7); w.Write(group); });
		else room.buffer.RemoveAll(b => b.group == group);
	}
	// Removes what the player left in the room: the objects it instantiated (none are made through
	// Photon here) and its buffered RPCs.
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer) { RemoveRPCs(targetPlayer); }

	// RPCs would carry the level prefix; the game only ever uses prefix 0.
	public static void SetLevelPrefix(int prefix) { levelPrefix = prefix; }
	public static void SetSendingEnabled(int group, bool enabled)
	{
		if (enabled) blockedGroups.Remove(group);
		else blockedGroups.Add(group);
	}

	internal static void RPC(PhotonView view, string methodName, PhotonTargets target, object[] parameters)
	{
		if (!connected) {
			Debug.LogError("Cannot send messages when not connected. Either connect to Photon OR use offline mode!");
			return;
		}
		if (room == null) {
			Debug.Log("Warning: Cannot send RPCs in Lobby! RPC dropped.");
			return;
		}
		if (blockedGroups.Contains(view.group)) return;
		if (link != null && !(target == PhotonTargets.MasterClient && isMasterClient))
			sendRpc(view, methodName, target, parameters);
		else if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered)
			room.buffer.Add(new BufferedRpc { sender = player, group = view.group, view = view, method = methodName, parameters = parameters });
		if (target == PhotonTargets.All || target == PhotonTargets.AllBuffered || (target == PhotonTargets.MasterClient && isMasterClient))
			execute(view, methodName, parameters);
	}

	// Runs the [RPC] method of that name and those parameters on the components of the view's object.
	static void execute(PhotonView view, string methodName, object[] parameters)
	{
		foreach (MonoBehaviour mb in view.GetComponents<MonoBehaviour>())
			for (System.Type t = mb.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == methodName && m.IsDefined(typeof(RPC), true) && fits(m.GetParameters(), parameters)) {
						object result = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, parameters, null);
						if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
						return;
					}
		Debug.LogError("PhotonView on " + view.name + " has no method \"" + methodName + "\" marked with the [RPC] property that takes these parameters!");
	}

	static bool fits(ParameterInfo[] ps, object[] args)
	{
		if (ps.Length != args.Length) return false;
		for (int i = 0; i < ps.Length; i++)
			if (args[i] == null ? ps[i].ParameterType.IsValueType : !ps[i].ParameterType.IsInstanceOfType(args[i])) return false;
		return true;
	}

	// As PUN does: the callback goes once to each active object that has a MonoBehaviour.
	static void SendMonoMessage(string methodName, object parameter = null)
	{
		HashSet<GameObject> sent = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			if (sent.Add(mb.gameObject)) mb.gameObject.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
	}
}
