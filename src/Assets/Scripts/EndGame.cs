/*
 * Runs the post-match screen. Awake leaves the Photon session, loads the card reward table from
 * the rewards text asset and the player's encrypted card collection, and plays the end theme.
 * Update waits for PlayerStats.gameOver and then, once, copies the eighteen counters and the win
 * and tie flags, records the result in the current deck file and through UserData, and turns on
 * the stats window. The window's OK button appears only after the deck save sets saveDone; it
 * resets shared game state and calls createRewards. createRewards draws random cards by rarity
 * quota, shows them in rewardsHand and rewrites the collection file, and a Return button then
 * loads the Map or Menu scene.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class EndGame : MonoBehaviour {
	
	/// <summary>
	/// Nine statistics stored in pairs: indexes 2k and 2k+1 form one row in drawWindow, with the
	/// odd index drawn in the left column and the even index in the right. Filled from
	/// PlayerStats.getStats in Update.
	/// </summary>
	public int[] stats = new int[18];

	public NetworkManagerGame networkmanagergame;
	public PlayerOnPlaying playeronplaying;
    private NecromancerGui gui = new NecromancerGui();
	/// <summary>
	/// Set by Update when the game ends. While it is true OnGUI draws the stats window, and the OK
	/// button clears it to switch to the rewards view.
	/// </summary>
	public bool active = false;
	/// <summary>
	/// Rebuilt in OnGUI before each GUI.Window call, so drawWindow reads a 600-pixel width from it
	/// for the header.
	/// </summary>
	private Rect endGameWindow;
	public bool firstPlayerWon = false;
	private bool RPCsent = false;
	public bool tiedGame = false;
	public GUISkin GUISkin;
	/// <summary>
	/// Becomes true when saveResultOnDeck finishes, whether or not the deck file could be read. It
	/// gates the OK button so rewards cannot start before the deck is written.
	/// </summary>
	private bool saveDone = false;
	
	private float lastPlayerRank = UserData.userRank;
	private float lastOpponentRank = UserData.opponentRank;
	private float actualPlayerRank = UserData.userRank;
	private float actualOpponentRank = UserData.opponentRank;
    /// <summary>
    /// Set by the OK button. Once active is false, OnGUI draws the reward labels and the Return
    /// button instead of the window.
    /// </summary>
    private bool showRewards = false;
    public GameObject cardPrefab;
    private float winnerPoints = 0.0f;
    private float loserPoints = 0.0f;
    private int timeCounter = 0;
    private int dracoinsEarned = 0;
    private String cardsEarned = String.Empty;
    private bool newLevelReached = false;
    private int nextLevelVictories = 1;
    public Hand rewardsHand;
    public ZoomCard zoomCard;
    public TextAsset rewards;
    private Hashtable cardsWithRarity = new Hashtable();
    /// <summary>
    /// Maps a script name to its rarity letter; createRewards compares these values with "C", "U"
    /// and "R". Filled by loadRewardsFromFile.
    /// </summary>
    private Hashtable cardRewards;
    /// <summary>
    /// Holds the same script names as the cardRewards keys, in file order, so createRewards can
    /// pick one by random index.
    /// </summary>
    private List<String> cardNames;
    /// <summary>
    /// Maps a script name to its copy count. Values are ints when read by createCollection and
    /// strings once createRewards updates them, so createRewards converts them with ToString before
    /// parsing.
    /// </summary>
    private Hashtable cardsCollection;
    private List<String> cardsToAddToCollection;
    public AudioClip endGameTheme;

    /// <summary>
    /// Prepares the reward table and the collection before any reward can be granted, then leaves
    /// the multiplayer session so the end screen runs offline.
    /// </summary>
    void Awake(){
        GameHelper.usingAI = false;
        cardRewards = new Hashtable();
        cardsCollection = new Hashtable();
        cardNames = new List<String>();
        cardsToAddToCollection = new List<String>();
        // Static flag for other scripts; it stays true until Return is pressed in OnGUI.
        showingEndGameRewards = true;
        loadRewardsFromFile();
        loadCollectionFromFile();
        // Volume comes from the saved "Sound" preference and falls back to full volume (1) when
        // none is stored.
        audio.volume = PlayerPrefs.GetFloat("Sound", 1f);
        audio.PlayOneShot(endGameTheme);
        // Looked up by absolute path at the scene root; if the object is absent, nothing is
        // disabled.
        GameObject rotWheel = GameObject.Find("/RotatingWheel");
        if(rotWheel != null)
            rotWheel.SetActiveRecursively(false);
        if (PhotonNetwork.room != null)
        {
            // endOfMatch runs before LeaveRoom, while the room is still joined.
            networkmanagergame.endOfMatch();
            PhotonNetwork.LeaveRoom();
        }
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.RemoveRPCsInGroup(0);
            PhotonNetwork.RemoveRPCsInGroup(1);
            PhotonNetwork.SetLevelPrefix(0);
            PhotonNetwork.Disconnect();
        }
    }

	/// <summary>
	/// The stats window and the rewards view are exclusive: the window is drawn while active is
	/// true, and rewards show only after OK has cleared it.
	/// </summary>
	void OnGUI () {
		GUI.skin = GUISkin;
		if (active) {
			// Centres a 600x520 window. It is rebuilt every frame from the screen size, so a
			// position returned by GUI.Window does not carry over to the next frame.
			endGameWindow = new Rect(Screen.width/2-300, Screen.height/2-260, 600, 520);
			endGameWindow = GUI.Window(0, endGameWindow, drawWindow, string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		}
        else if (showRewards)
        {
            GUI.Label(new Rect(20, 20, 300, 80), "Congratulations!", "MediumFont");
            GUI.Label(new Rect(20, 50, 300, 80), "You have won these cards!", "MediumFont"); 
            Rect returnButton = new Rect(Screen.width / 2 - 80, Screen.height - 40, 160, 80);

            // Pressing Return clears showingEndGameRewards. Skirmish games go back to the Map
            // scene and every other game type goes to Menu.
            if(GUI.Button(returnButton, "Return")){
                showingEndGameRewards = false;
                if (GameHelper.gameType == GameHelper.GameType.SKIRMISH)
                {
                    Application.LoadLevel("Map");
                }
                else
                {
                    Application.LoadLevel("Menu");
                }                
            }
        }
	}

	/// <summary>
	/// Window callback for GUI.Window. It lays out the title, avatars and names, then nine
	/// statistic rows, each with two counts around a 200-pixel comparison bar, and finally the OK
	/// button.
	/// </summary>
	void drawWindow (int WindowID) {
        gui.MechanicTop(endGameWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginArea(new Rect(50, 70, 500, 360));

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // A tie takes precedence over the win flag. Otherwise the title names either the local
        // player or UserData.otherPlayerUserName.
        if (!tiedGame)
        {
            if (firstPlayerWon)
            {
                GUILayout.Label("You Win!", "BigFont");
            }
            else
            {
                GUILayout.Label(UserData.otherPlayerUserName + " Wins!", "BigFont");
            }
        }
        else
        {
            GUILayout.Label("Tie!", "BigFont");
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // The opponent's avatar and name sit on the left beside an EndGameStatBar1 marker, and the
        // local player's sit on the right beside EndGameStatBar2. These two styles act as the
        // colour key for every row below.
        GUILayout.Label(UserData.otherPlayerAvatarTexture, "EmptyLabel", GUILayout.Width(50), GUILayout.Height(50));
        GUILayout.FlexibleSpace();
        GUILayout.Label(UserData.avatarTexture, "EmptyLabel", GUILayout.Width(50), GUILayout.Height(50));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Button(string.Empty, "EndGameStatBar1", GUILayout.Width(10), GUILayout.Height(13));
        GUILayout.Label(UserData.otherPlayerUserName, "BigFont");
        GUILayout.FlexibleSpace();
        GUILayout.Space(10);
        GUILayout.FlexibleSpace();
        GUILayout.Label(UserData.userName, "BigFont");
        GUILayout.Button(string.Empty, "EndGameStatBar2", GUILayout.Width(10), GUILayout.Height(13));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
		
		GUILayout.Space(30);

        GUILayout.BeginHorizontal();
        // Each row shows the odd stat on the left and the even stat on the right, and the bar
        // splits 200 pixels between them. When one side is zero a single full bar in the other
        // side's style is drawn instead of a zero-width part, and when both are zero two 100-pixel
        // halves are drawn.
        GUILayout.Label("Total Cards Summoned", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[1].ToString(), "BoldText", GUILayout.Width(15));
        // barSum is reassigned before each row below that uses it.
        int barSum = stats[1] + stats[0];
        if ((stats[0] == 0) && (stats[1] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200),GUILayout.Height(13));
        else if ((stats[1] == 0) && (stats[0] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            // Widths use integer division, so they can total slightly under 200. With counts 2 and
            // 1 the parts are 400/3 = 133 and 200/3 = 66, 199 in all; with 3 and 1 they are
            // exactly 150 and 50.
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[1] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[0] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[0].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        // Same layout as the first row, with stats[3] on the left and stats[2] on the right. Each
        // later row repeats it for the next index pair, up to stats[17] and stats[16].
        GUILayout.Label("Total Disrupts Played", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[3].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[2] + stats[3];
        if ((stats[2] == 0) && (stats[3] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[3] == 0) && (stats[2] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if(barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[3] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[2] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[2].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Resources Produced", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[5].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[4] + stats[5];
        if ((stats[4] == 0) && (stats[5] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[5] == 0) && (stats[4] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[5] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[4] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[4].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Cards Drawn", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[7].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[6] + stats[7];
        if ((stats[6] == 0) && (stats[7] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[7] == 0) && (stats[6] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[7] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[6] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[6].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Combats Won", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[9].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[8] + stats[9];
        if ((stats[8] == 0) && (stats[9] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[9] == 0) && (stats[8] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[9] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[8] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[8].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Cards Destroyed", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[11].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[10] + stats[11];
        if ((stats[10] == 0) && (stats[11] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[11] == 0) && (stats[10] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[11] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[10] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[10].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Cards Discarded", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[13].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[12] + stats[13];
        if ((stats[12] == 0) && (stats[13] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[13] == 0) && (stats[12] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[13] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[12] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[12].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Cards Extracted", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[15].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[14] + stats[15];
        if ((stats[14] == 0) && (stats[15] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[15] == 0) && (stats[14] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[15] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[14] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[14].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("Total Cards Remaining", "BoldText", GUILayout.Width(160));
        GUILayout.FlexibleSpace();
        GUILayout.Label(stats[17].ToString(), "BoldText", GUILayout.Width(15));
        barSum = stats[16] + stats[17];
        if ((stats[16] == 0) && (stats[17] > 0))
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(200), GUILayout.Height(13));
        else if ((stats[17] == 0) && (stats[16] > 0))
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(200), GUILayout.Height(13));
        else if (barSum > 0)
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(stats[17] * 200 / barSum), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(stats[16] * 200 / barSum), GUILayout.Height(13));
        }
        else
        {
            GUILayout.Button("", "EndGameStatBar1", GUILayout.Width(100), GUILayout.Height(13));
            GUILayout.Button("", "EndGameStatBar2", GUILayout.Width(100), GUILayout.Height(13));
        }
        GUILayout.Label(stats[16].ToString(), "BoldText", GUILayout.Width(15));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(25, 420, 550, 100));
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// The button exists only once saveDone is true, so the deck result is written before
		// shared state is reset. Pressing it hides the window, resets PlayerStats, Stack and
		// GameHelper, then switches OnGUI to the rewards view and generates the reward cards.
		if (saveDone && GUILayout.Button("OK", GUILayout.Width(100))) {
			active = false;
            MenuHelper.menuEnabled = false;
            PlayerStats.reset();
            Stack.Reset();
            GameHelper.Reset();
            showRewards = true;
            createRewards();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		GUILayout.EndVertical();
	}

	/// <summary>
	/// Reads the encrypted deck named by UserData.deckName, adds this match to its counters and
	/// writes it back. saveDone is set on both paths, by saveDeck after a write or directly when
	/// the file cannot be read, so the OK button always becomes available.
	/// </summary>
	private void saveResultOnDeck () {

		SelectDeck.DeckData deckData = new SelectDeck.DeckData();
		string contentFile = UserData.decryptBinaryFile(Application.persistentDataPath + "/data/decks/" + UserData.deckName + ".dck");
		if (contentFile != null)
        {
            // The name passed is the file name without folder and .dck extension, which equals
            // UserData.deckName when that name holds no path separators.
            deckData = loadDeckData(contentFile, System.IO.Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/data/decks/" + UserData.deckName + ".dck"));

            if (firstPlayerWon)
            {
                deckData.victories++;
                // The == test grants achievement 8 only on the match that brings the deck to
                // exactly ten victories, not on later ones.
                if (deckData.victories == 10)
                {
                    UserData.grantAchievement(8);
                }
            }

            // matches counts every finished game, whatever the result.
            deckData.matches++;
            string deckContent = createDeckFile(deckData, firstPlayerWon);
            saveDeck(deckContent, UserData.deckName);
        }
		else
        {
            saveDone = true;
            Debug.Log("Error al cargar y actualizar deck: " + UserData.deckName);
        }
	}

    /// <summary>
    /// Parses decrypted deck XML into a DeckData using the project's XmlReader, reading type,
    /// matches, victories, image and cardlist inside a deck element. Fields absent from the file
    /// keep DeckData's defaults. int.Parse throws on a non-numeric matches, victories or image
    /// value.
    /// </summary>
    private SelectDeck.DeckData loadDeckData(string source, string name)
    {
        XmlReader reader = new XmlReader(source);
        SelectDeck.DeckData deckData = new SelectDeck.DeckData();
        deckData.name = name;
        while (reader.Read())
        {
            if (reader.tagName == "deck" && reader.isOpeningTag)
            {
                while (reader.Read("deck"))
                {
                    if (reader.tagName == "type" && reader.isOpeningTag)
                    {
                        deckData.faction = reader.content;
                    }
                    else if (reader.tagName == "matches" && reader.isOpeningTag)
                    {
                        deckData.matches = int.Parse(reader.content);
                    }
                    else if (reader.tagName == "victories" && reader.isOpeningTag)
                    {
                        deckData.victories = int.Parse(reader.content);
                    }
                    else if (reader.tagName == "image" && reader.isOpeningTag)
                    {
                        deckData.imageID = int.Parse(reader.content);
                    }
                    else if (reader.tagName == "cardlist" && reader.isOpeningTag)
                    {
                        // rawContent keeps the card list's inner markup, and createDeckFile writes
                        // it back unchanged.
                        deckData.content = reader.rawContent;
                        Debug.Log("reader.rawContent: " + reader.rawContent);
                    }
                }
            }
        }
        return deckData;
    }

    /// <summary>
    /// Rebuilds the deck XML with the same tags loadDeckData reads, so a saved deck loads again.
    /// Values are concatenated as text, and the card list goes back in as the raw markup it was
    /// read from.
    /// </summary>
    private string createDeckFile(SelectDeck.DeckData deckData, bool victory)
    {
        Hashtable cardsCount = new Hashtable();
        List<string> cardList = new List<string>();
        string contentFile = string.Empty;
        contentFile = "<?xml version='1.0' encoding='utf-8'?>";
        contentFile += "<deck>" + "<type>" + deckData.faction + "</type>";
        contentFile += "<matches>" + deckData.matches + "</matches>";
        contentFile += "<victories>" + deckData.victories + "</victories>";
        contentFile += "<image>" + deckData.imageID + "</image>";
        contentFile += "<cardlist>" + deckData.content + "</cardlist>";
        Debug.Log("deckData.content" + deckData.content);
        contentFile += "</deck>";
        return contentFile;
    }

    /// <summary>
    /// Encrypts the deck, overwrites its file, and then sets saveDone, which lets drawWindow show
    /// the OK button.
    /// </summary>
    private void saveDeck(string deckContent, string deckName)
    {
        UserData.encryptAndSaveXMLFile(deckContent, Application.persistentDataPath + "/data/decks/" + deckName + ".dck");
        Debug.Log("Deck actualizado en " + Application.persistentDataPath + "/data/decks/" + deckName + ".dck");
        saveDone = true;
    }

    /// <summary>
    /// Polls for the end of the match. The !active check limits the capture to one run, and active
    /// is set first so the window stays on even if a later step in the block throws.
    /// </summary>
    void Update()
    {
        if (PlayerStats.gameOver && !active)
        {
            active = true;
            // getStats must hold 18 int counters at indexes 0 to 17, followed by the win flag at
            // 18 and the tie flag at 19. The casts throw if the types differ.
            object[] partialStats = PlayerStats.getStats();
            for (int i = 0; i < 18; i++)
            {
                stats[i] = (int)partialStats[i];
            }
            if ((bool)partialStats[18])
            {
                firstPlayerWon = true;
            }
            else firstPlayerWon = false;

            if ((bool)partialStats[19])
            {
                tiedGame = true; 
            }
            else tiedGame = false;
            
            saveResultOnDeck();
            // The result passed to UserData counts as a win only when the game was not tied.
            UserData.saveMatchResult(firstPlayerWon && !tiedGame);
        }
    }

    /// <summary>
    /// Grants 7 cards when firstPlayerWon is true (4 common, 2 uncommon, 1 rare) and 3 otherwise (2
    /// common, 1 uncommon). Quotas are filled in order: every draw targets commons until none are
    /// owed, then uncommons, then rares.
    /// </summary>
    private void createRewards()
    {
        String cardName = null;
        int uncommonQuantity;
        int commonQuantity;
        int rareQuantity;
        int randomCardQuantity;
        if (firstPlayerWon) {
            randomCardQuantity = 7;
            commonQuantity = 4;
            rareQuantity = 1;
            uncommonQuantity = 2;
        }
        else {
            randomCardQuantity = 3;
            commonQuantity = 2;
            uncommonQuantity = 1;
            rareQuantity = 0;
        }
        System.Random random = new System.Random();
        for(int i = 0; i < randomCardQuantity; i++){
            bool validRarityAdded = false;
            // Draws with replacement until the drawn card's rarity matches the tier now owed, so
            // the rewards file must list at least one card of each owed rarity, and the same card
            // can be granted more than once. The final else accepts any card, but the quotas above
            // always add up to randomCardQuantity (4+2+1 = 7, 2+1+0 = 3).
            while (!validRarityAdded) {
                // With an empty cardNames, Next(0) returns 0 and the list index then throws.
                int number = random.Next(cardNames.Count);
                cardName = cardNames[number];
                if (commonQuantity > 0) {
                    if (cardRewards[cardName].Equals("C")) {
                        validRarityAdded = true;
                        commonQuantity--;
                    }
                }
                else if (uncommonQuantity > 0) {
                    if (cardRewards[cardName].Equals("U")) {
                        validRarityAdded = true;
                        uncommonQuantity--;
                    }
                }
                else if (rareQuantity > 0) {
                    if (cardRewards[cardName].Equals("R")) {
                        validRarityAdded = true;
                        rareQuantity--;
                    }
                }
                else {
                    validRarityAdded = true;
                }
            } 
            if (cardName != null)
            {
                rewardsHand.Add(createCard(cardName));
                int copies;
                // A stored 2 becomes "3", and a card not yet owned starts at "1".
                if (cardsCollection.Contains(cardName))
                {
                    copies = int.Parse(cardsCollection[cardName].ToString()) + 1;
                }
                else
                {
                    copies = 1; 
                }
                cardsCollection[cardName] = copies.ToString();
            }
        }
        // The file is written once, after all cards are added, so repeated cards in one batch are
        // all counted.
        saveCollection();
    }

    /// <summary>
    /// Builds a card object for rewardsHand. It instantiates cardPrefab at the origin turned 180
    /// degrees about Z and adds the card's script by name, before addScript reads type and subType
    /// from the object's TypeAuxCard and adds the matching Card subclass.
    /// </summary>
    public Card createCard(string script)
    {
        Vector3 instantiatePosition = new Vector3(0.0f, 0.0f, 0.0f);
        GameObject cardObject = (GameObject)Instantiate(cardPrefab, instantiatePosition, Quaternion.Euler(0, 0, 180));
        cardObject.gameObject.AddComponent(script);
        Card card = addScript(cardObject, script);
        card.GetComponent<Card>().networkmanagergame = networkmanagergame;
        TypeAuxCard typeAuxCard = cardObject.GetComponent<TypeAuxCard>();
        typeAuxCard.networkmanagergame = networkmanagergame;
        typeAuxCard.setTexture(script);
        // The CardBehaviour is attached to the card's front child and points at the same
        // TypeAuxCard.
        CardBehaviour cardBehaviour = card.front.gameObject.AddComponent<CardBehaviour>();
        cardBehaviour.typeAuxCard = typeAuxCard;
        return card;
    }

    /// <summary>
    /// Chooses the Card subclass from TypeAuxCard: GEAR, MATERIAL with GROUND or AIR, UNIT with
    /// GROUND or AIR, DISRUPT and WEAPON each map to one component. Any other combination leaves
    /// card null, and the assignments below then throw NullReferenceException.
    /// </summary>
    public Card addScript(GameObject cardObject, String script)
    {
        Card card = null;
        
        TypeAuxCard typeAuxCard = cardObject.GetComponent<TypeAuxCard>();
        if (typeAuxCard.type == Card.Type.GEAR)
        {
            card = cardObject.gameObject.AddComponent<Gear>();
        }
        else if (typeAuxCard.type == Card.Type.MATERIAL)
        {
            if (typeAuxCard.subType == Card.SubType.GROUND)
            {
                card = cardObject.gameObject.AddComponent<Ground>();
            }
            if (typeAuxCard.subType == Card.SubType.AIR)
            {
                card = cardObject.gameObject.AddComponent<Air>();
            }
        }
        else if (typeAuxCard.type == Card.Type.UNIT && typeAuxCard.subType == Card.SubType.GROUND)
        {
            card = cardObject.gameObject.AddComponent<GroundUnit>();
        }
        else if (typeAuxCard.type == Card.Type.DISRUPT)
        {
            card = cardObject.gameObject.AddComponent<Interrupt>();
        }
        else if (typeAuxCard.type == Card.Type.UNIT && typeAuxCard.subType == Card.SubType.AIR)
        {
            card = cardObject.gameObject.AddComponent<AirUnit>();
        }
        else if (typeAuxCard.type == Card.Type.WEAPON)
        {
            card = cardObject.gameObject.AddComponent<Weapon>();
        }
        
        // Front, Back and CardMark are taken from the object's children, and the card is renamed
        // to the script name.
        card.front = cardObject.gameObject.GetComponentInChildren<Front>();
        card.back = cardObject.gameObject.GetComponentInChildren<Back>();
        card.cardMark = cardObject.gameObject.GetComponentInChildren<CardMark>();
        card.name = script;
        
        // Requires a scene object named GUIManager; this card's front is appended to its
        // cardFronts list.
        GUIManager guiManager = GameObject.Find("GUIManager").GetComponent<GUIManager>();
        guiManager.cardFronts.Add(card.front);
        
        return card;
    }

    /// <summary>
    /// Set true in Awake and false when Return is pressed. It is static so other code can read it
    /// without a reference to this component.
    /// </summary>
    public static bool showingEndGameRewards = false;

    /// <summary>
    /// Sets the Front child's main texture to the named illustration under
    /// Resources/CardImages/Illustration. Resources.Load returns null when no such asset exists.
    /// </summary>
    public void setTexture(GameObject cardObject, String texture)
    {
        Transform front = cardObject.transform.FindChild("Front");
        front.gameObject.renderer.material.mainTexture = (Texture)Resources.Load("CardImages/Illustration/" + texture);
    }

    /// <summary>
    /// Reads card elements with rarity and script children from the rewards TextAsset. A card is
    /// registered in both cardRewards and cardNames only when both values are non-empty, and a
    /// script listed twice makes Hashtable.Add throw ArgumentException.
    /// </summary>
    private void loadRewardsFromFile()
    {
        XmlReader reader = new XmlReader(rewards.text);
        String script = String.Empty;
        String rarity = String.Empty;
        while (reader.Read())
        {
            // Both values are cleared on every outer read, so an entry missing one field cannot
            // take it from the previous card.
            rarity = String.Empty;
            script = String.Empty;
            if (reader.tagName == "card" && reader.isOpeningTag)
            {
                while (reader.Read("card"))
                {
                    if (reader.tagName == "rarity" && reader.isOpeningTag)
                    {
                        rarity = reader.content;
                    }
                    else if (reader.tagName == "script" && reader.isOpeningTag)
                    {
                        script = reader.content;
                    }
                }
            }
            if (script != null && script != string.Empty && rarity != null && rarity != string.Empty)
            {
                cardRewards.Add(script, rarity);
                cardNames.Add(script);
            }
        }
    }

    /// <summary>
    /// Loads the player's owned cards from the encrypted collection file under persistentDataPath.
    /// createRewards adds to this table and saveCollection writes it back.
    /// </summary>
    private void loadCollectionFromFile()
    {
        String file = UserData.decryptBinaryFile(Application.persistentDataPath + "/data/collection.cll");
        createCollection(file);
    }

    /// <summary>
    /// Fills cardsCollection from collection XML, reading copies and script from each card element
    /// and storing the copies as an int. Only entries with a non-empty script are added, and a
    /// duplicate script makes Hashtable.Add throw.
    /// </summary>
    private void createCollection(String cards)
    {
        String script = String.Empty;
        int copies = 0;
        XmlReader reader = new XmlReader(cards);
        while (reader.Read())
        {
            script = String.Empty;
            if (reader.tagName == "card" && reader.isOpeningTag)
            {
                while (reader.Read("card"))
                {
                    if (reader.tagName == "copies" && reader.isOpeningTag)
                    {
                        copies = int.Parse(reader.content);
                    }
                    if (reader.tagName == "script" && reader.isOpeningTag)
                    {
                        script = reader.content;
                    }
                }
                if (script != null && script != string.Empty)
                {
                    cardsCollection.Add(script, copies);
                }
            }
        }
    }

    /// <summary>
    /// Writes every cardsCollection entry with the card, copies and script tags that
    /// createCollection reads, then encrypts and overwrites the collection file. Entries come out
    /// in Hashtable enumeration order, which need not match the order of the loaded file.
    /// </summary>
    private void saveCollection()
    {
        String collectionFile = "<?xml version='1.0' encoding='utf-8'?>" +
                                 "<collection>";
        foreach (DictionaryEntry card in cardsCollection)
        {
            collectionFile += "<card>" +
                                  "<copies>" + card.Value + "</copies>" +
                                  "<script>" + card.Key + "</script>" +
                              "</card>";
        }
        collectionFile += "</collection>";
        UserData.encryptAndSaveXMLFile(collectionFile, Application.persistentDataPath + "/data/collection.cll");
        Debug.Log("Archivo de coleccion actualizado: " + Application.persistentDataPath + "/data/collection.cll");
    }
}
