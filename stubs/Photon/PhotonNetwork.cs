// Stand-in for Photon PUN classic (Exit Games): PhotonNetwork, Room, PhotonPlayer, PhotonTargets.
// PUN is the client of a game server. This stand-in plays both in this process: it connects at once,
// keeps the rooms here (the creator is the master client), runs RPCs whose targets include this
// client, and sends the Photon callbacks (OnCreatedRoom, OnJoinedRoom, ...) to the scene's
// MonoBehaviours. Nobody else joins a room here, so Others/OthersBuffered reach nobody and
// OnPhotonSerializeView is sent nowhere.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered }

public class PhotonPlayer { }

public class Room
{
	internal readonly string name;
	internal readonly bool open;
	internal readonly int maxPlayers;
	internal List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal PhotonPlayer masterClient;
	// The buffered RPCs the server keeps for players joining later.
	internal List<BufferedRpc> buffer = new List<BufferedRpc>();
	internal Room(string name, bool open, int maxPlayers) { this.name = name; this.open = open; this.maxPlayers = maxPlayers; }
}

internal struct BufferedRpc
{
	public PhotonPlayer sender;
	public int group, levelPrefix;
	public PhotonView view;
	public string method;
	public object[] parameters;
}

public static class PhotonNetwork
{
	static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	static readonly HashSet<int> blockedGroups = new HashSet<int>();
	static int levelPrefix;

	static readonly PhotonPlayer player = new PhotonPlayer();
	public static bool connected { get; private set; }
	public static Room room { get; private set; }
	public static bool isMasterClient { get { return room != null && room.masterClient == player; } }
	// No message comes from another client here, so pausing the queue holds nothing back.
	public static bool isMessageQueueRunning { get; set; } = true;

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) {
			Debug.Log("Warning: ConnectUsingSettings() failed. Can only connect while disconnected.");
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
		if (room != null) leave();
		connected = false;
		SendMonoMessage("OnDisconnectedFromPhoton");
	}

	public static bool CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
	{
		if (!connected || room != null || rooms.ContainsKey(roomName)) {
			Debug.LogError("CreateRoom " + roomName + " failed: " + (!connected ? "not connected" : room != null ? "already in a room" : "the room exists"));
			SendMonoMessage("OnPhotonCreateRoomFailed");
			return false;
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
		Room r;
		if (!connected || room != null || !rooms.TryGetValue(roomName, out r) || !r.open || (r.maxPlayers > 0 && r.players.Count >= r.maxPlayers)) {
			Debug.LogError("JoinRoom " + roomName + " failed: " + (!connected ? "not connected" : room != null ? "already in a room" : "no open room of that name with a free place"));
			SendMonoMessage("OnPhotonJoinRoomFailed");
			return false;
		}
		enter(r);
		SendMonoMessage("OnJoinedRoom");
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		leave();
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
		if (room != null) room.buffer.RemoveAll(b => b.sender == targetPlayer);
	}
	public static void RemoveRPCsInGroup(int group)
	{
		if (room != null) room.buffer.RemoveAll(b => b.group == group);
	}
	// Removes what the player left in the room: the objects it instantiated (none are made through
	// Photon here) and its buffered RPCs.
	public static void DestroyPlayerObjects(PhotonPlayer targetPlayer) { RemoveRPCs(targetPlayer); }

	// RPCs carry the level prefix; messages of another level are dropped on arrival.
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
		if (target == PhotonTargets.AllBuffered || target == PhotonTargets.OthersBuffered)
			room.buffer.Add(new BufferedRpc { sender = player, group = view.group, levelPrefix = levelPrefix, view = view, method = methodName, parameters = parameters });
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
	static void SendMonoMessage(string methodName)
	{
		HashSet<GameObject> sent = new HashSet<GameObject>();
		foreach (MonoBehaviour mb in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			if (sent.Add(mb.gameObject)) mb.gameObject.SendMessage(methodName, SendMessageOptions.DontRequireReceiver);
	}
}
