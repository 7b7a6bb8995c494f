/*
 * Holds at most one card enlarged in front of the main camera and draws an IMGUI overlay for it.
 * Add swaps a card in, and Remove and Clear hand it back by making the hand, deck-editor lists or
 * reward hand re-lay out, chosen by static flags. While a card is held, LateUpdate keeps setting
 * its target position, rotation and scale. drawGUI takes the current Event, reads scroll,
 * middle-click and Z to zoom or clear, and draws clickable bars over the card's activated
 * abilities. It also opens a paged window describing the card's keywords.
 */
using UnityEngine;

public class ZoomCard : MonoBehaviour {
	public NetworkManagerGame networkmanagergame;
	private Card card;
	public PlayersAvatar playersAvatar;
	/// <summary>
	/// Pixel width of the ability bars and of their mouse hit area; the default is replaced in
	/// Start by a share of the screen height.
	/// </summary>
	private float squareWidth = 306;
	public Texture abilityTexture;
	public Texture abilityTextureOnMouse;
	/// <summary>
	/// GUI y coordinate, measured from the top, where the zoomed card's ability text begins;
	/// horizontal is the left edge that centres squareWidth on screen.
	/// </summary>
	private float vertical;
	private float horizontal;
	/// <summary>
	/// Set by a delayed Invoke so ability bars appear only after a pause; Clear resets it so the
	/// delay starts again for the next card.
	/// </summary>
	private bool drawActivatedTexture;
	private float alpha = 1;
	public bool zoomed;
	public DeckEditorScript deckEditor;
	public EndGame endGame;
	private NecromancerGui gui = new NecromancerGui();
	private Rect cardInfoWindow;
	public GUISkin GUISkin;
	
	/// <summary>
	/// Whether the info window is open, and which index of card.cardInfo it shows; Add, Remove and
	/// Clear reset both, so a new card starts closed on its first entry.
	/// </summary>
	private bool showCardInfo;
	private int currentCardInfo;

	/// <summary>
	/// Example with an 800x600 screen: squareWidth = 306, vertical = 600 - 189 = 411, horizontal =
	/// 400 - 153 + 2 = 249 (Screen.width / 2 is integer division).
	/// </summary>
	void Start () {
		squareWidth = Screen.height * 0.510f;
		vertical = Screen.height - Screen.height * 0.315f;
		horizontal = Screen.width / 2 - squareWidth/2 + 2;
	}

	/// <summary>
	/// Looks up the network manager on the "/Table" object the first time it is needed outside deck
	/// editing. While a card is held it is re-targeted every frame, so it keeps following the
	/// camera if the camera moves.
	/// </summary>
	void LateUpdate() {
		if(networkmanagergame == null && !DeckEditorScript.deckEditing) {
			if(GameObject.Find("/Table") != null) {
				networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
			} else if(DeckEditorScript.deckEditing) {
				networkmanagergame =  GameObject.Find("/Networking").GetComponent<NetworkManagerGame>();
			}
		}
		
		if(card != null) {
			Reorganize();
		}
	}

	/// <summary>
	/// Activates the card's front hierarchy and plays its sound before taking it over, then marks
	/// it zoomed and unhighlighted.
	/// </summary>
	public void Add(Card card) {
		card.front.gameObject.SetActiveRecursively(true);
		card.playWoosh(false);
		
		// Runs while this.card still refers to the previous card, so the old card is handed back
		// before the new one replaces it.
		Remove(this.card);
		card.front.zoomed = true;
		card.front.highlighted = false;
		// Parks the highlight object at a fixed far-off position so it no longer marks the card.
		card.front.highlight.transform.position = new Vector3(0, 100, -100);
		this.card = card;
		showCardInfo = false;
		currentCardInfo = 0;
	}
	
	/// <summary>
	/// Does nothing to the containers when nothing is held. On a non-master client in a room it
	/// skips re-layout. Otherwise it re-lays out the player's hand and show-cards, the deck
	/// editor's two lists, or the end-game reward hand, depending on the static flags. The held
	/// state is reset in every case.
	/// </summary>
	public void Remove(Card card) {
		if(this.card != null) {
			card.front.zoomed = false;
			if(networkmanagergame.isNonMasterClientInRoom()) {
			} else {
				if(!DeckEditorScript.deckEditing && !EndGame.showingEndGameRewards) {
					card.player.hand.enforceOrganize();
					card.player.showCards.enforceOrganize();
				} else if(DeckEditorScript.deckEditing) {
					deckEditor.showCards.enforceOrganize();
					deckEditor.deckCards.enforceOrganize();
				} else if(EndGame.showingEndGameRewards) {
					endGame.rewardsHand.enforceOrganize();
				}
			}
		}
		this.card = null;
		showCardInfo = false;
		currentCardInfo = 0;
	}
	
	/// <summary>
	/// Like Remove, but acts on the held card itself. It also drops the highlight and resets
	/// drawActivatedTexture.
	/// </summary>
	public void Clear() {
		if(card != null) {
			card.front.zoomed = false;
			card.front.highlighted = false;
			if(networkmanagergame.isNonMasterClientInRoom()) {
			} else {
				if(!DeckEditorScript.deckEditing && !EndGame.showingEndGameRewards) {
					card.player.hand.enforceOrganize();
					card.player.showCards.enforceOrganize();
				} else if(DeckEditorScript.deckEditing) {
					deckEditor.showCards.enforceOrganize();
					deckEditor.deckCards.enforceOrganize();
				} else if(EndGame.showingEndGameRewards) {
					endGame.rewardsHand.enforceOrganize();
				}
			}
		}
		drawActivatedTexture = false;
		card = null;
		showCardInfo = false;
		currentCardInfo = 0;
	}
	
	/// <summary>
	/// Target scale flattens the card to 0.002 on y. Target position is one unit in front of the
	/// camera.
	/// </summary>
	private void Reorganize() {
		card.desiredScale = new Vector3(0.72f, 0.002f, 1);

		// LookRotation points the card's forward along the camera's up vector. The two branches
		// differ only in the sign of the up hint, which turns the card 180 degrees about that axis
		// between non-master clients and the others.
		if(networkmanagergame.isNonMasterClientInRoom()) {
			card.desiredPosition = Camera.main.transform.position + Camera.main.transform.forward;
			card.desiredRotation = Quaternion.LookRotation(
				new Vector3(Camera.main.transform.up.x, Camera.main.transform.up.y, Camera.main.transform.up.z),
				new Vector3(0, 0, 1));
		} else {
			card.desiredPosition = Camera.main.transform.position + Camera.main.transform.forward;
			card.desiredRotation = Quaternion.LookRotation(
				new Vector3(Camera.main.transform.up.x, Camera.main.transform.up.y, Camera.main.transform.up.z),
				new Vector3(0, 0, -1));
		}
	}

	/// <summary>
	/// Forwards only while Photon reports a connection; offline nothing happens.
	/// </summary>
	public void clearOnClient() {
		if(PhotonNetwork.connected) {
			networkmanagergame.clearOnClientZoomCard();
		}
	}
	
	public bool Empty() {
		if(card == null)
			return true;
		return false;
	}
	
	/// <summary>
	/// Reapplies the custom skin only during deck editing.
	/// </summary>
	public void drawGUI(Event e) {
		if(DeckEditorScript.deckEditing)
			GUI.skin = GUISkin;
		
		// The collider is switched off on each call and turned back on only while the mouse is
		// over an ability bar. zoomed is true only for the call in which a zoom gesture was seen.
		collider.enabled = false;
		zoomed = false;
		// Middle-button release and Z release satisfy both this test and the clearing test below.
		// They set zoomed and clear a held card in the same call; only the scroll direction tells
		// zoom and clear apart.
		if(Input.GetAxis("Mouse ScrollWheel") > 0 || (e.button == 2 && e.rawType == EventType.MouseUp ||
			e.isKey && e.keyCode == KeyCode.Z && e.rawType == EventType.KeyUp)) {
			zoomed = true;
		}
		
		if(Input.GetAxis("Mouse ScrollWheel") < 0 || (e.button == 2 && e.rawType == EventType.MouseUp ||
			e.isKey && e.keyCode == KeyCode.Z && e.rawType == EventType.KeyUp)) {
			if(!Empty()) {
				Clear();
			}
		}
		
		// Bars are drawn only for cards with at least one ability in activableAbilitiesPlayer1.
		// Until the delayed call sets drawActivatedTexture, nothing is drawn.
		if(!Empty() && card.activableAbilitiesPlayer1.Count > 0) {
			if(!drawActivatedTexture) {
				Invoke("startDrawingActivatedTexture", 0.5f);
			} else {
				// Moves this object, and so its collider, to sit just below and in front of the
				// zoomed card with the same rotation.
				transform.rotation = card.transform.rotation;
				transform.position = new Vector3(card.transform.position.x, 
					card.transform.position.y - 0.2f, card.transform.position.z - 0.25f);

				for(int i = 0; i < card.activableAbilitiesPlayer1.Count; i++) {
					int abilityID = card.activableAbilitiesPlayer1[i];
					int defaultHeight = 25;

					ActivatedAbility aa = card.getActivatedAbility(abilityID);
					if(aa.fontSize == 11 - 0.5f) {
						defaultHeight = 24;
					} else if(aa.fontSize == 11 - 1) {
						defaultHeight = 23;
					}

					// Bar height per paragraph is scaled from 19 px at a 598-px screen. At height
					// 600 it is 19 * 600 / 598 = 19 in integer math, so a two-paragraph ability
					// gives a 38-px bar.
					defaultHeight = 19 * Screen.height / 598;
					int actionBarHeight = defaultHeight * aa.paragraphNumber;
					float topVertical = vertical + aa.paragraphStart * defaultHeight;
					// Input.mousePosition counts y from the bottom while GUI rects count from the
					// top, hence the flip. Example at height 600 with vertical 411, paragraphStart
					// 1 and paragraphNumber 2: topVertical 430, mouseTopVertical 170,
					// mouseBottomVertical 132.
					float mouseTopVertical = Screen.height - topVertical;
					float mouseBottomVertical = mouseTopVertical - actionBarHeight;
					if(Input.mousePosition.x >= horizontal &&
						Input.mousePosition.x <= horizontal + squareWidth &&
						Input.mousePosition.y <= mouseTopVertical &&
						Input.mousePosition.y >= mouseBottomVertical) {
						GUI.DrawTexture(new Rect(horizontal,
							topVertical, squareWidth, actionBarHeight),
							abilityTextureOnMouse);
						collider.enabled = true;
					} else {
						GUI.DrawTexture(new Rect(horizontal,
							topVertical, squareWidth, actionBarHeight),
							abilityTexture);
					}
					
					// A Fire1 release inside a bar activates that ability; holding Left Control
					// sets keepInitiative.
					if(Input.GetButtonUp("Fire1")) {
						if(Input.mousePosition.x >= horizontal &&
							Input.mousePosition.x <= horizontal + squareWidth &&
							Input.mousePosition.y <= mouseTopVertical &&
							Input.mousePosition.y >= mouseBottomVertical) {
							bool keepInitiative = false;
							if(Input.GetKey(KeyCode.LeftControl)) {
								keepInitiative = true;
							}
							// A non-master client sends the card and ability IDs through the
							// network manager. Otherwise the first player's timer is stopped and
							// the activate-ability action runs locally on the card.
							if(networkmanagergame.isNonMasterClientInRoom()) {
								networkmanagergame.performActivatedAbilityZoomCard(card.cardID, card.activableAbilitiesPlayer1[i], keepInitiative);
								Clear();
								// Clear sets card to null, so the loop must stop here; the next
								// iteration would dereference it.
								break;
							} else {
								playersAvatar.firstPlayer.timerStopped = true;
								playersAvatar.firstPlayer.activateAbilityAction.setAbility(aa);
								playersAvatar.firstPlayer.activateAbilityAction.keepInitiative = keepInitiative;
								playersAvatar.firstPlayer.activateAbilityAction.perform(card);
								Clear();
								break;
							}
						}
					}
				}
			}
		}

		// Shows the info button only for cards with keyword entries, and not while end-game
		// rewards are shown. It sits left of the zoomed card at mid-height.
		if(!Empty() && !EndGame.showingEndGameRewards) {
			if(!showCardInfo) {
				if(card.cardInfo.Count > 0 && GUI.Button(new Rect(Screen.width/2 - Screen.height*0.310f - 100, Screen.height/2, 100, 30), "More info")) {
					if(GameHelper.fxOn)
						audio.Play();
					showCardInfo = true;
					currentCardInfo = 0;
				}
			} else {
				if(card.cardInfo.Count > 0) {
					cardInfoWindow = new Rect(Screen.width/2 - 370, Screen.height/2 - 190, 430, 270);
					// Window ID 2 with cardInfo as its draw callback; the returned rect is kept so
					// cardInfo can read its width.
					cardInfoWindow = GUI.Window(2, cardInfoWindow, cardInfo, string.Empty);
						
					GUI.BeginGroup(new Rect(0, 0, 100, 100));
					GUI.EndGroup();
				}
			}
		}
	}

	/// <summary>
	/// Draws the window contents. The left arrow appears only past the first entry and the right
	/// arrow only before the last; a 30-px space replaces a hidden arrow so the title stays put.
	/// Example with 3 entries at index 0: right arrow only, counter "1/3".
	/// </summary>
	private void cardInfo(int WindowID) {
		gui.MechanicTop(cardInfoWindow.width);
		
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		if(currentCardInfo > 0) {
			if(GUILayout.Button(string.Empty, "SmallArrowLeft", GUILayout.Width(30), GUILayout.Height(30))) {
				if(GameHelper.fxOn)
					audio.Play();
				currentCardInfo--;
			}
		} else {
			GUILayout.Space(30);
		}
		if(card.cardInfo.Count > 0)
			GUILayout.Label(getCardInfoTitle(card.cardInfo[currentCardInfo]));
		if(currentCardInfo < card.cardInfo.Count - 1) {
			if(GUILayout.Button(string.Empty, "SmallArrowRight", GUILayout.Width(30), GUILayout.Height(30))) {
				if(GameHelper.fxOn)
					audio.Play();
				currentCardInfo++;
			}
		} else {
			GUILayout.Space(30);
		}
		GUILayout.EndHorizontal();
		if(card.cardInfo.Count > 0)
			GUILayout.Label(getCardInfoBody(card.cardInfo[currentCardInfo]), "BoldText");
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.Space(110);
		// Closing also rewinds to the first entry, matching the reset done when a new card is
		// zoomed.
		if(GUILayout.Button("Close", GUILayout.Width(100))) {
			if(GameHelper.fxOn)
				audio.Play();
			showCardInfo = false;
			currentCardInfo = 0;
		}
		GUILayout.FlexibleSpace();
		GUILayout.Label((currentCardInfo+1) + "/" + card.cardInfo.Count , "BoldText");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Called by name through Invoke, so renaming it stops the ability bars from ever appearing.
	/// </summary>
	private void startDrawingActivatedTexture() {
		drawActivatedTexture = true;
	}

	/// <summary>
	/// Returns the held card, or null when empty.
	/// </summary>
	public Card getCard() {
		return card;
	}

	/// <summary>
	/// Maps a keyword to the title shown between the arrows; any value not listed yields an empty
	/// string.
	/// </summary>
	private string getCardInfoTitle(Card.Info info) {
		if(info == Card.Info.AIR_UNIT) {
			return "Air Unit";
		} else if(info == Card.Info.AIRCOMBAT) {
			return "Aircombat";
		} else if(info == Card.Info.AREA) {
			return "Area";
		} else if(info == Card.Info.CAPACITY) {
			return "Capacity";
		} else if(info == Card.Info.DISRUPT) {
			return "Disrupt";
		} else if(info == Card.Info.EXTRACT) {
			return "Extract";
		} else if(info == Card.Info.FLANK) {
			return "Flank";
		} else if(info == Card.Info.GEAR) {
			return "Gear";
		} else if(info == Card.Info.GROUND_UNIT) {
			return "Ground Unit";
		} else if(info == Card.Info.POOL) {
			return "Pool";
		} else if(info == Card.Info.PRESENT) {
			return "Present";
		} else if(info == Card.Info.RECOVER) {
			return "Recover";
		} else if(info == Card.Info.SACRIFICE) {
			return "Sacrifice";
		} else if(info == Card.Info.SEARCH) {
			return "Search";
		} else if(info == Card.Info.SHIELDED) {
			return "Shielded";
		} else if(info == Card.Info.TRANSPORT) {
			return "Transport";
		} else if(info == Card.Info.UNIQUE) {
			return "Unique";
		} else if(info == Card.Info.WEAPON) {
			return "Weapon";
		} else if(info == Card.Info.FATE) {
			return "Fate";
		} else if(info == Card.Info.DAMAGE) {
			return "Damage";
		} else if(info == Card.Info.UNDAMAGE) {
			return "Undamage";
		} else if(info == Card.Info.DISCARD) {
			return "Discard";
		} else if(info == Card.Info.PRODUCE) {
			return "Produce";
		} else if(info == Card.Info.ABOARD) {
			return "Aboard";
		} else if(info == Card.Info.DOMINATE) {
			return "Dominate";
		} else if(info == Card.Info.PENDING) {
			return "Pending";
		} else if(info == Card.Info.INDESTRUCTIBLE) {
			return "Indestructible";
		} else {
			return string.Empty;
		}
	}

	/// <summary>
	/// Maps a keyword to the rules text shown as the window body, covering the same values as
	/// getCardInfoTitle; anything else yields an empty string.
	/// </summary>
	private string getCardInfoBody(Card.Info info) {
		if(info == Card.Info.AIR_UNIT) {
			return "Units fight for you. Air units may enter play only on air areas. You can summon a unit only during your summon phase and when the stack is empty. When a unit is played it remains in play until it is destroyed, discarded or sacrificed by a combat resolution or an effect.";
		} else if(info == Card.Info.AIRCOMBAT) {
			return "A ground unit with Aircombat X adds X to the force and skill of the air unit it is aboard. This is the only way that ground units can add force and skill to an air combat";
		} else if(info == Card.Info.AREA) {
			return "There are always 6 areas in play. The areas do not belong to any player. There are 6 areas, 3 ground areas and 3 air areas. Horizontal areas are ground areas, and the vertical areas are air areas. Areas are also adjacent to each other. Only areas of the same type (ground or air) are considered adjacent to each other.";
		} else if(info == Card.Info.CAPACITY) {
			return "Air units with Capacity may carry a single ground unit. While an air unit is carrying a ground unit, the ground unit is considered to be aboard the air unit. Remember that ground units may enter play or move on air units with Capacity and without another ground unit aboard.";
		} else if(info == Card.Info.DISRUPT) {
			return "The text of a Disrupt starts with a phase name that specifies the phase in which you may play the disrupt. You can play a disrupt during your opponent's turn or in response to another disrupt. If the subtype is Discard you put the disrupt into your discard pile, if the subtype is Consume you put it on your consumed pile.";
		} else if(info == Card.Info.EXTRACT) {
			return "Each time you extract at an area where you have a unit with Extract +X your opponent has to discard 1 + X cards. This ability is NOT cumulative. So, you only apply the highest Extract modifier at each area. A ground unit with Extract +X may not apply its bonus while it is aboard an air unit.";
		} else if(info == Card.Info.FLANK) {
			return "There are three flanks in the game: center, left and right. The center flank is composed by the ground area and the air area on the middle of the table, the left flank by the two areas on your left and the right flank by the two areas on your right.";
		} else if(info == Card.Info.GEAR) {
			return "Some gears are attached to other cards, this is specified in the type line in parenthesis. If no type is specified, the gear is played on the table. If a card with a gear attached to it goes to your discard pile, the gear is destroyed. You can summon a gear only during your summon phase. When a gear is played it remains in play until it is destroyed.";
		} else if(info == Card.Info.GROUND_UNIT) {
			return "Units fight for you. Ground units may enter play on ground areas and on air units with capacity. You can summon a unit only during your summon phase and when the stack is empty. When a unit is played it remains in play until it is destroyed, discarded or sacrificed by a combat resolution or an effect.";
		} else if(info == Card.Info.POOL) {
			return "Your pool contains tokens that act like resource producers. Your pool starts with four tokens in it. Once during your turn in the pool phase, you can discard a card from your hand to add a token to your pool.";
		} else if(info == Card.Info.PRESENT) {
			return "Ground units are present at ground areas. Air units are present at air areas. Units aboard any other unit are not present.";
		} else if(info == Card.Info.RECOVER) {
			return "When you recover a card, take a card at random from your discard pile and put it on your consumed pile.";
		} else if(info == Card.Info.SACRIFICE) {
			return "When a cards tells you to Sacrifice something you have to destroy one of your cards that meets all the requirements. Usually Sacrifice is part of a cost to summon a unit or play a disrupt.";
		} else if(info == Card.Info.SEARCH) {
			return "When you Search for a card, look through your main deck for a suitable card, show it to your opponent and add it to your hand, then shuffle your main deck.";
		} else if(info == Card.Info.SHIELDED) {
			return "A Shielded unit cannot be damaged to absorb combat fate.If you still have to absorb combat fate and all your units in combat are damaged or Shielded you don't have to absorb the remaining combat fate.";
		} else if(info == Card.Info.TRANSPORT) {
			return "Each time a unit with Transport moves, you may move one of your other units at the same area along with it.";
		} else if(info == Card.Info.UNIQUE) {
			return "When you have a unique unit, gear or weapon in play, you can't play another copy of it. Your opponent may also have a copy in play of his or her own. When you play a unique disrupt you can't play another copy of it until the next turn. Your opponent may also play a copy of his or her own during this turn.";
		} else if(info == Card.Info.WEAPON) {
			return "Weapons are always played on units. Not every weapon can be attached to any unit, in the type line the type or subtype in parenthesis specifies to which units the weapon may be attached. A unit may only have one weapon attached. If a unit with a weapon attached to it goes to a discard pile,the weapon is destroyed.";
		} else if(info == Card.Info.FATE) {
			return "When a card text includes the Fate symbol, do the following: reveal the top card of your main deck and note the fate value of the revealed card, replace F for that number. If you don't have cards in your main deck F is equal to 0.";
		} else if(info == Card.Info.DAMAGE) {
			return "Damaged units are just turn sideways. Damaged units still participate in combat, provide force, skill and its armor is counted against combat fate and combat damage. Damaged cards are destroyed at the end of each combat. A damaged unit can't be damaged again.";
		} else if(info == Card.Info.UNDAMAGE) {
			return "There are card effects that undamage your units. To undamage a unit, turn the card back to its normal position. Undamaged units won't be destroyed at the end of the combat.";
		} else if(info == Card.Info.DISCARD) {
			return "Each time a player has to discard due to an extraction action or a card effect, he has to put a card from his hand, main deck, resource pile or consumed pile on top of his discard pile.";
		} else if(info == Card.Info.PRODUCE) {
			return "To produce resources simply move (one by one) a card from the top of your main deck to the top of your resource pile.";
		} else if(info == Card.Info.ABOARD) {
			return "Ground Units are aboard when they are played or moved beneath an Air Unit. Only Ground Units with Aircombat can add their power and skill to the Air Unit.";
		} else if(info == Card.Info.DOMINATE) {
			return "A player dominates and area when he control units in that area, and the opponent don't.";
		} else if(info == Card.Info.PENDING) {
			return "A pending card is any card that is actually in the stack, waiting for players to react before it resolves.";
		} else if(info == Card.Info.INDESTRUCTIBLE) {
			return "Any indesctructible card cannot be destroyed or sacrificed by any card effect, or combat result.";
		} else {
			return string.Empty;
		}
	}
}
