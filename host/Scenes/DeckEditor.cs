// The "DeckEditor" scene: the collection's row of cards above and the deck's row below, each with its filter bar
// (CardListGUI: faction icons, card types, search in title or text, sort order, counts), the deck's name field,
// the floppy (save), load and new icons, the zoom and the GUI manager. A player clicks objects with `mouse`:
// `mouse Collection/Technocrat`, `mouse Deck/Show repeated`, `mouse SaveDeck`, or a card, `mouse KuotheGuard#2`
// (`look` tells each card's title, cost, fate and row).
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class Scenes
{
	static readonly bool deckEditor = add("DeckEditor", buildDeckEditor);

	static void buildDeckEditor()
	{
		if (GameObject.Find("/RotatingWheel") == null)   // kept from the menu; made here when the editor is the first scene
			Object.DontDestroyOnLoad(make<RotatingWheel>("RotatingWheel"));
		GameObject camera = make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(MainCamera));
		camera.transform.position = new Vector3(0, 5, 0);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);   // looking down on the rows, screen up is +z
		ZoomCard zoom = make<ZoomCard>("ZoomCard", typeof(Collider), typeof(AudioSource));
		zoom.transform.parent = camera.transform;
		camera.GetComponent<MainCamera>().zoomCard = zoom;
		make("Highlight").transform.position = new Vector3(0, 100, -100);
		make<GUIManager>("GUIManager");
		make<AchievementsDisplay>("AchievementsDisplay");
		GameObject background = make("Background", typeof(Renderer));
		background.transform.position = new Vector3(0, -1, 0);

		DeckEditorScript editor = make<DeckEditorScript>("DeckEditor", typeof(AudioSource));
		editor.networkmanagergame = make<NetworkManagerGame>("Networking");
		editor.cardPrefab = cardPrefab();
		editor.background = background;
		editor.backgroundPlane = background.transform;
		editor.zoomCard = zoom;
		editor.deckImage = editor.defaultNeutralDeckImage;
		editor.draconianDeckImages = deckImages("draconian");
		editor.technocratDeckImages = deckImages("technocrat");
		editor.neutralDeckImages = deckImages("neutral");
		editor.showCards = hand<EditorHand>("ShowCards", new Vector3(0, 0, 1.2f));
		editor.deckCards = hand<Hand>("DeckCards", new Vector3(0, 0, -1.2f));
		editor.deckCards.maxSpace = 8;   // the deck row's width (the editor sets the collection row's)
		// the cards filtered out wait beyond the screen's edges, face up: a card's CardBehaviour is found on its face
		editor.allCardsListHand = hand<EditorHand>("AllCardsListHand", new Vector3(0, 0, 8));
		editor.deckCardsListHand = hand<Hand>("DeckCardsListHand", new Vector3(0, 0, -8));
		editor.showCardsGUI = cardList("Collection", editor, true);
		editor.deckCardsGUI = cardList("Deck", editor, false);

		GameObject counter = part("EditorCardCounter", null, typeof(EditorCardCounter));
		editor.editorCardCounterPrefab = counter.GetComponent<EditorCardCounter>();
		editor.editorCardCounterPrefab.number = part("Number", counter.transform, typeof(TextMesh)).GetComponent<TextMesh>();

		editor.saveIcon = make<SaveScript>("SaveDeck", typeof(GUITexture), typeof(AudioSource));
		editor.saveIcon.deckEditorScript = editor;
		editor.saveIcon.deckCards = editor.deckCards;
		editor.loadIcon = make<LoadScript>("LoadDeck", typeof(GUITexture), typeof(AudioSource));
		editor.loadIcon.deckEditorScript = editor;
		editor.newIcon = make<NewScript>("NewDeck", typeof(GUITexture), typeof(AudioSource));
		editor.newIcon.deckEditor = editor;
		zoom.deckEditor = editor;
		zoom.networkmanagergame = editor.networkmanagergame;

		shownEditor = editor;
		Engine.describe = describeEditorCard;
	}

	static List<Texture> deckImages(string faction)
	{
		List<Texture> images = new List<Texture>();
		for (int i = 1; i <= 6; i++) images.Add(new Texture2D { name = faction + "deck" + i });
		return images;
	}

	static T hand<T>(string name, Vector3 position) where T : Hand
	{
		T hand = make<T>(name);
		hand.transform.position = position;
		hand.faceUp = true;
		return hand;
	}

	// A filter bar: its ToggleButtons are children of the editor, where their messages (updateLists) go up to.
	static CardListGUI cardList(string name, DeckEditorScript editor, bool top)
	{
		CardListGUI list = make<CardListGUI>(name);
		list.transform.parent = editor.transform;
		list.deckEditor = editor;
		list.searchFieldPositionOnTop = top;
		float y = top ? 0.95f : 0.12f;
		list.DraconianIcon = toggle(list, "Draconian", null, 0.02f, y, true);
		list.TechnocratIcon = toggle(list, "Technocrat", null, 0.06f, y, false);
		list.NeutralIcon = toggle(list, "Neutral", null, 0.1f, y, true);
		linked(list.DraconianIcon, list.TechnocratIcon);   // the two factions are never shown together
		list.AssetsText = toggle(list, "Assets", "Assets", 0.16f, y, true);
		list.InterruptsText = toggle(list, "Disrupts", "Disrupts", 0.23f, y, true);
		list.ShipsText = toggle(list, "Ships", "Ships", 0.3f, y, true);
		list.UnitsText = toggle(list, "Units", "Units", 0.36f, y, true);
		list.WeaponsText = toggle(list, "Weapons", "Weapons", 0.42f, y, true);
		list.TitleText = toggle(list, "Title", "Title", 0.58f, y, true);
		list.BodyText = toggle(list, "Text", "Text", 0.63f, y, false);
		list.orderBy = item(list, "OrderBy", "Sort by:", 0.7f, y).guiText;
		list.orderByName = toggle(list, "Name", "Name", 0.77f, y, true);
		list.orderByCost = toggle(list, "Cost", "Cost", 0.82f, y, false);
		list.orderByDestiny = toggle(list, "Fate", "Fate", 0.87f, y, false);
		linked(list.orderByName, list.orderByCost, list.orderByDestiny);
		if (!top) list.showRepeated = toggle(list, "Show repeated", "Show repeated", 0.02f, y - 0.05f, false);
		list.count = item(list, "Count", "", 0.93f, y).guiText;
		list.totalCount = item(list, "Total", "", 0.97f, y).guiText;
		return list;
	}

	// A word (GUIText) or, without a text, an icon (GUITexture) of a filter bar, at a place of the screen (0..1).
	static GameObject item(CardListGUI list, string name, string text, float x, float y)
	{
		GameObject go = make(name, text == null ? typeof(GUITexture) : typeof(GUIText));
		if (text != null) go.guiText.text = text;
		go.transform.parent = list.transform;
		go.transform.position = new Vector3(x, y, 0);
		return go;
	}

	static ToggleButton toggle(CardListGUI list, string name, string text, float x, float y, bool on)
	{
		ToggleButton button = (ToggleButton)assets(item(list, name, text, x, y).AddComponent<ToggleButton>());
		button.ActiveOnStart = button.on = on;   // the editor's Awake reads them before the buttons' Start
		return button;
	}

	static void linked(params ToggleButton[] buttons)
	{
		foreach (ToggleButton b in buttons) b.linkedTo = new List<ToggleButton>(Array.FindAll(buttons, o => o != b));
	}

	// `look` in the editor: a card tells its title, cost, fate and row.
	static DeckEditorScript shownEditor;
	static string describeEditorCard(GameObject go)
	{
		Card card = go.GetComponent<Card>();
		if (card == null || shownEditor == null) return null;
		string row = shownEditor.showCards.Contains(card) ? "in the collection" : shownEditor.deckCards.Contains(card) ? "in the deck" : "out of sight";
		return "\"" + card.cardName + "\" cost " + card.printedCost + " fate " + card.fateNumber + " " + row;
	}
}
