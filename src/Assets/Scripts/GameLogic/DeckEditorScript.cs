/*
 * Builds the deck-building screen. It decrypts the player's collection file and turns it into card
 * objects. The player can then move cards between the collection and a deck, within size, copy and
 * faction limits. updateLists is the hub: each call first moves cards whose CardBehaviour is
 * marked selected between allCardsList and deckCardsList. It then rebuilds the four hands from
 * scratch, using the faction, type, search and sort settings of the two CardListGUI panels. Update
 * rescales the background and dims the scene while zoomCard holds a card, and OnGUI draws the
 * loading, help, deck-image and cheat windows.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class DeckEditorScript : MonoBehaviour {
	
	/// <summary>
	/// Set true in Awake and false when the Back button leaves for the menu; being static, it keeps
	/// its value across scene loads.
	/// </summary>
	public static bool deckEditing = false;
	
	public NetworkManagerGame networkmanagergame;
	
	private TextAsset deck;
	
	public Texture defaultNeutralDeckImage;
	public Texture defaultTechnocratDeckImage;	
	public Texture defaultDraconianDeckImage;

	public GameObject cardPrefab;
	
	/// <summary>
	/// Each faction list is read at indices 0 to 5 by selectDeckImage, so each needs at least six
	/// textures.
	/// </summary>
	public List<Texture> draconianDeckImages = new List<Texture>();
	public List<Texture> technocratDeckImages = new List<Texture>();
	public List<Texture> neutralDeckImages = new List<Texture> ();
	
	/// <summary>
	/// After each updateLists, every collection card is in exactly one of showCards (visible) or
	/// allCardsListHand (filtered out). Every deck card is likewise in deckCards (visible) or
	/// deckCardsListHand.
	/// </summary>
	public EditorHand allCardsListHand;
	public Hand deckCardsListHand;
	public EditorHand showCards;
	public Hand deckCards;
	/// <summary>
	/// These two lists are the real contents; the hands are only views rebuilt from them on every
	/// updateLists.
	/// </summary>
	public List<Card> allCardsList;
	public List<Card> deckCardsList;
	public CardListGUI showCardsGUI;
	public CardListGUI deckCardsGUI;
	
	public int showCardsPaginationSize = 10;
	public int paginationCount;
	
	public string deckName = "New deck";
	public string deckFaction = "neutral";
	/// <summary>
	/// 1-based position in the current faction's image list, set by selectDeckImage as i+1, so it
	/// ranges from 1 to 6.
	/// </summary>
	public int deckImageID = 1;
	/// <summary>
	/// Checked only when a card is added in updateLists; the deck never grows past these limits
	/// through that path.
	/// </summary>
	public int deckSizeLimit = 50;
	public int deckCardCopiesLimit = 4;
	public Texture deckImage;
	public int deckMatches;
	public int deckVictories;
	public EditorCardCounter editorCardCounterPrefab;
	
	NecromancerGui gui = new NecromancerGui ();
	
	bool addCard = true;
	/// <summary>
	/// Tracks whether the editor GUI is on; Update flips it only when zoomCard changes between
	/// empty and not empty.
	/// </summary>
	bool activated = true;
	
	/// <summary>
	/// Both tables map a card name to an int count. showCardsCopies is cleared and recounted on
	/// every updateLists. deckCardsCopies persists: it goes up when a card enters the deck and down
	/// when one leaves, and its keys stay at zero rather than being removed.
	/// </summary>
	Hashtable showCardsCopies;
	Hashtable deckCardsCopies;

	/// <summary>
	/// Faction lock: at most one of these is set while the deck holds cards of that faction. The
	/// Aux pair is recomputed from the remaining deck cards during the second loop of updateLists.
	/// </summary>
	bool draconianDeck;
	bool technocratDeck;
	bool draconianDeckAux;
	bool technocratDeckAux;
		
	public ZoomCard zoomCard;
	public GameObject background;

	public LoadScript loadIcon;
	public SaveScript saveIcon;
	public NewScript newIcon;
	
	/// <summary>
	/// Shows the "Retrieving collection" window until createCollection has built every card.
	/// </summary>
	bool showLoadingWindow = true;
	bool showSelectDeckImageWindow;
	
	/// <summary>
	/// Help page shown, from 1 to 3; reset to 1 when the help window is closed.
	/// </summary>
	int helpPage = 1;
	
	public GUISkin GUISkin;
	Rect loadingWindow;
	Rect helpWindow;
	Rect selectDeckImageWindow;
	
	/// <summary>
	/// Counts collection cards that pass every filter, duplicates included, for the visible-count
	/// label.
	/// </summary>
	int showCardsAuxCounter;
	public static bool helpActivated;

	public Transform backgroundPlane;
	
	/// <summary>
	/// Toggled by Ctrl+W in the Unity editor only; see OnGUI.
	/// </summary>
	bool showCheatWindow;
	Rect cheatWindow;
	
	/// <summary>
	/// The lists and tables must exist before loadPlayerCards, because createCollection appends to
	/// allCardsList and calls updateLists.
	/// </summary>
	void Awake(){
		GameObject.Find("/RotatingWheel").SetActiveRecursively(false);
		allCardsList = new List<Card>(); /* All cards you can add to your deck */
		deckCardsList = new List<Card>(); /* All cards currently in your deck */
		showCardsCopies = new Hashtable();
		deckCardsCopies = new Hashtable();
		loadPlayerCards();
		deckEditing = true;

		// Measures the world-space width and height of the screen at one tenth of the plane's
		// distance from the camera. The plane is scaled 1% larger so its edges stay past the
		// screen borders.
		float distance = (Vector3.Distance(backgroundPlane.transform.position, Camera.main.transform.position))/10;
		float width = Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0 ,distance)),	Camera.main.ScreenToWorldPoint(new Vector3(0 ,0 , distance)));
		float height = Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height,distance)),	Camera.main.ScreenToWorldPoint(new Vector3(0 ,0 , distance)));
		backgroundPlane.localScale = new Vector3(width*1.01f, 1, height*1.01f);
		showCards.maxSpace = showCards.Count();
	}

	void reorganizeHand(){
		showCards.enforceOrganize();
	}

	void loadPlayerCards(){
		// The collection is read from persistentDataPath/data/collection.cll, the same file
		// cheat_addFourCopiesOfEchCard writes.
		string cards = UserData.decryptBinaryFile(Application.persistentDataPath + "/data/collection.cll");
		Debug.Log("Collection content: "+cards);
		createCollection(cards);
	}

	/// <summary>
	/// Walks the XML and, for each card element, reads its copies count and script name, then
	/// instantiates that many cards, capped at five. For example, copies 7 creates 5 objects and
	/// copies 0 creates none. card and copies are not reset between elements, so an element missing
	/// a tag reuses the previous element's value. int.Parse throws on a non-numeric copies value.
	/// </summary>
	void createCollection(string cards){
		string card = string.Empty;
		int copies = 0;
		XmlReader r = new XmlReader(cards);
		while(r.Read()){
			if(r.tagName == "card" && r.isOpeningTag){
				while(r.Read("card")){
					if(r.tagName == "copies" && r.isOpeningTag){
						copies = int.Parse(r.content);
					}
					if(r.tagName == "script" && r.isOpeningTag){
						card = r.content;
					}
				}
				if(copies > 5){
					for(int i = 0; i < 5; ++i){
						allCardsList.Add (createCard (card));
					}
				}
				else{
					for(int i = 0; i < copies; ++i){
						allCardsList.Add (createCard (card));
					}
				}
			}
		}
		// Lays the hands out immediately and again 0.3 seconds later through Invoke; the loading
		// window closes at once.
		updateLists ();
		Invoke("updateLists",0.3f);
		showLoadingWindow = false;
	}
	
	/// <summary>
	/// Every card starts at the origin, rotated 180 degrees on Z. No owner is set, as the Spanish
	/// comment notes, because the editor never removes components.
	/// </summary>
	public Card createCard (string script){		
		Vector3 pos = new Vector3(0,0,0);
		// En el caso de crear una carta con el editor de decks no es necesaria la propiedad owner ya que no se elimina nunca ningun componente
		GameObject cardObject = (GameObject) Instantiate (cardPrefab, pos, Quaternion.Euler(0,0,180));
		// Adds the component whose class name is the script string. addScript then reads
		// TypeAuxCard's type and subtype from the same object to pick the Card subclass.
		cardObject.gameObject.AddComponent(script);
		Card card = addScript(cardObject,script);
		card.GetComponent<Card>().networkmanagergame = this.networkmanagergame;
		TypeAuxCard tac = cardObject.GetComponent<TypeAuxCard>();
		tac.networkmanagergame = this.networkmanagergame;
		tac.setTexture (script);
		CardBehaviour cb = card.front.gameObject.AddComponent<CardBehaviour>();
		cb.typeAuxCard = tac;
		// Every card gets its own copy counter, created disabled and parented to the card.
		// UpdateCardCopiesNumber enables it when more than one copy is shown.
		EditorCardCounter cc = (EditorCardCounter)Instantiate(editorCardCounterPrefab);
		cc.enabled = false;
		cc.card = card;
		cc.transform.parent = card.transform;
		card.editorCardCounter = cc;
		return card;
	}
	
	/// <summary>
	/// Maps TypeAuxCard's type and subtype to a Card subclass: GEAR to Gear, LOCATION to Ground or
	/// Air, UNIT to GroundUnit or AirUnit, DISRUPT to Interrupt, WEAPON to Weapon. Any other
	/// combination leaves scriptCard null, and the dereference after the chain throws
	/// NullReferenceException.
	/// </summary>
	public Card addScript (GameObject cardObject, string script){
		Card scriptCard = null;
		TypeAuxCard typeAuxCard = cardObject.GetComponent<TypeAuxCard>();
		if(typeAuxCard.type == Card.Type.GEAR){
			scriptCard = cardObject.gameObject.AddComponent<Gear>();
		}
		else if(typeAuxCard.type == Card.Type.LOCATION){
			if(typeAuxCard.subType == Card.SubType.GROUND){
				scriptCard = cardObject.gameObject.AddComponent<Ground>();
			}
			if(typeAuxCard.subType == Card.SubType.AIR){
				scriptCard = cardObject.gameObject.AddComponent<Air>();
			}
		}
		else if(typeAuxCard.type == Card.Type.UNIT && typeAuxCard.subType == Card.SubType.GROUND){
			scriptCard = cardObject.gameObject.AddComponent<GroundUnit>();
		}
		else if(typeAuxCard.type == Card.Type.DISRUPT){
			scriptCard = cardObject.gameObject.AddComponent<Interrupt>();
		}
		else if(typeAuxCard.type == Card.Type.UNIT && typeAuxCard.subType == Card.SubType.AIR){
			scriptCard = cardObject.gameObject.AddComponent<AirUnit>();
		}
		else if(typeAuxCard.type == Card.Type.WEAPON){
			scriptCard = cardObject.gameObject.AddComponent<Weapon>();
		}
		scriptCard.front = cardObject.gameObject.GetComponentInChildren<Front>();
		scriptCard.back = gameObject.GetComponentInChildren<Back>();
		scriptCard.cardMark = cardObject.gameObject.GetComponentInChildren<CardMark>();
		// The card's object name becomes its script name. updateLists uses it as the key for copy
		// counts, search, duplicate hiding and name sorting.
		scriptCard.name = script;
		
		// Requires a GameObject named "GUIManager" in the scene; every created front is added to
		// its cardFronts list.
		GUIManager guiManager = GameObject.Find ("GUIManager").GetComponent<GUIManager>();
		guiManager.cardFronts.Add (scriptCard.front);
		return scriptCard;
	}
	
	/// <summary>
	/// Loads the texture from Resources under CardImages/Illustration and puts it on the child
	/// named "Front"; the cast yields null if no such asset exists.
	/// </summary>
	public void setTexture (GameObject cardObject, string texture){
		Transform front = cardObject.transform.FindChild("Front");
		front.gameObject.renderer.material.mainTexture = (Texture) Resources.Load ("CardImages/Illustration/"+texture);
	}

	public void updateLists(){
		// These flags and the counter describe only the current pass, so they start clean on every
		// call.
		draconianDeckAux = false;
		technocratDeckAux = false;
		showCardsAuxCounter = 0;
		// A selected collection card moves to the deck only if the deck has fewer than
		// deckSizeLimit cards, it has fewer than deckCardCopiesLimit copies there, and its faction
		// fits the lock. Otherwise it is only deselected. With 50 cards and the default limit of
		// 50, every selection is refused.
		for(int i = 0; i < allCardsList.Count; ++i){ // First loop of selection, get the new cards from showCards
			addCard = true;
			if(allCardsList[i].cardBehaviour != null && allCardsList[i].cardBehaviour.selected){				
				if(deckCardsList.Count < deckSizeLimit){
					// A null entry means no copy of this name is in the deck yet, which passes the
					// copy check.
					if(deckCardsCopies[allCardsList[i].name] == null || (int)deckCardsCopies[allCardsList[i].name] < deckCardCopiesLimit){
						// With no lock held, the first Draconian or Technocrat card added sets the
						// lock, the faction string, the default deck image and the deck panel's
						// faction icons. Neutral cards leave the lock unset.
						if(draconianDeck == false && technocratDeck == false){
							if(allCardsList[i].faction == Card.Faction.DRACONIAN){
								draconianDeck = true;
								deckFaction = "draconian";
								deckImage = defaultDraconianDeckImage;
								deckCardsGUI.DraconianIcon.on = true;
								deckCardsGUI.TechnocratIcon.on = false;
							}
							else if (allCardsList[i].faction == Card.Faction.TECHNOCRAT){
								technocratDeck = true;
								deckFaction = "technocrat";
								deckImage = defaultTechnocratDeckImage;
								deckCardsGUI.DraconianIcon.on = false;
								deckCardsGUI.TechnocratIcon.on = true;
							}
						}
						// Cards of the opposing faction are refused; neutral cards are accepted
						// under either lock.
						if(draconianDeck){
							if(allCardsList[i].faction == Card.Faction.TECHNOCRAT){
								addCard = false;
							}
						}
						else if(technocratDeck){
							if(allCardsList[i].faction == Card.Faction.DRACONIAN){
								addCard = false;
							}
						}
						if(addCard){
							if(deckCardsCopies[allCardsList[i].name] == null){
								deckCardsCopies.Add (allCardsList[i].name, 1);
							}
							else deckCardsCopies[allCardsList[i].name] = (int)deckCardsCopies[allCardsList[i].name]+1;
							allCardsList[i].cardBehaviour.selected = false;
							deckCardsList.Add (allCardsList[i]);
							allCardsList.Remove(allCardsList[i]);
						}
						else{
							allCardsList[i].cardBehaviour.selected = false;
						}
					}
					else{
						allCardsList[i].cardBehaviour.selected = false;
					}
				}
				else{
					allCardsList[i].cardBehaviour.selected = false;
				}
			}
		}		
		// Runs backwards so that removing an element does not shift indices still to be visited.
		// Each deck card's counter is turned off, selected cards return to the collection and
		// their copy count drops by one. Unselected cards record which factions remain.
		for(int i = deckCardsList.Count -1; i >= 0; --i){ // Second loop of selection, get the now cards from the deck
			deckCardsList[i].editorCardCounter.enabled = false;
			if(deckCardsList[i].cardBehaviour.selected){
				deckCardsCopies[deckCardsList[i].name] = (int)deckCardsCopies[deckCardsList[i].name]-1;
				deckCardsList[i].cardBehaviour.selected = false;
				allCardsList.Add (deckCardsList[i]);
				deckCardsList.Remove(deckCardsList[i]);
			}
			else if(deckCardsList[i].faction == Card.Faction.DRACONIAN){
					draconianDeckAux = true;
			}
			else if(deckCardsList[i].faction == Card.Faction.TECHNOCRAT){
					technocratDeckAux = true;
			}
		}
		// A lock is released once no Draconian or Technocrat card, respectively, is left in the
		// deck. For example, removing the last Draconian card clears draconianDeck on this pass.
		if(!draconianDeckAux){
			draconianDeck = false;
		}
		if(!technocratDeckAux){
			technocratDeck = false;
		}
		// With no lock, the faction reverts to neutral and the image to the neutral default,
		// replacing any image the player had picked.
		if(!draconianDeck && !technocratDeck && deckFaction != "neutral"){
			deckFaction = "neutral";
			deckImage = defaultNeutralDeckImage;
		}
		// The hands and the visible-copy table are rebuilt from the lists below, so clearing them
		// first keeps cards from appearing twice.
		showCards.Clear ();
		deckCards.Clear();
		allCardsListHand.Clear();
		deckCardsListHand.Clear();
		showCardsCopies.Clear();
		// The collection list itself is sorted in place before distribution, so showCards follows
		// that order. The deck is sorted after its hand is filled.
		if(showCardsGUI.orderByName.on){
			sortArrayByName(allCardsList);
		}
		else if(showCardsGUI.orderByCost.on){
			sortArrayByCost(allCardsList);
		}
		else if(showCardsGUI.orderByDestiny.on){
			sortArrayByDestiny(allCardsList);
		}
		// Third loop: it sorts each collection card into showCards or allCardsListHand, using the
		// collection panel's faction, type and search filters.
		for(int i = 0; i < allCardsList.Count; ++i){
			bool addToShowCards = false;
			bool addToAllCardsList = false;
			bool showCardFilter = false;
			bool fullCopies = true;
			
			// Only the first copy of a name can be shown; later copies go to the hidden hand but
			// still raise the count. For example, three copies of one card give one visible card
			// and a count of 3.
			if(showCardsCopies.ContainsKey (allCardsList[i].name)){
				showCardsCopies[allCardsList[i].name] = (int)showCardsCopies[allCardsList[i].name]+1;
				fullCopies = false;
			}
			else{
				showCardsCopies.Add (allCardsList[i].name,1);
				fullCopies = true;
			}
			
			// A card passes the faction filter if the collection panel's icon for its faction is
			// on.
			if(allCardsList[i].faction == Card.Faction.DRACONIAN && showCardsGUI.DraconianIcon.on){
				addToShowCards = true;
			}
			if(allCardsList[i].faction == Card.Faction.TECHNOCRAT && showCardsGUI.TechnocratIcon.on){
				addToShowCards = true;
			}
			if(allCardsList[i].faction == Card.Faction.NEUTRAL && showCardsGUI.NeutralIcon.on){
				addToShowCards = true;
			}
			// Type filter: a card of a type not listed here, such as LOCATION, never passes and
			// stays hidden.
			if(allCardsList[i].type == Card.Type.GEAR){
				if(showCardsGUI.AssetsText.on){
					addToAllCardsList = true;
				}
			}
			else if(allCardsList[i].type == Card.Type.DISRUPT){
				if(showCardsGUI.InterruptsText.on){
					addToAllCardsList = true;
				}
			}
			else if(allCardsList[i].type == Card.Type.UNIT && allCardsList[i].subType == Card.SubType.AIR){
				if(showCardsGUI.ShipsText.on){
					addToAllCardsList = true;
				}
			}
			else if(allCardsList[i].type == Card.Type.UNIT && allCardsList[i].subType == Card.SubType.GROUND){
				if(showCardsGUI.UnitsText.on){
					addToAllCardsList = true;
				}
			}
			else if(allCardsList[i].type == Card.Type.WEAPON){
				if(showCardsGUI.WeaponsText.on){
					addToAllCardsList = true;
				}
			}
			// An empty search passes everything. Otherwise the match is a case-insensitive
			// substring test on the name when TitleText is on, and on the text when BodyText is
			// on. With both off, no card passes.
			if(showCardsGUI.searchText != string.Empty){
				if(showCardsGUI.TitleText.on && allCardsList[i].name.ToLower().Contains(showCardsGUI.searchText.ToLower())){
					showCardFilter = true;
				}
				if(showCardsGUI.BodyText.on && allCardsList[i].text.ToLower().Contains(showCardsGUI.searchText.ToLower())){
					showCardFilter = true;
				}	
			}
			else{
				showCardFilter = true;
			}
			// Counts every passing copy, so the label can exceed the number of cards in showCards
			// when duplicates are collapsed.
			if(addToShowCards && addToAllCardsList && showCardFilter){
				showCardsAuxCounter++;
			}
			if(addToShowCards && addToAllCardsList && showCardFilter && fullCopies){
				showCards.Add(allCardsList[i]);
			}
			else{
				allCardsListHand.Add (allCardsList[i]);
			}
		}
		// Keeps the scroll offset within plus or minus count/2.6, the same bound moveShowLeft and
		// moveShowRight use. For example, 13 visible cards allow an offset from -5 to 5.
		showCards.maxSpace = showCards.Count()*0.8f;
		if(showCards.horizontalAdjust > showCards.Count()/2.6f){
			showCards.horizontalAdjust = showCards.Count()/2.6f;
		}
		else if(showCards.horizontalAdjust < -showCards.Count()/2.6f){
			showCards.horizontalAdjust = -showCards.Count()/2.6f;
		}
		// totalCount shows every collection card; count shows those that passed the filters.
		showCardsGUI.totalCount.text = allCardsList.Count.ToString();
		showCardsGUI.count.text = showCardsAuxCounter.ToString();

		// DECK DECK DECK DECK DECK DECK DECK DECK DECK DECK
		// DECK DECK DECK DECK DECK DECK DECK DECK DECK DECK
		// DECK DECK DECK DECK DECK DECK DECK DECK DECK DECK
		for(int i = 0; i < deckCardsList.Count; ++i){
			bool addToDeck = false;
			bool addToDeckCardsList = false;
			bool deckCardFilter = false;
			bool unrepeatedCard = true;
			// With showRepeated off, a card is hidden when deckCards already holds one with the
			// same name, leaving one card per name visible.
			if(!deckCardsGUI.showRepeated.on){
				foreach(Card card in deckCards){
					if(card.name == deckCardsList[i].name){
						unrepeatedCard = false;
					}
				}
			}
			if(deckCardsList[i].faction == Card.Faction.DRACONIAN && deckCardsGUI.DraconianIcon.on){
				addToDeck = true;
			}
			if(deckCardsList[i].faction == Card.Faction.TECHNOCRAT && deckCardsGUI.TechnocratIcon.on){
				addToDeck = true;
			}
			if(deckCardsList[i].faction == Card.Faction.NEUTRAL && deckCardsGUI.NeutralIcon.on){
				addToDeck = true;
			}
			if(deckCardsList[i].type == Card.Type.GEAR){
				if(deckCardsGUI.AssetsText.on){
					addToDeckCardsList = true;
				}
			}
			else if(deckCardsList[i].type == Card.Type.DISRUPT){
				if(deckCardsGUI.InterruptsText.on){
					addToDeckCardsList = true;
				}
			}
			else if(deckCardsList[i].type == Card.Type.UNIT && deckCardsList[i].subType == Card.SubType.AIR){
				if(deckCardsGUI.ShipsText.on){
					addToDeckCardsList = true;
				}
			}
			else if(deckCardsList[i].type == Card.Type.UNIT && deckCardsList[i].subType == Card.SubType.GROUND){
				if(deckCardsGUI.UnitsText.on){
					addToDeckCardsList = true;
				}
			}
			else if(deckCardsList[i].type == Card.Type.WEAPON){
				if(deckCardsGUI.WeaponsText.on){
					addToDeckCardsList = true;
				}
			}
			if(deckCardsGUI.searchText != string.Empty){
				if(deckCardsGUI.TitleText.on && deckCardsList[i].name.ToLower().Contains(deckCardsGUI.searchText.ToLower())){
					deckCardFilter = true;
				}
				if(deckCardsGUI.BodyText.on && deckCardsList[i].text.ToLower().Contains(deckCardsGUI.searchText.ToLower())){
					deckCardFilter = true;
				}					
			}
			else{
				deckCardFilter = true;
			}
			// Each of faction, type, search and the duplicate rule must pass for the card to be
			// visible.
			if(addToDeck && addToDeckCardsList && deckCardFilter && unrepeatedCard){
				deckCards.Add(deckCardsList[i]);
			}
			else{
				deckCardsListHand.Add(deckCardsList[i]);
			}
		}
		if(deckCardsGUI.orderByName.on){
			sortArrayByName(deckCards.cards);
		}
		else if(deckCardsGUI.orderByCost.on){
			sortArrayByCost(deckCards.cards);
		}
		else if(deckCardsGUI.orderByDestiny.on){
			sortArrayByDestiny(deckCards.cards);
		}
		// totalCount is the whole deck size; count is only the cards visible in deckCards.
		deckCardsGUI.totalCount.text = deckCardsList.Count.ToString();
		deckCardsGUI.count.text = deckCards.Count().ToString();
		showCards.enforceOrganize();
		deckCards.enforceOrganize();
		allCardsListHand.enforceOrganize();
		deckCardsListHand.enforceOrganize();	
		// Must run after the third loop, because it reads the counts that loop put in
		// showCardsCopies.
		UpdateCardCopiesNumber();
	}
	
	/// <summary>
	/// The offset moves by 10 units per second through Time.deltaTime, so scrolling speed does not
	/// depend on frame rate. It stops at count/2.6, the same bound updateLists clamps to.
	/// </summary>
	public void moveShowLeft(){
		if(showCards.horizontalAdjust < showCards.Count()/2.6f){
			showCards.horizontalAdjust += 10*Time.deltaTime;
		}
		showCards.enforceOrganize();
	}
	
	public void moveShowRight(){
		if(showCards.horizontalAdjust > -showCards.Count()/2.6f){
			showCards.horizontalAdjust -= 10*Time.deltaTime;
		}
		showCards.enforceOrganize();
	}
	
	/// <summary>
	/// Scrolling stops once the first visible deck card's world x is no longer below -1. An empty
	/// deck is ignored, so indexing card 0 cannot fail.
	/// </summary>
	public void moveDeckLeft(){
		if(deckCards.Count() > 0){
			if(deckCards[0].transform.position.x < -1f){
				deckCards.horizontalAdjust += 10*Time.deltaTime;
			}
			deckCards.enforceOrganize();
		}
	}
	
	/// <summary>
	/// Mirror of moveDeckLeft: it stops once the last visible deck card's world x is no longer
	/// above 1.
	/// </summary>
	public void moveDeckRight(){
		if(deckCards.Count() > 0){
			if(deckCards[deckCards.Count()-1].transform.position.x > 1f){
				deckCards.horizontalAdjust -= 10*Time.deltaTime;
			}
			deckCards.enforceOrganize();
		}
	}

	/// <summary>
	/// In-place insertion sort by name, using String.CompareTo, which is culture-sensitive. An
	/// element is shifted only when CompareTo returns exactly 1, so equal names keep their order.
	/// For example, [C, A, B] becomes [A, C, B] at i=1 and [A, B, C] at i=2.
	/// </summary>
	public void sortArrayByName(List<Card> list){
		for(int i = 1; i < list.Count; i++){
			var temporaryValue = list[i];
			var temporaryIndex = i;
			while(temporaryIndex > 0 && list[temporaryIndex - 1].name.CompareTo(temporaryValue.name) == 1){
				list[temporaryIndex] = list[temporaryIndex - 1];
				temporaryIndex -= 1;
			}
			list[temporaryIndex] = temporaryValue;
		}
	}
	
	/// <summary>
	/// Same insertion sort as sortArrayByName, keyed on printedCost.
	/// </summary>
	public void sortArrayByCost(List<Card> list){
		for(int i = 1; i < list.Count; i++){
			var temporaryValue = list[i];
			var temporaryIndex = i;
			while(temporaryIndex > 0 && list[temporaryIndex - 1].printedCost.CompareTo(temporaryValue.printedCost) == 1){
				list[temporaryIndex] = list[temporaryIndex - 1];
				temporaryIndex -= 1;
			}
			list[temporaryIndex] = temporaryValue;
		}
	}
	
	/// <summary>
	/// Same insertion sort as sortArrayByName, keyed on fateNumber.
	/// </summary>
	public void sortArrayByDestiny(List<Card> list){
		for (int i = 1; i < list.Count; i++){
			var temporaryValue = list[i];
			var temporaryIndex = i;
			while (temporaryIndex > 0 && list[temporaryIndex - 1].fateNumber.CompareTo(temporaryValue.fateNumber) == 1){
				list[temporaryIndex] = list[temporaryIndex - 1];
				temporaryIndex -= 1;
			}
			list[temporaryIndex] = temporaryValue;
		}
	}
	
	/// <summary>
	/// Every card in showCards has a key in showCardsCopies from the latest updateLists, so the int
	/// cast has a value. One copy hides the counter; more copies show the number. Deck counters
	/// were switched off in the second loop and stay off.
	/// </summary>
	void UpdateCardCopiesNumber(){
		foreach(Card card in showCards){
			if((int)showCardsCopies[card.name] == 1){
				card.editorCardCounter.enabled = false;
			}
			else{
				card.editorCardCounter.enabled = true;
				card.editorCardCounter.number.text = showCardsCopies[card.name].ToString();
			}
		}
	}

	/// <summary>
	/// Called by Update when a card is zoomed. It disables both panels and the load, save and new
	/// icons; activateGUI re-enables the same set.
	/// </summary>
	public void deactivateGUI(){

		showCardsGUI.deactivateGUI();
		deckCardsGUI.deactivateGUI();
		loadIcon.deactivate();
		saveIcon.deactivate();
		newIcon.deactivate();
	}
	
	public void activateGUI()
	{
		showCardsGUI.activateGUI();
		deckCardsGUI.activateGUI();
		loadIcon.activate();
		saveIcon.activate();
		newIcon.activate();
	}

	/// <summary>
	/// Rescales the background every frame with the same formula as Awake, so it follows screen
	/// size changes.
	/// </summary>
	void Update(){
		float distance = (Vector3.Distance(backgroundPlane.transform.position, Camera.main.transform.position))/10;
		float width = Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0 ,distance)),	Camera.main.ScreenToWorldPoint(new Vector3(0 ,0 , distance)));
		float height = Vector3.Distance(Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.height,distance)),	Camera.main.ScreenToWorldPoint(new Vector3(0 ,0 , distance)));
		backgroundPlane.localScale = new Vector3(width*1.01f, 1, height*1.01f);
		// Calls deactivateGUI or activateGUI only when zoom starts or ends, not every frame.
		if(!zoomCard.Empty() && activated){
			deactivateGUI();
			activated = false;
		}
		else if(zoomCard.Empty() && !activated){
			activateGUI();
			activated = true;
		}
		// Steps the background colour by 0.05 per channel each frame, brightening up to 1 when
		// active and darkening down to about 0.2 while zoomed. Going from 1 to 0.2 takes about 16
		// frames, however long each frame is. The new Color sets alpha to 1.
		if(activated){
			if(background.renderer.material.color.r < 1f){
				background.renderer.material.color = new Color(background.renderer.material.color.r+0.05f, 
				background.renderer.material.color.g+0.05f,
				background.renderer.material.color.b+0.05f);
			}
		}
		else{
			if(background.renderer.material.color.r > 0.2f){
				background.renderer.material.color = new Color(background.renderer.material.color.r-0.05f, 
				background.renderer.material.color.g-0.05f,
				background.renderer.material.color.b-0.05f);
			}
		}
	}
	
	/// <summary>
	/// Empties the deck by marking every deck card selected; the second loop of updateLists then
	/// sends them all back to the collection.
	/// </summary>
	public void clearDeckCardsList(){
		foreach(Card card in deckCardsList){
			card.GetComponentInChildren<CardBehaviour>().selected = true;
		}
		updateLists();
	}

	void OnGUI(){
		GUI.skin = GUISkin;
		// Each window is given a fresh centred Rect every frame, so it stays centred when the
		// screen size changes.
		if(showLoadingWindow){
			loadingWindow = new Rect(Screen.width/2-150,Screen.height/2-150,300,200);
			loadingWindow = GUI.Window (0, loadingWindow, loading, string.Empty);
			GUI.BeginGroup(new Rect (0, 0, 100, 100));
			GUI.EndGroup();		
		}
		if(activated){
			// The name field accepts up to 23 characters. The regex then strips everything but
			// ASCII letters, digits and spaces, so other characters vanish as they are typed.
			deckName = GUI.TextField(new Rect (Screen.width/1.81f, Screen.height/2.13f, Screen.width/6, Screen.height /20), deckName, 23, "ChatTextField");
			deckName = Regex.Replace (deckName, "[^a-zA-Z0-9 ]", string.Empty);
			if(deckImage != null){
				// The image and a button with the same rect are sized from Screen.height. At a
				// height of 1000 the button is about 75.75 by 120.15 pixels, and clicking it opens
				// the image picker.
				GUI.DrawTexture(new Rect (Screen.width/1.955f, Screen.height/2.3f, 25.25f*(Screen.height*0.003f), 40.05f*(Screen.height*0.003f)), deckImage);
				if(GUI.Button(new Rect (Screen.width/1.955f, Screen.height/2.3f, 25.25f*(Screen.height*0.003f), 40.05f*(Screen.height*0.003f)), string.Empty, "DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					showSelectDeckImageWindow = true;
				}
			}
		}
		// Back and Help are hidden while help is open. Back clears deckEditing, sets the menu
		// destination and loads the "Menu" scene.
		if(!helpActivated){
			if(GUI.Button (new Rect (2, 2, 80, 35), "Back")){
				if (GameHelper.fxOn){
					audio.Play();
				}
				deckEditing = false;
				MenuHelper.menuDestination = MenuHelper.MenuDestination.MAIN_MENU;
				Application.LoadLevel("Menu");
			}
			if(GUI.Button (new Rect (2, 40, 80, 35), "Help")){
				if (GameHelper.fxOn){
					audio.Play();
				}
				helpActivated = true;
			}
		}
		else {
			helpWindow = new Rect(Screen.width/2-400,Screen.height/2-225,800,450);
			helpWindow = GUI.Window (0, helpWindow, helping, string.Empty);
			GUI.BeginGroup(new Rect (0, 0, 100, 100));
			GUI.EndGroup();
		}
		
		if(showSelectDeckImageWindow){
			selectDeckImageWindow = new Rect(Screen.width/2-200,Screen.height/2-200,400,400);
			selectDeckImageWindow = GUI.Window (0, selectDeckImageWindow, selectDeckImage, string.Empty);
			GUI.BeginGroup(new Rect (0, 0, 100, 100));
			GUI.EndGroup();
		}
		
		Event e = Event.current;
		// Only a Ctrl+W key release inside the Unity editor toggles the cheat window; built
		// players never show it.
		if(e.type == EventType.KeyUp && e.control && e.keyCode == KeyCode.W && Application.isEditor){
			showCheatWindow = !showCheatWindow;
		}
		
		if(showCheatWindow){
			cheatWindow = new Rect(Screen.width/2-340,Screen.height/2-270,680,540);
			cheatWindow = GUI.Window (0, cheatWindow, cheatMenu, string.Empty);
			GUI.BeginGroup(new Rect (0, 0, 100, 100));
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Draws the loading window's contents: a header and a "Wait a moment" notice.
	/// </summary>
	void loading(int WindowID){
		gui.MechanicTop(loadingWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label("Retrieving collection");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.BeginHorizontal();
		GUILayout.Label("Wait a moment...", "BoldText");
		GUILayout.EndHorizontal();
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Shows six images of the current faction in two rows of three. Clicking one sets deckImage
	/// and deckImageID and closes the window. For example, the second image of the second row is
	/// i=4, stored as deckImageID 5. A faction string other than the three handled shows only
	/// Cancel.
	/// </summary>
	void selectDeckImage(int WindowID){
		gui.MechanicTop(selectDeckImageWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Select your deck image", "BoldText");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(20);

		if(deckFaction == "neutral"){
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 0; i < 3; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), neutralDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					print ("Deck: "+i);
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = neutralDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal ();
			GUILayout.Space(10);
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 3; i < 6; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), neutralDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = neutralDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal();
		}
		else if(deckFaction == "draconian"){
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 0; i < 3; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), draconianDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = draconianDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal ();
			GUILayout.Space(10);
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 3; i < 6; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), draconianDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = draconianDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal();
		}
		else if(deckFaction == "technocrat"){
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 0; i < 3; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), technocratDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = technocratDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal ();
			GUILayout.Space(10);
			GUILayout.BeginHorizontal ();
			GUILayout.FlexibleSpace ();
			for(int i = 3; i < 6; ++i){
				GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height (81));
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), technocratDeckImages[i]);
				if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty,"DraconianDeckButton")){
					if (GameHelper.fxOn){
						audio.Play();
					}
					deckImage = technocratDeckImages[i];
					deckImageID = i+1;
					showSelectDeckImageWindow = false;
				}
				GUILayout.FlexibleSpace ();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("Cancel", GUILayout.Width(100))){
			if (GameHelper.fxOn){
				audio.Play();
			}
			showSelectDeckImageWindow = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}	
	
	/// <summary>
	/// Three help pages. Page 1 offers only Next, page 3 only Previous, so helpPage stays between 1
	/// and 3. Close resets it to 1 and clears helpActivated, bringing back the Back and Help
	/// buttons.
	/// </summary>
	void helping(int WindowID){
		gui.MechanicTop(helpWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("Deck Editor Help "+helpPage+"/3", "OutlineText");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Label(string.Empty, "Divider");
		if(helpPage == 1){
			GUILayout.Label("In the upper section of the deckbuilder you can search through the cards in your collection.", "BoldText");
			GUILayout.Label("The cards below are your deck. You can scroll through the cards clicking on the yellow arrows at both sides of the screen.", "BoldText");
			GUILayout.Label("To move a card from your collection to your current deck, just click on the card.", "BoldText");
			GUILayout.Label("To remove a card from your deck, click on the card and it will come back to your collection.", "BoldText");
			GUILayout.Label("Your decks must contain exactly 50 cards, with a maximum of 4 copies of each card, and you cannot mix Draconian and Technocrat cards.", "BoldText");
			GUILayout.Label("You can save your deck clicking on the floppy disk icon. You have to write the name of the deck in the text field close to the icon.", "BoldText");
			GUILayout.Label("You can load a previously saved deck clicking on the load icon. A list of your decks will display. Choose the deck you want to modify clicking on its name.", "BoldText");
		}
		else if(helpPage == 2){
			GUILayout.Label("You can apply filters to the cards shown, both in your deck and in your collection.", "BoldText");
			GUILayout.Label("To apply the filters click on the card types. When a card type is highlighted, it means that those card types are shown. If it's not highlighted, the cards of that type are hidden.", "BoldText");
			GUILayout.Label("You can also filter the cards by the faction clicking on the faction icons. You cannot mix Draconian and Technocrat cards, thus you it is not possible to display Draconian and Technocrat cards at the same time.", "BoldText");
			GUILayout.Label("It is possible to search cards using key words. Type the key word you are looking for in the search text field and the cards will be automatically filtered. You can choose to look for the key word in the name or in the text of the card.", "BoldText");
			GUILayout.Label("Finally, you can sort the cards by name, fate or cost.", "BoldText");
		}
		else if(helpPage == 3){
			GUILayout.Label("Building a deck is not an easy task. If you haven't played yet against the trainer or a human player, it is recommended that you first try the game and then come back here to build your own decks.", "BoldText");
			GUILayout.Label("When building a deck try to choose cards that work together and have good sinergy.", "BoldText");
			GUILayout.Label("Usually half of your deck or more is composed by units. The other half is a mix of Weapons, Gears and Disrupts.", "BoldText");
			GUILayout.Label("Remember that Skill is important to draw Fate andkill enemy units in combat. However, without Force you may lose combats, even when you draw Fate. Armor is also necessary to avoid beat downs and to not suffer casualties from weapons.", "BoldText");
			GUILayout.Label("Be careful with the Fate value of your cards. High Fate values guarantee that your weapons are able to hit and you can win more combats.", "BoldText");
		}
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		if(helpPage == 1){
			GUILayout.FlexibleSpace();
			GUILayout.Space(100);
			GUILayout.FlexibleSpace();		
			if(GUILayout.Button("Next", GUILayout.Width(100))){
				if (GameHelper.fxOn){
					audio.Play();
				}
				helpPage++;
			}
			GUILayout.FlexibleSpace();
		}
		else if(helpPage == 2){
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Previous", GUILayout.Width(100))){
				if (GameHelper.fxOn){
					audio.Play();
				}
				helpPage--;
			}
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Next", GUILayout.Width(100))){
				if (GameHelper.fxOn){
					audio.Play();
				}
				helpPage++;
			}
			GUILayout.FlexibleSpace();		
		}
		else if(helpPage == 3){
			GUILayout.FlexibleSpace();
			if(GUILayout.Button("Previous", GUILayout.Width(100))){
				if (GameHelper.fxOn){
					audio.Play();
				}
				helpPage--;
			}
			GUILayout.FlexibleSpace();
			GUILayout.Space(100);
			GUILayout.FlexibleSpace();	
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("Close", GUILayout.Width(100))){
			if (GameHelper.fxOn){
				audio.Play();
			}
			helpPage = 1;
			helpActivated = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Sets paginationCount back to 0.
	/// </summary>
	public void resetShowCardsPagination(){
		paginationCount = 0;
	}
	
	/// <summary>
	/// Draws the cheat window; "Get all cards" rewrites the collection file and closes the window.
	/// </summary>
	void cheatMenu(int WindowID){
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label("Cheat Menu");
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		if(GUILayout.Button("Get all cards", GUILayout.Width(200))){
			cheat_addFourCopiesOfEchCard();
			showCheatWindow = false;
		}
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("Back", GUILayout.Width(100))){
			showCheatWindow = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Builds XML in the shape createCollection reads, four copies of each card script, then
	/// encrypts it to the file loadPlayerCards reads. The cards already built in this scene are not
	/// rebuilt; the file is only read in Awake.
	/// </summary>
	void cheat_addFourCopiesOfEchCard(){
		string fichero_data = "<?xml version='1.0' encoding='utf-8'?><collection>";
		List<string> cards = GetAtPath("CardScripts");
		foreach(string name in cards){
			fichero_data += "<card><copies>"+4+"</copies><script>"+name+"</script></card>";
			Debug.Log(name);
		}
		fichero_data += "</collection>";
		UserData.encryptAndSaveXMLFile(fichero_data, Application.persistentDataPath+"/data/collection.cll");
		   Debug.Log("Archivo de coleccion actualizado: "+Application.persistentDataPath+"/data/collection.cll");
	}
	
	/// <summary>
	/// Recursively lists files under Application.dataPath/path and keeps the base names of files
	/// with exactly one dot and a .cs extension, skipping those whose folder is named Location. For
	/// example, a path ending in Units\Foo.cs yields "Foo", while Foo.cs.meta has three parts and
	/// is skipped.
	/// </summary>
	public List<string> GetAtPath(string path) {
		List<string> filePaths = new List<string>();
		var info = Directory.GetFiles(Application.dataPath + "/" + path, "*.*", SearchOption.AllDirectories);
		foreach (string file in info)
		{
			int startIndex = file.LastIndexOf("/");
			if (startIndex > 0)
			{          
				// The file name and its folder are taken by splitting on backslashes, so only the
				// backslash-separated part of each path is used.
				string[] arrayName = file.Split('\\');
				name = arrayName[arrayName.Length-1];
				if(name.Split('.').Length == 2 && name.Split('.')[1] == "cs" && arrayName[arrayName.Length-2] != "Location"){
					filePaths.Add(name.Split('.')[0]);
				}
			}
		}
		return filePaths;
	}
}
