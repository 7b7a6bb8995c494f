/*
 * Runs a lobby chat over a Lidgren NetClient and uses Photon rooms to pair two players for a
 * ranked match. Enable connects to the chat server, and Update then reads every queued message
 * each frame, switching on a leading int code to rebuild the player list, add chat lines and track
 * challenges sent and received. A challenger creates and joins a Photon room named after their own
 * user name. The accepting player sends code 4, leaves the chat and joins that room one second
 * later. Once both are in the room, user data goes out by buffered RPC, the opponent's
 * classification is fetched over HTTP, and the master client loads the multiplayer level, while
 * flags pick which window OnGUI draws.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;

using Lidgren.Network;
using UnityEngine;

public class ChatClient : Photon.MonoBehaviour
{
    private NecromancerGui gui = new NecromancerGui();
    public GameLobby gameLobby;
    public LevelLoader levelLoader;
    /// <summary>
    /// Replaced as a whole by each code-0 message; getNameFromId and getRankFromId look challengers
    /// up here, so a challenge from someone not yet listed gets a null name and rank -1.
    /// </summary>
    public List<ChatPlayer> users = new List<ChatPlayer>();
    public GUISkin GUISkin;
    /// <summary>
    /// Set to the line count times 1000 on each chat line, far past the content height, so the
    /// scroll view stays at the newest line.
    /// </summary>
    public Vector2 chatScrollPosition;
    private Vector2 playersScrollPosition;

    private string textLine = string.Empty;
    /// <summary>
    /// Static and replaced on every Enable; most methods use it without a null check, so Enable
    /// must have run before them.
    /// </summary>
    public static NetClient s_client;

    /// <summary>
    /// Index 0 is the challenge shown and accepted; accepting declines every other entry.
    /// </summary>
    private List<Challenge> challengesReceived = new List<Challenge>();
    /// <summary>
    /// With challengedName and challengedID this describes the one outgoing challenge; the
    /// Challenge buttons are hidden while it is set, so only one can be pending.
    /// </summary>
    private bool challengeSend = false;
    private string challengedName = string.Empty;
    private long challengedID = 0;

    public AudioClip challengeAudio;

    private Rect inputChatWindow;
    private Rect connectingWindow;
    private Rect disconnectWindow;
    private Rect unableToConnectWindow;

    private bool showConnectingWindow = false;
    /// <summary>
    /// True from Enable until OnJoinedRoom, and only while true does the connecting window offer
    /// Cancel.
    /// </summary>
    private bool cancelConnection = true;
    private bool showUnableToConnectWindow = false;

    public Texture defaultAvatar;

    /// <summary>
    /// Type 0 is drawn with the "CursedText" style for system notes and type 1 with "BoldText" for
    /// player chat; other values are not drawn.
    /// </summary>
    struct ChatEntry
    {
        public string text;
        public int type;
    }

    public struct ChatPlayer
    {
        public string name;
        public int rank;
        public long id;
        public int avatarID;
    }

    public struct Challenge
    {
        public string challengeReceivedFromName;
        public int rank;
        public long challengeReceivedFromId;
    }

    private List<ChatEntry> chatTextLines = new List<ChatEntry>();
    
    /// <summary>
    /// Left edge of the chat window, which Update slides in steps of 25 per frame.
    /// </summary>
    private int chatWindowX = 600;

    public bool showChatWindow = true;

    private string hostSetting_title = string.Empty;
    /// <summary>
    /// Starts one minute in the past, so the timed check in Update passes on the first frame as
    /// master client.
    /// </summary>
    private float lastRegTime = -1 * 60f;

    /// <summary>
    /// Set when the user cancels the connecting window; Update sends code 7 once the chat client is
    /// connected again, then clears it.
    /// </summary>
    private bool sendFailedToConnect = false;

    void Start()
    {
        // Stays disabled until Enable, because Update reads s_client without checking it.
        enabled = false;
    }

    public void Enable()
    {
        enabled = true;

        // Lidgren peers must share this application identifier to connect; automatic flushing is
        // off, so every send below is followed by FlushSendQueue.
        NetPeerConfiguration config = new NetPeerConfiguration("chat");
        config.AutoFlushSendQueue = false;

        s_client = new NetClient(config);
        s_client.Start();

        NetOutgoingMessage hail = s_client.CreateMessage();

        // The hail wraps name and floored rank in asterisks: a user named Zed with rank 12.7 sends
        // "*Zed*12*".
        hail.Write("*" + UserData.userName + "*" + Math.Floor(UserData.userRank) + "*");

        s_client.Connect("203.0.113.10", 14242, hail);

        // Placeholder line that the first code-0 user list removes if it is still at index 0.
        ChatEntry entry = new ChatEntry();
        entry.type = 0;
        entry.text = "Connecting...";
        chatTextLines.Add(entry);

        cancelConnection = true;

        // Photon connects alongside the chat, because room creation and joining need it later.
        PhotonNetwork.ConnectUsingSettings("v1.0");
    }

    void Update()
    {
        NetIncomingMessage msg;
        // Reads every queued message in one frame, so none wait for the next Update.
        while ((msg = s_client.ReadMessage()) != null)
        {
            switch (msg.MessageType)
            {
                case NetIncomingMessageType.Data:
                    // The first int is the message code; each branch reads the rest in the order
                    // the sender wrote it.
                    int msgType = msg.ReadInt32();
                    if (msgType == 0)
                    {
                        if (chatTextLines.Count > 0 && chatTextLines[0].text == "Connecting...") chatTextLines.Remove(chatTextLines[0]);
                        users.Clear();
                        string userList = msg.ReadString();
                        // Each outer pass builds one ChatPlayer from the name, rank, id and
                        // avatarID tags returned by the inner loop; entries with no name are
                        // dropped. Non-numeric content makes Parse throw out of Update, leaving
                        // later messages for the next frame.
                        XmlReader reader = new XmlReader(userList);
                        while (reader.Read())
                        {
                            ChatPlayer newUser = new ChatPlayer();
                            while (reader.Read("player"))
                            {
                                if (reader.tagName == "name" && reader.isOpeningTag)
                                {
                                    newUser.name = reader.content;
                                }
                                if (reader.tagName == "rank" && reader.isOpeningTag)
                                {
                                    newUser.rank = Int32.Parse(reader.content);
                                }
                                if (reader.tagName == "id" && reader.isOpeningTag)
                                {
                                    newUser.id = Int64.Parse(reader.content);
                                }
                                if (reader.tagName == "avatarID" && reader.isOpeningTag)
                                {
                                    newUser.avatarID = Int32.Parse(reader.content);
                                }
                            }
                            if (newUser.name != null) users.Add(newUser);
                        }
                        break;
                    }
                    if (msgType == 1)
                    {
                        ChatEntry text = new ChatEntry();
                        text.text = msg.ReadString();
                        text.type = 1;

                        chatTextLines.Add(text);
                        if (GameHelper.fxOn) audio.Play();
                        // Puts the view at the bottom so the new line shows.
                        chatScrollPosition = new Vector2(0f, chatTextLines.Count * 1000);
                        break;
                    }

                    if (msgType == 6)
                    {
                        ChatEntry newMessage = new ChatEntry();
                        newMessage.text = msg.ReadString();
                        newMessage.type = 0;
                        chatTextLines.Add(newMessage);
                        break;
                    }

                    if (msgType == 3)
                    {
                        // The sender's name is read only to move past it; the stored name and rank
                        // come from users by id.
                        string challengerName = msg.ReadString();
                        long challengedId = msg.ReadInt64();

                        Challenge challenge = new Challenge();
                        challenge.challengeReceivedFromId = challengedId;
                        challenge.challengeReceivedFromName = getNameFromId(challengedId);
                        challenge.rank = getRankFromId(challengedId);
                        challengesReceived.Add(challenge);
                        if (GameHelper.fxOn) audio.PlayOneShot(challengeAudio);
                        break;
                    }

                    if (msgType == 5)
                    {
                        long idUserThatCancelsChallenge = msg.ReadInt64();
                        // Every pending challenge from the cancelling id is removed, with a note
                        // added to the chat.
                        for (int k = 0; k < challengesReceived.Count; k++)
                        {
                            if (challengesReceived[k].challengeReceivedFromId == idUserThatCancelsChallenge)
                            {
                                ChatEntry newMessage = new ChatEntry();
                                newMessage.text = challengesReceived[k].challengeReceivedFromName + " canceled the challenge";
                                newMessage.type = 0;
                                chatTextLines.Add(newMessage);
                                challengesReceived.Remove(challengesReceived[k]);
                            }
                        }
                        // The same code also means the target declined our outgoing challenge, so
                        // our room is left and the challenge state cleared.
                        if (challengeSend)
                        {
                            if (challengedID == idUserThatCancelsChallenge)
                            {
                                ChatEntry newMessage = new ChatEntry();
                                newMessage.text = challengedName + " declined your challenge";
                                newMessage.type = 0;
                                chatTextLines.Add(newMessage);
                                PhotonNetwork.LeaveRoom();
                                challengeSend = false;
                                challengedID = 0;
                                challengedName = string.Empty;
                            }
                        }
                        break;
                    }

                    // Code 4 is read and ignored here.
                    if (msgType == 4)
                    {
                        break;
                    }

                    if (msgType == 7)
                    {
                        //received when challenged didnt enter to room of challenger
                        if (showConnectingWindow)
                        {
                            challengeSend = false;
                            challengedName = string.Empty;
                            challengedID = 0;
                            showChatWindow = true;
                            showConnectingWindow = false;
                            MenuHelper.menuEnabled = true;
                            // Only the master client, the challenger who created the room, drops
                            // its Photon connection.
                            if (PhotonNetwork.isMasterClient) PhotonNetwork.Disconnect();
                            // Reconnects to chat if accepting the challenge had disconnected it.
                            if (s_client == null || s_client.ConnectionStatus != NetConnectionStatus.Connected) Enable();
                        }
                        break;
                    }
                    break;
                default:
                    // Any non-Data message is only logged, with its payload read as a string.
                    print("Unhandled type: " + msg.MessageType + " (" + msg.ReadString() + ") " + msg.LengthBytes + " bytes");
                    break;
            }
        }
        // Refreshes the timestamp at most once a minute while master client.
        if (PhotonNetwork.isMasterClient && lastRegTime < Time.time - 1 * 60f)
        {
            lastRegTime = Time.time;
        }

        if (showChatWindow)
        {
            // Slides left toward the centre of an 850-wide window: with a width of 1920 the target
            // is 535, so from 600 it goes 575, 550, 525, then snaps to 535.
            if (chatWindowX > ((Screen.width / 2) - (850 / 2)))
            {
                chatWindowX -= 25;
            }
            else
            {
                chatWindowX = ((Screen.width / 2) - (850 / 2));
            }
        }
        else
        {
            // When hidden it moves right 25 per frame only while left of 400; a window already at
            // or past 400 stays put.
            if (chatWindowX < 400)
            {
                chatWindowX += 25;
            }
        }

        //on connection error, still have to send to others
        if (sendFailedToConnect && s_client.ConnectionStatus == NetConnectionStatus.Connected)
        {
            // Tells the challenger, code 7 with the id of challenge 0, that this side did not
            // reach the room; challengesReceived must still hold at least one entry here.
            NetOutgoingMessage acceptchallengemsg = s_client.CreateMessage();
            acceptchallengemsg.Write(7);
            acceptchallengemsg.Write(challengesReceived[0].challengeReceivedFromId);

            s_client.SendMessage(acceptchallengemsg, NetDeliveryMethod.ReliableOrdered);
            s_client.FlushSendQueue();
            sendFailedToConnect = false;
        }
    }

    public void Shutdown()
    {
        // Needs s_client set; Disable checks this before calling.
        s_client.Disconnect("Requested by user");
    }

    public void Disable()
    {
        if (s_client != null) Shutdown();
        // Clears the chat history so a later Enable starts empty.
        chatTextLines.Clear();
        enabled = false;
    }

    void OnGUI()
    {
        GUI.skin = GUISkin;

        // Nothing is drawn while a starter deck is being chosen.
        if (MenuHelper.selectingStarterDeck) return;

        // The disconnect notice comes before everything else and ends the frame's drawing; it
        // shares window id 2 with the error window, but only one of them is drawn per frame.
        if (MenuHelper.disconnected)
        {
            disconnectWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 190, 400, 250);
            disconnectWindow = GUI.Window(2, disconnectWindow, drawDisconnectWindow, string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
            return;
        }

        if (showUnableToConnectWindow)
        {
            unableToConnectWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 190, 400, 250);
            unableToConnectWindow = GUI.Window(2, unableToConnectWindow, unableToConnect,string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
            return;
        }

        if (showChatWindow)
        {
            // Enter in the chat window sends the typed line before the window is drawn.
            if (Event.current.type == EventType.keyDown && Event.current.character == '\n')
            {
                SendChatMessage();
            }

            // The position comes from chatWindowX, so the slide in Update moves the window.
            inputChatWindow = new Rect(chatWindowX, Screen.height / 2 - 235, 850, 450);
            inputChatWindow = GUI.Window(50, inputChatWindow, inputChat, string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
        else if (showConnectingWindow)
        {
            connectingWindow = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200);
            connectingWindow = GUI.Window(1, connectingWindow, connecting, string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    void inputChat(int id)
    {
        gui.MechanicTop(inputChatWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        // Only the first received challenge gets Accept and Decline buttons; the rest are only
        // counted.
        if (challengesReceived.Count > 0)
        {
            if (challengesReceived.Count > 1) 
                GUILayout.Label("You have " + challengesReceived.Count + " pending challenges",
                                                         "BoldText");
            else
                GUILayout.Label("You have " + challengesReceived.Count + " pending challenge",
                                                         "BoldText");
            GUILayout.BeginHorizontal();
            GUILayout.Box(challengesReceived[0].challengeReceivedFromName +
                                " challenges you!");


            if (GUILayout.Button("Accept", GUILayout.Width(100)))
            {
                if (GameHelper.fxOn) audio.Play();
                showChatWindow = false;
                showConnectingWindow = true;
                MenuHelper.menuEnabled = false;
                // The coroutine is started by name, so the string must match AcceptChallenge.
                StartCoroutine("AcceptChallenge");
            }
            if (GUILayout.Button("Decline", GUILayout.Width(100)))
            {
                if (GameHelper.fxOn) audio.Play();
                DeclineChallenge(challengesReceived[0]);
            }
            GUILayout.EndHorizontal();
        }
        if (challengeSend)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Box("You challenged " + challengedName);
            if (GUILayout.Button("Cancel", GUILayout.Width(100)))
            {
                if (GameHelper.fxOn) audio.Play();
                CancelChallenge();
            }
            GUILayout.EndHorizontal();
        }

        GUILayout.BeginHorizontal();

        chatScrollPosition = GUILayout.BeginScrollView(chatScrollPosition);
        foreach (ChatEntry text in chatTextLines)
        {
            if(text.type == 0)
                GUILayout.Label(text.text, "CursedText");
            else if(text.type == 1)
                GUILayout.Label(text.text, "BoldText");
        }
        GUILayout.EndScrollView();

        playersScrollPosition = GUILayout.BeginScrollView(playersScrollPosition, GUILayout.Width(300));
        GUILayout.BeginHorizontal();
        GUILayout.Label("Name", "BoldOutlineText", GUILayout.Width(120));
        GUILayout.Label("Rank", "BoldOutlineText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Label(string.Empty, "Divider");
        foreach (ChatPlayer user in users)
        {
            // The local user is skipped by name so they cannot challenge themselves.
            if (user.name != UserData.userName)
            {
                GUILayout.BeginHorizontal();
                GUILayout.Label(user.name, "BoldText", GUILayout.Width(120));
                GUILayout.Label(user.rank.ToString(), "BoldText", GUILayout.Width(50));
                // Challenge buttons are hidden while an outgoing challenge is pending.
                if (!(challengeSend))
                {
                    if (GUILayout.Button("Challenge", GUILayout.Width(100)))
                    {
                        if (GameHelper.fxOn) audio.Play();
                        SendChallenge(user.id, user.name);
                    }
                }
                GUILayout.EndHorizontal();
            }
        }
        GUILayout.EndScrollView();

        GUILayout.EndHorizontal();
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.BeginHorizontal();

        textLine = GUILayout.TextField(textLine);

        if (GUILayout.Button("Send", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn) audio.Play();
            SendChatMessage();
        }
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();

    }

    void connecting(int id)
    {
        gui.MechanicTop(inputChatWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        // The master client is the challenger; any other client is the one that accepted, and
        // reads challengesReceived[0], so that list must not be empty here.
        if (PhotonNetwork.isMasterClient)
            GUILayout.Label(
                             challengedName + " has accepted your challenge. Connecting!"
                             , "BoldText");
        else
            GUILayout.Label(
                             "Connecting to " + challengesReceived[0].challengeReceivedFromName
                             , "BoldText");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Cancel is offered only until OnJoinedRoom clears cancelConnection.
        if (cancelConnection && GUILayout.Button("Cancel"))
        {
            showConnectingWindow = false;

            if (GameHelper.fxOn) audio.Play();
            showChatWindow = true;
            if (s_client == null || s_client.ConnectionStatus != NetConnectionStatus.Connected) Enable();
            // Update sends code 7 to the challenger once the chat is connected again.
            sendFailedToConnect = true;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Sends code 1 with the text; the line is not added locally, so chat lines appear only as
    /// incoming code-1 messages. Empty input is ignored.
    /// </summary>
    void SendChatMessage()
    {
        if (textLine != string.Empty)
        {
            NetOutgoingMessage om = s_client.CreateMessage();

            om.Write(1);
            om.Write(textLine);
            s_client.SendMessage(om, NetDeliveryMethod.ReliableOrdered);
            s_client.FlushSendQueue();

            textLine = string.Empty;
        }
    }

    /// <summary>
    /// Records the target, then hosts; the code-2 challenge message goes out only in OnCreatedRoom,
    /// once Photon has created the room.
    /// </summary>
    void SendChallenge(long userId, string userName)
    {
        challengedID = userId;
        challengedName = userName;
        challengeSend = true;

        StartHost();
    }

    /// <summary>
    /// Leaves our room and sends code 5 with the target id; challengedName and challengedID are
    /// left as they were.
    /// </summary>
    void CancelChallenge()
    {
        PhotonNetwork.LeaveRoom();
        challengeSend = false;
        NetOutgoingMessage cancelmsg = s_client.CreateMessage();
        cancelmsg.Write(5);

        cancelmsg.Write(challengedID);

        s_client.SendMessage(cancelmsg, NetDeliveryMethod.ReliableOrdered);
        s_client.FlushSendQueue();
    }

    /// <summary>
    /// Any outgoing challenge is cancelled first, and every challenge but index 0 is declined back
    /// to front, so each removal leaves the unvisited lower indices in place.
    /// </summary>
    IEnumerator AcceptChallenge()
    {
        if (challengeSend) CancelChallenge();
        for (int k = challengesReceived.Count - 1; k >= 1; k--)
        {
            DeclineChallenge(challengesReceived[k]);
        }

        NetOutgoingMessage acceptchallengemsg = s_client.CreateMessage();
        acceptchallengemsg.Write(4);
        acceptchallengemsg.Write(challengesReceived[0].challengeReceivedFromId);

        s_client.SendMessage(acceptchallengemsg, NetDeliveryMethod.ReliableOrdered);
        s_client.FlushSendQueue();
        // Leaves the chat after flushing the acceptance; the one-second wait below comes before
        // joining the room.
        s_client.Disconnect("Playing");

        yield return new WaitForSeconds(1.0f);

        // The room name is the challenger's name, because StartHost names its room after the
        // host's user name.
        PhotonNetwork.JoinRoom(challengesReceived[0].challengeReceivedFromName);
    }

    /// <summary>
    /// Sends code 5 with the challenger's id, then removes the first list entry equal field by
    /// field to this struct.
    /// </summary>
    void DeclineChallenge(Challenge challenge)
    {
        NetOutgoingMessage declinemsg = s_client.CreateMessage();
        declinemsg.Write(5);
        declinemsg.Write(challenge.challengeReceivedFromId);

        s_client.SendMessage(declinemsg, NetDeliveryMethod.ReliableOrdered);
        s_client.FlushSendQueue();
        if (challengesReceived.Count > 0) challengesReceived.Remove(challenge);
    }

    /// <summary>
    /// Linear scan returning the first match, or null when the id is not listed.
    /// </summary>
    string getNameFromId(long identifier)
    {
        foreach (ChatPlayer player in users)
        {
            if (player.id == identifier) return player.name;
        }
        return null;
    }

    /// <summary>
    /// Same scan as getNameFromId, returning -1 when the id is not listed.
    /// </summary>
    int getRankFromId(long identifier)
    {
        foreach (ChatPlayer player in users)
        {
            if (player.id == identifier) return player.rank;
        }
        return -1;
    }


    #region PhotonSection
    /// <summary>
    /// Creates a room capped at two players and named after the local user, then joins it straight
    /// away.
    /// </summary>
    public void StartHost()
    {
        UserData.rankedMatch = true;

        hostSetting_title = UserData.userName;
        PhotonNetwork.CreateRoom(hostSetting_title, true, true, 2);
        PhotonNetwork.JoinRoom(hostSetting_title);
    }

    /// <summary>
    /// Photon callback once our room exists; only now is the target told about the challenge with
    /// code 2 and their id.
    /// </summary>
    void OnCreatedRoom()
    {
        NetOutgoingMessage challengedmsg = s_client.CreateMessage();
        challengedmsg.Write(2);
        challengedmsg.Write(challengedID);
        s_client.SendMessage(challengedmsg, NetDeliveryMethod.ReliableOrdered);
        s_client.FlushSendQueue();
        
        ChatEntry newMessage = new ChatEntry();
        newMessage.text = "You have challenged " + challengedName;
        newMessage.type = 0;
        chatTextLines.Add(newMessage);
    }

    /// <summary>
    /// Runs on the host when the opponent enters the room: it leaves the chat, shows the connecting
    /// window, declines every pending challenge back to front, and sends its own data buffered so
    /// the joiner receives it.
    /// </summary>
    void OnPhotonPlayerConnected(PhotonPlayer player)
    {
        s_client.Disconnect("Playing");
        showChatWindow = false;
        showConnectingWindow = true;
        MenuHelper.menuEnabled = false;
        challengeSend = false;
        challengedID = 0;

        for(int j=challengesReceived.Count-1;j>=0;j--)
        {
            DeclineChallenge(challengesReceived[j]);
        }
        photonView.RPC("RPCsendUserData", PhotonTargets.OthersBuffered, UserData.deckContent, UserData.userID, UserData.userName, UserData.avatarID, UserData.userRank);
    }

    void OnJoinedRoom()
    {
        // The joiner's data goes to the host; buffering delivers it even if the host's handlers
        // run later.
        photonView.RPC("RPCsendUserData", PhotonTargets.OthersBuffered, UserData.deckContent, UserData.userID, UserData.userName, UserData.avatarID, UserData.userRank);

        // Once inside the room, Cancel is no longer offered.
        cancelConnection = false;
    }

    /// <summary>
    /// Only the master client loads the multiplayer level; both sides call this after the
    /// classification request.
    /// </summary>
    void HostLaunchGame()
    {
        if (PhotonNetwork.isMasterClient)
        {
            s_client.Disconnect("Playing");
            GameHelper.gameType = GameHelper.GameType.MULTIPLAYER;
            MenuHelper.menuDestination = MenuHelper.MenuDestination.MULTIPLAYER;
            levelLoader.startLoadLevel();
        }
    }

    [RPC]
    void RPCsendUserData(string deckContent, int userID, string userName, int avatarID, float rank)
    {
        UserData.otherPlayerDeckContent = deckContent;
        UserData.otherPlayerUserID = userID;
        UserData.otherPlayerUserName = userName;
        UserData.otherPlayerAvatarID = avatarID;
        UserData.opponentRank = rank;
        if (avatarID > 0)
        {
            Texture tempAvatar = ((Texture)Resources.Load("Avatars/avatar" + UserData.otherPlayerAvatarID));
            UserData.otherPlayerAvatarTexture = tempAvatar;
        }
        else
        {
            UserData.otherPlayerAvatarTexture = defaultAvatar;
            UserData.otherPlayerAvatarTexture.wrapMode = TextureWrapMode.Repeat;
        }
        StartCoroutine("getOpponentClassification");
    }

    IEnumerator loadOtherPlayerAvatar()
    {
        WWW www = new WWW(UserData.otherPlayerAvatarURL);
        yield return www;

        UserData.otherPlayerAvatarTexture = www.texture;
        UserData.otherPlayerAvatarTexture.wrapMode = TextureWrapMode.Repeat;
    }

    /// <summary>
    /// Posts the game id and the opponent's user id; HostLaunchGame runs whether or not the request
    /// fails, so a failure keeps the rank from the RPC.
    /// </summary>
    IEnumerator getOpponentClassification()
    {
        WWWForm form = new WWWForm();
        form.AddField("myform_hash", "YOUR_FORM_HASH");
        form.AddField("myform_gameID", UserData.gameID);
        form.AddField("myform_userID", UserData.otherPlayerUserID);
        WWW w = new WWW("http://www.cardgame.example/scripts/getClassification.php", form);

        yield return w;

        if (w.error != null)
        {
            UnityEngine.MonoBehaviour.print(w.error);
            HostLaunchGame();
        }
        else
        {
            UnityEngine.MonoBehaviour.print("Classification retrieved: " + w.text);
            readClassification(w.text);
            w.Dispose();
            HostLaunchGame();
        }
    }

    /// <summary>
    /// Points are parsed with the invariant culture, so a decimal point reads the same on every
    /// locale; games and level use the current culture.
    /// </summary>
    void readClassification(string data)
    {
        XmlReader reader = new XmlReader(data);

        while (reader.Read())
        {
            if (reader.tagName == "points" && reader.isOpeningTag)
            {
                UserData.opponentRank = float.Parse(reader.content, CultureInfo.InvariantCulture);
            }
            if (reader.tagName == "games" && reader.isOpeningTag)
            {
                UserData.opponentGamesPlayed = int.Parse(reader.content);
            }
            if (reader.tagName == "level" && reader.isOpeningTag)
            {
                UserData.opponentLevel = int.Parse(reader.content);
            }
        }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer player)
    {
        playerLeft(player);
    }

    void OnDisconnectedFromServer(NetworkDisconnection info)
    {
    }

    /// <summary>
    /// Removes this client's RPCs and the leaving player's objects, then resets the opponent
    /// fields, with rank set to -1.
    /// </summary>
    void playerLeft(PhotonPlayer player)
    {
        PhotonNetwork.RemoveRPCs();
        PhotonNetwork.DestroyPlayerObjects(player);

        UserData.otherPlayerAvatarTexture = null;
        UserData.otherPlayerUserName = string.Empty;
        UserData.opponentRank = -1;
    }
    #endregion

    void drawDisconnectWindow(int WindowID)
    {
        gui.MechanicTop(disconnectWindow.width);

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(
                             "Opponent disconnected"
                            );
        GUILayout.Space(10);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        
        // Ok drops Photon, clears the disconnected flag and reconnects the chat if it is not
        // connected.
        if (GUILayout.Button("Ok", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn) audio.Play();
            PhotonNetwork.Disconnect();
            MenuHelper.menuEnabled = true;
            MenuHelper.disconnected = false;
            if (s_client == null || s_client.ConnectionStatus != NetConnectionStatus.Connected) Enable();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        // A drag area far larger than the window lets it be dragged from any point.
        GUI.DragWindow(new Rect(0, 0, 10000, 10000));
    }

    void OnApplicationQuit()
    {
        // Sends a leaving reason with the user's name to the chat server, if a client was ever
        // created.
        if (s_client != null) s_client.Disconnect(UserData.userName + " quits the game");
    }

    void unableToConnect(int id)
    {
        gui.MechanicTop(unableToConnectWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Unable to connect");
        GUILayout.Space(10);
        GUILayout.Label("An unexpected error ocurred while trying to connect to opponent", "BoldText");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        // Ok returns control to the menu and closes this window.
        if (GUILayout.Button("Ok", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn) audio.Play();
            MenuHelper.menuEnabled = true;
            showUnableToConnectWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
}
