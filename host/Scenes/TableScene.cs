// The "TableScene" scene: the match. "/Table" (Table, NetworkManagerGame), the first player (FirstPlayerLogic, the
// player at this screen) and the opponent (SecondPlayerLogic: the AI in a match against the AI), each with their
// piles, hand, rows and card spaces; the one stack and the six locations they share; TurnHelper, PlayerGUI,
// PlayersAvatar with the control buttons, the camera (MainCamera, ZoomCard), GUIManager, "Highlight", the
// in-match game menu (LobbyMenu) with the music, and the loading screen. `look` tells each card's place.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static readonly bool table = add("TableScene", buildTable);

	static void buildTable()
	{
		Camera camera = make<Camera>("Main Camera", typeof(AudioListener));
		// The camera looks down 55 degrees from behind the near side (z -7.5), so side -1 of the
		// table is the one closest to it.
		camera.transform.position = new Vector3(0, 9, -7.5f);
		camera.transform.rotation = Quaternion.Euler(55, 0, 0);
		MainCamera mainCamera = (MainCamera)assets(camera.gameObject.AddComponent<MainCamera>());
		ZoomCard zoom = child<ZoomCard>("ZoomCard", camera.transform, typeof(Collider), typeof(AudioSource));
		mainCamera.zoomCard = zoom;
		// Set after parenting, so these are world positions: one ring over each side at z 3 and
		// -3.
		foreach (float z in new[] { 3f, -3f }) child<EnergyRing>("EnergyRing", camera.transform, typeof(Renderer)).transform.position = new Vector3(0, 0, z);
		Light light = make<Light>("Directional light");
		light.transform.rotation = Quaternion.Euler(61, 180, 0);
		// Highlight starts far from the table (y 100, z -100).
		make("Highlight", typeof(Renderer)).transform.position = new Vector3(0, 100, -100);
		GameObject tableModel = make("TableModel", typeof(Renderer));
		make<GUIManager>("GUIManager");

		// the match's objects, wired below; their Awake runs once the scene is built
		GameObject tableObject = make("Table");
		NetworkManagerGame network = (NetworkManagerGame)assets(tableObject.AddComponent<NetworkManagerGame>());
		Table table = (Table)assets(tableObject.AddComponent<Table>());
		FirstPlayerLogic first = make<FirstPlayerLogic>("FirstPlayer");
		SecondPlayerLogic second = make<SecondPlayerLogic>("SecondPlayer");
		TurnHelper turnHelper = make<TurnHelper>("TurnHelper");
		PlayerGUI playerGUI = make<PlayerGUI>("PlayerGUI");
		Stack stack = make<Stack>("Stack");
		Zone locations = make<Zone>("Locations");
		locations.type = Zone.Type.HORIZONTAL;
		locations.horizontalAlignment = Zone.HorizontalAlignment.Center;
		locations.cardsSeparation = 1.6f;
		locations.faceUp = true;
		locations.id = "Locations";
		locations.networkmanagergame = network;

		// player() reads table.opponent and table.activePlayer to set each player's opponent, so
		// these two must be set before it is called.
		table.activePlayer = first;
		table.opponent = second;
		table.locations = locations;
		table.directionalLight = light;
		table.cardPrefab = cardPrefab();
		table.tableModel = tableModel;
		// the game options window (Escape) holds the table's music
		LobbyMenu gameMenu = make<LobbyMenu>("GameMenu", typeof(AudioSource));
		table.gamemenu = gameMenu;

		turnHelper.pl1 = first;
		turnHelper.pl2 = second;
		// The first player gets side -1: its piles sit at z -3.5, its hand at -5.5. The second
		// player mirrors this with +3.5 and +5.5.
		player(first, true, network, stack, locations, turnHelper, playerGUI, table, -1);
		player(second, false, network, stack, locations, turnHelper, playerGUI, table, 1);
		// Set after player(), which does not set it.
		first.hand.relativeToCamera = true;

		// the avatars and the control buttons, shown once the match is loaded
		PlayersAvatar avatars = make<PlayersAvatar>("PlayersAvatar", typeof(AudioSource));
		avatars.networkmanagergame = network;
		avatars.firstPlayer = first;
		avatars.secondPlayer = second;
		GameObject playerAvatar = make("PlayerAvatar"), opponentAvatar = make("OpponentAvatar"), controls = make("ControlButtons");
		avatars.firstPlayerAvatarObject = playerAvatar;
		// Fills every public GUITexture, GUIText and GUIAnimatedTexture field of PlayersAvatar
		// with a child named after the field. Fields starting with "second" go under
		// OpponentAvatar; all others, turnTimeBar and discardTimeBar included, go under
		// PlayerAvatar. A new field of one of these types gets an object with no further setup.
		foreach (System.Reflection.FieldInfo f in typeof(PlayersAvatar).GetFields()) {
			Transform parent = f.Name.StartsWith("second") ? opponentAvatar.transform : playerAvatar.transform;
			if (f.FieldType == typeof(GUITexture)) f.SetValue(avatars, child<GUITexture>(f.Name, parent));
			else if (f.FieldType == typeof(GUIText)) f.SetValue(avatars, child<GUIText>(f.Name, parent));
			else if (f.FieldType == typeof(GUIAnimatedTexture)) f.SetValue(avatars, child<GUIAnimatedTexture>(f.Name, parent, typeof(GUITexture)));
		}
		// PlayersAvatar.Start takes these widths as the bars' rest widths. The second bar rests at
		// a negative width and runs up toward 0. The discard bar starts empty and is widened by
		// 200 when a discard begins.
		avatars.firstPlayerTimeBar.pixelInset = new Rect(-98.25f, 33.15f, 196.5f, 5);
		avatars.secondPlayerTimeBar.pixelInset = new Rect(199, -65.8f, -1.965f, 5);
		avatars.turnTimeBar.pixelInset = new Rect(-100, 0, 200, 5);
		avatars.discardTimeBar.pixelInset = new Rect(100, 0, 0, 5);
		// a stop timer lasts 10 seconds (the AI's, while it holds the initiative in your turn, a tenth), a discard 60;
		// the player's own clock holds 30 minutes of the match
		avatars.stopTimerVelocity = 196.5f / (10 / Time.deltaTime);
		// At 0.02: 3000 steps of about 0.067 px for the 200 px bar.
		avatars.discardVelocity = 200f / (60 / Time.deltaTime);
		// 1800 s is 30 minutes; at 0.02 that is 90000 steps of about 0.0022 px.
		avatars.yourTurnVelocity = avatars.opponentTurnVelocity = 200f / (1800 / Time.deltaTime);
		zoom.playersAvatar = avatars;
		PassButton pass = child<PassButton>("PassButton", controls.transform, typeof(Collider));
		pass.player = first;
		first.stopTimerButton = child<StopTimerButton>("StopTimerButton", controls.transform, typeof(Collider));
		first.stopTimerButton.player = first;
		// Unlike the first player's, made without a Collider and placed under the opponent's
		// avatar.
		second.stopTimerButton = child<StopTimerButton>("OpponentStopTimerButton", opponentAvatar.transform);
		second.stopTimerButton.player = second;

		playerGUI.networkmanagergame = network;
		playerGUI.player1 = first;
		playerGUI.player2 = second;
		playerGUI.avatarplayer = playerAvatar;
		playerGUI.avataropponent = opponentAvatar;
		playerGUI.controlbuttons = controls;
		playerGUI.directionalLight = light;

		// kept from the menu that loaded the match; made here when the match is the first scene
		if (GameObject.Find("/loadingscreen") == null) make<LoadingScreen>("loadingscreen");

		// the tutorials, the Language and the end-of-match window "EndGameScript"
		tutorials(table, playerGUI, mainCamera, pass);

		Engine.describe = place;
		endOfMatch(network, zoom);   // EndOfMatch.cs (after `place`, which it extends to the reward cards)
		cardTexts();   // Cards.cs: the zoomed card's printed texts in `look`
	}

	// A player's piles, hand, rows and spaces, laid on its side of the table (side -1: near the camera)
	static void player(SmartPlayer p, bool firstPlayer, NetworkManagerGame network, Stack stack, Zone locations,
		TurnHelper turnHelper, PlayerGUI gui, Table table, int side)
	{
		string who = firstPlayer ? "Player1" : "Player2";
		p.firstPlayer = firstPlayer;
		p.networkmanagergame = network;
		p.stack = stack;
		p.tableLocations = locations;
		p.turnHelper = turnHelper;
		p.gui = gui;
		p.table = table;
		p.cardPrefab = cardPrefab();
		// Needs table.activePlayer and table.opponent to be set already.
		p.opponent = firstPlayer ? (SmartPlayer)table.opponent : table.activePlayer;
		p.cardsInPlay = new List<Card>();
		// Reserve, active and used piles are face down at x 5.5, 6.5 and 7.5. The lost pile alone
		// is face up, on the other end at x -5.5.
		p.mainDeck = pile("Reserve" + who, new Vector3(5.5f, 0, 3.5f * side), false);
		p.resourcePile = pile("Active" + who, new Vector3(6.5f, 0, 3.5f * side), false);
		p.consumedPile = pile("Used" + who, new Vector3(7.5f, 0, 3.5f * side), false);
		p.discardPile = pile("Lost" + who, new Vector3(-5.5f, 0, 3.5f * side), true);
		p.assets = make<Zone>("Assets" + who);
		p.assets.transform.position = new Vector3(-5.5f, 0, 2f * side);
		p.assets.faceUp = true;
		p.assets.id = "Assets" + who;
		p.assets.networkmanagergame = network;
		p.hand = make<Hand>("Hand" + who);
		p.hand.transform.position = new Vector3(0, 0.5f, 5.5f * side);
		p.showCards = make<Hand>("ShowCards" + who);
		p.showCards.transform.position = new Vector3(0, 1, 1.5f * side);
		p.showCards.faceUp = true;
		p.destinySpace = make<CardSpace>("DestinySpace" + who);
		p.destinySpace.transform.position = new Vector3(-4, 0.2f, 1.5f * side);
		p.temporalShowCard = make<CardSpace>("TemporalShowCard" + who);
		p.temporalShowCard.transform.position = new Vector3(4, 0.2f, 1.5f * side);
		p.chat = make<Chat>("Chat" + who);
	}

	static Pile pile(string name, Vector3 at, bool faceUp)
	{
		Pile p = make<Pile>(name);
		p.transform.position = at;
		p.faceUp = faceUp;
		return p;
	}

	static T child<T>(string name, Transform parent, params System.Type[] more) where T : Component
	{
		T c = make<T>(name, more);
		c.transform.parent = parent;
		return c;
	}

	// `look`: where a card is (the player it belongs to, and its hand, pile, row, location or the stack) and what
	// the player at this screen may do with it now
	static string place(GameObject go)
	{
		Card card = go.GetComponent<Card>();
		// Returns null for anything that is not a card, or when there is no Table in the scene.
		Table table = card == null ? null : (Table)Object.FindObjectOfType(typeof(Table));
		if (table == null) return null;
		SmartPlayer p = card.player;
		string where = null;
		// Checks run in this order and the first match wins, so a card found in the hand is never
		// reported on the stack or at a location.
		if (p.hand.Contains(card)) where = "hand";
		else if (p.showCards.Contains(card)) where = "shown";
		else if (p.mainDeck.Contains(card)) where = "reserve " + (p.mainDeck.cards.IndexOf(card) + 1) + "/" + p.mainDeck.Count;
		else if (p.resourcePile.Contains(card)) where = "active";
		else if (p.consumedPile.Contains(card)) where = "used";
		else if (p.discardPile.Contains(card)) where = "lost";
		else if (card.pendingAction != null && p.stack.actions.Contains(card.pendingAction)) where = "stack";
		else if (card.type == Card.Type.LOCATION) where = "location";
		else if (p.assets.Contains(card)) where = "assets";
		else foreach (Card l in table.locations) {
			Location location = (Location)l;
			if (location.unitsHerePlayer1.Contains(card) || location.unitsHerePlayer2.Contains(card)) where = "at " + location.name;
			else foreach (Card u in location.getUnitsPlayer(p.firstPlayer))
				if (u.attachments != null && u.attachments.Contains(card)) where = "on " + u.name + " at " + location.name;
		}
		string state = "";
		if (card.canBeSelected) state += " selectable";
		if (card.canBeTargeted) state += " targetable";
		if (card.canBeChoosen) state += " choosable";
		if (card.canBeTriggered) state += " triggerable";
		// Locations get no owner prefix. A card found nowhere is shown as "table", e.g. "[opponent
		// table, id 7 targetable]".
		string whose = card.type == Card.Type.LOCATION ? "" : p.firstPlayer ? "you " : "opponent ";
		return "[" + whose + (where ?? "table") + ", id " + card.cardID + state + "]";
	}
}
