using UnityEngine;
using System.IO;

// Stand-in for the sign-in service (an account server, not rebuilt): it signs the local player in under the
// name of the DW_PLAYER setting ("Player" when unset; a scene builder may set playerName), gives a new player
// the first collection and the starter decks (shipped under Resources), loads the player's progress, hands
// the menu's deck chooser the player's saved decks, and opens the menus. It also shows the version window
// that VersionTextButton asks for.
public class PlayerLogin : MonoBehaviour
{
	public string playerName = System.Environment.GetEnvironmentVariable("DW_PLAYER") ?? "Player";
	public bool showVersionInfoWindow = false;
	public GUISkin GUISkin;

	private Rect versionInfoWindow;
	private NecromancerGui gui = new NecromancerGui();

	void Start()
	{
		if (MenuHelper.firstExecution) {
			signIn();
			MenuHelper.firstExecution = false;
		}
		loadDecks();
		MenuHelper.menuEnabled = true;
	}

	private void signIn()
	{
		// A local account: the id follows from the name
		int id = 0;
		foreach (char c in playerName) {
			id = (id * 31 + c) & 0x7FFFFFFF;
		}
		UserData.userName = playerName;
		UserData.userID = id;
		UserData.avatarID = 1;
		UserData.avatarTexture = (Texture)Resources.Load("Avatars/avatar" + UserData.avatarID);
		createPlayerFiles();
		UserData.loadUserProgress();
	}

	// A new player's files: the first collection and the two starter decks (a file already there is kept)
	private void createPlayerFiles()
	{
		string data = Application.persistentDataPath + "/data/";
		if (!File.Exists(data + "collection.cll")) {
			UserData.encryptAndSaveXMLFile(((TextAsset)Resources.Load("StarterData/collection")).text, data + "collection.cll");
		}
		foreach (string deck in new string[] { "Draconian Starter Deck", "Technocrat Starter Deck" }) {
			if (!File.Exists(data + "decks/" + deck + ".dck")) {
				UserData.encryptAndSaveXMLFile(((TextAsset)Resources.Load("Decks/" + deck)).text, data + "decks/" + deck + ".dck");
			}
		}
	}

	// The saved decks for the menu's SelectDeck; the default deck (PlayerPrefs "defaultDeck", else the first) is chosen
	private void loadDecks()
	{
		SelectDeck selectDeck = (SelectDeck)FindObjectOfType(typeof(SelectDeck));
		string folder = Application.persistentDataPath + "/data/decks";
		if (selectDeck == null || !Directory.Exists(folder)) {
			return;
		}
		string[] files = Directory.GetFiles(folder, "*.dck");
		System.Array.Sort(files);
		selectDeck.decksDataList.Clear();
		foreach (string file in files) {
			string xml = UserData.decryptBinaryFile(file);
			if (xml == null) {
				continue;
			}
			SelectDeck.DeckData deck = new SelectDeck.DeckData();
			deck.name = Path.GetFileNameWithoutExtension(file);
			deck.id = selectDeck.decksDataList.Count;
			XmlReader reader = new XmlReader(xml);
			while (reader.Read()) {
				if (!reader.isOpeningTag) {
					continue;
				}
				if (reader.tagName == "type") {
					deck.faction = reader.content;
				} else if (reader.tagName == "matches") {
					deck.matches = int.Parse(reader.content);
				} else if (reader.tagName == "victories") {
					deck.victories = int.Parse(reader.content);
				} else if (reader.tagName == "image") {
					deck.imageID = int.Parse(reader.content);
				} else if (reader.tagName == "cardlist") {
					deck.content = reader.content;
				}
			}
			deck.image = (Texture)Resources.Load("DeckImages/" + deck.faction + "deck" + deck.imageID);
			deck.isDefault = deck.name == PlayerPrefs.GetString("defaultDeck") ? 1 : 0;
			selectDeck.decksDataList.Add(deck);
			if (deck.isDefault == 1 || selectDeck.selectedDeck.faction == null) {
				selectDeck.selectedDeck = deck;
				UserData.deckName = deck.name;
				UserData.deckContent = deck.content;
			}
		}
	}

	void OnGUI()
	{
		GUI.skin = GUISkin;

		if (showVersionInfoWindow) {
			versionInfoWindow = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200);
			versionInfoWindow = GUI.Window(10, versionInfoWindow, versionInfo, string.Empty);
		}
	}

	private void versionInfo(int windowID)
	{
		gui.MechanicTop(versionInfoWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label("Draconian Wars");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label("Version " + UserData.versionNumber, "BoldText");
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Close", GUILayout.Width(100))) {
			showVersionInfoWindow = false;
			MenuHelper.menuEnabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
