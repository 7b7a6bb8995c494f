using UnityEngine;
using System.Collections.Generic;

/**
 * The link between the two players of a match in a Photon room (on "/Table"; "/Networking" in the deck editor).
 * The master client runs the rules and tells the other client every change of state through the calls below;
 * the other client sends its clicks to the master. Out of a room (a match against the AI, the deck editor)
 * both roles are false and nothing is sent: the local cards already hold the state.
 */
public class NetworkManagerGame : Photon.MonoBehaviour {

	// The cards and zones of the match by their id, to find what the messages speak of
	private Dictionary<int, Card> cards = new Dictionary<int, Card>();
	private Dictionary<string, Zone> zones = new Dictionary<string, Zone>();

	// What the master last told of each place the cards lie in (the card ids, in order)
	private Dictionary<string, string> placesSent = new Dictionary<string, string>();
	// On the client: what came for a place not made yet (a card's zones are made when the card starts)
	private Dictionary<string, string> placesWaiting = new Dictionary<string, string>();
	// Whether this game joined the match as the client (when the master leaves, Photon makes it the master)
	private bool client;

	// Out of a room the other player (the AI) is loaded with the level; in a room he tells when he is.
	// The match's messages go in group 1, which is not held back while the level loads (LevelLoader holds group 0).
	void Awake() {
		TurnHelper.otherPlayerReady = PhotonNetwork.room == null;
		photonView.group = 1;
		client = isNonMasterClientInRoom();
	}

	// Sent by LevelLoader once the level is loaded: the other player is told
	void OnNetworkLoadedLevel() {
		send("otherPlayerLoaded");
	}

	[RPC]
	void otherPlayerLoaded() {
		TurnHelper.otherPlayerReady = true;
	}

	public bool isMasterClient() {
		return PhotonNetwork.room != null && PhotonNetwork.isMasterClient;
	}

	public bool isNonMasterClientInRoom() {
		return PhotonNetwork.room != null && !PhotonNetwork.isMasterClient;
	}

	public void addCard(Card card) {
		cards[card.cardID] = card;
	}

	public void addCardZone(Zone zone) {
		zones[zone.id] = zone;
	}

	public void addLocationZone(Zone zone) {
		zones[zone.id] = zone;
	}

	// The other player has left: he concedes. The rules run on the master, where he is the opponent;
	// a client left by the master wins at once. (Photon calls it too, with the player who left.)
	public void OnPhotonPlayerDisconnected() {
		if (client) {
			if (!PlayerStats.gameOver) {
				PlayerStats.playerWon(true);
				PlayerStats.gameOver = true;
			}
		} else {
			((Table)FindObjectOfType(typeof(Table))).opponent.gameConceded = true;
		}
	}

	// The match is over (EndGame, before it leaves the room): the master sends the client the results
	public void endOfMatch() {
		if (isMasterClient()) {
			send("matchOver", new object[] { PlayerStats.getStats() });
		}
	}

	// The client's results: its own player is the first one on its screen
	[RPC]
	void matchOver(object[] stats) {
		foreach (int i in new int[] { 0, 2, 4, 6, 8, 10, 12, 14, 16, 20, 22 }) {
			object first = stats[i];
			stats[i] = stats[i + 1];
			stats[i + 1] = first;
		}
		stats[18] = !(bool)stats[18] && !(bool)stats[19];
		PlayerStats.setStats(stats);
		PlayerStats.gameOver = true;
	}

	// To the other player of the room, who runs the method of the same name
	private void send(string method, params object[] args) {
		if (PhotonNetwork.room != null) {
			photonView.RPC(method, PhotonTargets.Others, args);
		}
	}

	// A call from the master's rules is sent to the client (true); arriving at the client it is to be done (false).
	// Out of a room there is nothing to do.
	private bool fromMaster(string method, params object[] args) {
		if (PhotonNetwork.room == null || isMasterClient()) {
			send(method, args);
			return true;
		}
		return false;
	}

	// A click of the client's player is sent to the master (true); arriving at the master it is done there (false)
	private bool fromClient(string method, params object[] args) {
		if (PhotonNetwork.room == null || isNonMasterClientInRoom()) {
			send(method, args);
			return true;
		}
		return false;
	}

	private Card card(int cardID) {
		return cards[cardID];
	}

	private Table table() {
		return (Table)FindObjectOfType(typeof(Table));
	}

	private PlayerGUI gui() {
		return table().activePlayer.gui;
	}

	private PlayersAvatar avatars() {
		return (PlayersAvatar)FindObjectOfType(typeof(PlayersAvatar));
	}

	// The master's player is the first player on both screens; the client plays the second one
	private SmartPlayer clientPlayer() {
		return table().opponent;
	}

	// Where the cards lie, by name: the zones of the locations and cards, the locations, each player's piles and hand
	private Dictionary<string, IEnumerable<Card>> places() {
		Dictionary<string, IEnumerable<Card>> all = new Dictionary<string, IEnumerable<Card>>();
		foreach (KeyValuePair<string, Zone> zone in zones) {
			all[zone.Key] = zone.Value;
		}
		Table t = table();
		all["Locations"] = t.locations;
		foreach (SmartPlayer p in new SmartPlayer[] { t.activePlayer, t.opponent }) {
			string n = p.firstPlayer ? "1" : "2";
			all["reserve" + n] = p.mainDeck;
			all["active" + n] = p.resourcePile;
			all["used" + n] = p.consumedPile;
			all["lost" + n] = p.discardPile;
			all["hand" + n] = p.hand;
			all["shown" + n] = p.showCards;
			all["assets" + n] = p.assets;
			all["inPlay" + n] = p.cardsInPlay;
		}
		return all;
	}

	// The master tells where the cards lie once they have moved; the client lays out what waited for its place
	void LateUpdate() {
		if (isNonMasterClientInRoom()) {
			foreach (KeyValuePair<string, string> waiting in new Dictionary<string, string>(placesWaiting)) {
				placesWaiting.Remove(waiting.Key);
				placeCards(waiting.Key, waiting.Value);
			}
		}
		if (!isMasterClient() || table() == null) {
			return;
		}
		foreach (KeyValuePair<string, IEnumerable<Card>> place in places()) {
			string ids = "";
			foreach (Card c in place.Value) {
				ids += c.cardID + ",";
			}
			string sent;
			if (!placesSent.TryGetValue(place.Key, out sent) || sent != ids) {
				placesSent[place.Key] = ids;
				send("placeCards", place.Key, ids);
			}
		}
	}

	// Master to client: the cards that lie in a place now, in order
	[RPC]
	void placeCards(string place, string cardIDs) {
		IEnumerable<Card> where;
		if (!places().TryGetValue(place, out where)) {
			placesWaiting[place] = cardIDs;
			return;
		}
		foreach (Card c in new List<Card>(where)) {
			move(where, c, false);
		}
		foreach (string id in cardIDs.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			move(where, card(int.Parse(id)), true);
		}
	}

	private void move(IEnumerable<Card> place, Card c, bool add) {
		if (place is Pile) {
			if (add) ((Pile)place).Add(c); else ((Pile)place).Remove(c);
		} else if (place is Hand) {
			if (add) ((Hand)place).Add(c); else ((Hand)place).Remove(c);
		} else if (place is Zone) {
			if (add) ((Zone)place).Add(c); else ((Zone)place).Remove(c);
		} else {
			if (add) ((List<Card>)place).Add(c); else ((List<Card>)place).Remove(c);
		}
	}

	// Master to client: the cards, made on the client for the same player; they get the same ids as they are made in the same order
	[RPC]
	public void addScriptCard(int cardID, string script, int type, int subType, int faction, bool firstPlayer, string cardName,
		string text, int printedCost, int fateNumber, int force, int skill, int armor, string typeText, string labelsText,
		int rarity, int collectionNumber, string illustrator) {
		if (fromMaster("addScriptCard", cardID, script, type, subType, faction, firstPlayer, cardName, text, printedCost, fateNumber,
			force, skill, armor, typeText, labelsText, rarity, collectionNumber, illustrator)) return;
		SmartPlayer owner = firstPlayer ? table().activePlayer : table().opponent;
		Card made = owner.createCard(script);
		if (made.cardID != cardID) {
			Debug.LogError("Card " + script + " made with id " + made.cardID + " on the client, " + cardID + " on the master");
			cards[cardID] = made;
		}
	}
	[RPC] public void markCard(int cardID) { if (!fromMaster("markCard", cardID)) card(cardID).mark(); }
	[RPC] public void unmarkCard(int cardID) { if (!fromMaster("unmarkCard", cardID)) card(cardID).unmark(); }
	[RPC] public void lightCard(int cardID) { if (!fromMaster("lightCard", cardID)) card(cardID).CardLight(); }
	// The client's player is the first player of its own screen
	[RPC] public void canBeTargetedCard(int cardID, bool value) { if (!fromMaster("canBeTargetedCard", cardID, value)) card(cardID).setCanBeTargeted(value, true); }
	[RPC] public void canBeSelectedCard(int cardID, bool value) { if (!fromMaster("canBeSelectedCard", cardID, value)) card(cardID).setCanBeSelected(value, true); }
	[RPC] public void canBeChoosenCard(int cardID, bool value) { if (!fromMaster("canBeChoosenCard", cardID, value)) card(cardID).setCanBeChoosen(value, true); }
	[RPC] public void canBeTriggeredCard(int cardID, bool value) { if (!fromMaster("canBeTriggeredCard", cardID, value)) card(cardID).setCanBeTriggered(value, true); }
	[RPC] public void addApplicableActionCard(int cardID, int index) { if (!fromMaster("addApplicableActionCard", cardID, index)) card(cardID).addApplicableAction(index, true); }
	[RPC] public void clearApplicableActionsCard(int cardID) { if (!fromMaster("clearApplicableActionsCard", cardID)) card(cardID).clearApplicableActions(true); }
	[RPC] public void addActivableAbilityCard(int cardID, int index) { if (!fromMaster("addActivableAbilityCard", cardID, index)) card(cardID).addActivableAbility(index, true); }
	[RPC] public void clearActivableAbilitiesCard(int cardID) { if (!fromMaster("clearActivableAbilitiesCard", cardID)) card(cardID).clearActivableAbilities(true); }
	[RPC] public void addTriggerableAbilityCard(int cardID, int index) { if (!fromMaster("addTriggerableAbilityCard", cardID, index)) card(cardID).addTriggerableAbility(index, true); }
	[RPC] public void clearTriggerableAbilitiesCard(int cardID) { if (!fromMaster("clearTriggerableAbilitiesCard", cardID)) card(cardID).clearTriggerableAbilities(true); }
	[RPC] public void isInPlayCard(int cardID, bool value) { if (!fromMaster("isInPlayCard", cardID, value)) card(cardID).isInPlay = value; }
	[RPC] public void emitInStackParticlesCard(int cardID) { if (!fromMaster("emitInStackParticlesCard", cardID)) card(cardID).emitInStackParticles(); }
	[RPC] public void stopInStackParticlesCard(int cardID) { if (!fromMaster("stopInStackParticlesCard", cardID)) card(cardID).stopInStackParticles(); }
	[RPC] public void startEmitRuneCard(int cardID, bool blue) { if (!fromMaster("startEmitRuneCard", cardID, blue)) card(cardID).startEmitRune(blue); }
	[RPC] public void stopEmitRuneCard(int cardID) { if (!fromMaster("stopEmitRuneCard", cardID)) card(cardID).stopEmitRune(); }
	[RPC] public void emitBlastCard(int cardID) { if (!fromMaster("emitBlastCard", cardID)) card(cardID).emitBlast(); }
	[RPC] public void playWooshCard(int cardID) { if (!fromMaster("playWooshCard", cardID)) card(cardID).playWoosh(false); }
	[RPC] public void playElectricSoundCard(int cardID) { if (!fromMaster("playElectricSoundCard", cardID)) card(cardID).playElectricSound(); }
	// A unit on the card it was deployed to (an air unit's or a location)
	[RPC] public void setPlaceCard(int cardID, int placeCardID) { if (!fromMaster("setPlaceCard", cardID, placeCardID)) ((Unit)card(cardID)).place = (Location)card(placeCardID); }

	// Master to client: the units (placeCardID -1: no place)
	[RPC] public void setCurrentPowerUnit(int cardID, int value) { if (!fromMaster("setCurrentPowerUnit", cardID, value)) ((Unit)card(cardID)).force = value; }
	[RPC] public void setCurrentTacticsUnit(int cardID, int value) { if (!fromMaster("setCurrentTacticsUnit", cardID, value)) ((Unit)card(cardID)).skill = value; }
	[RPC] public void setCurrentDefenseUnit(int cardID, int value) { if (!fromMaster("setCurrentDefenseUnit", cardID, value)) ((Unit)card(cardID)).armor = value; }
	[RPC] public void setCurrentExtractUnit(int cardID, int value) { if (!fromMaster("setCurrentExtractUnit", cardID, value)) ((Unit)card(cardID)).extract = value; }
	[RPC] public void setCurrentTransportUnit(int cardID, int value) { if (!fromMaster("setCurrentTransportUnit", cardID, value)) ((Unit)card(cardID)).transport = value; }
	[RPC] public void setCurrentCapacityUnit(int cardID, int value) { if (!fromMaster("setCurrentCapacityUnit", cardID, value)) ((AirUnit)card(cardID)).capacity = value; }
	[RPC] public void setCurrentAirCombatGroundUnit(int cardID, int value) { if (!fromMaster("setCurrentAirCombatGroundUnit", cardID, value)) ((GroundUnit)card(cardID)).airCombat = value; }
	[RPC] public void setCurrentImmuneUnit(int cardID, bool value) { if (!fromMaster("setCurrentImmuneUnit", cardID, value)) ((Unit)card(cardID)).immuneToFate = value; }
	[RPC] public void setCurrentDamagedUnit(int cardID, bool value) { if (!fromMaster("setCurrentDamagedUnit", cardID, value)) ((Unit)card(cardID)).damaged = value; }
	[RPC] public void setPlaceUnit(int cardID, int placeCardID) { if (!fromMaster("setPlaceUnit", cardID, placeCardID)) ((Unit)card(cardID)).place = placeCardID < 0 ? null : (Location)card(placeCardID); }

	// Master to client: the screen
	[RPC]
	public void setSourceAndTargetArrow(int id, int sourceID, int targetID, float r, float g, float b) {
		if (fromMaster("setSourceAndTargetArrow", id, sourceID, targetID, r, g, b)) return;
		foreach (Arrow arrow in FindObjectsOfType(typeof(Arrow))) {
			if (arrow.id == id) {
				arrow.setSourceAndTarget(card(sourceID), card(targetID), new Color(r, g, b));
			}
		}
	}
	[RPC] public void clearOnClientZoomCard() { if (!fromMaster("clearOnClientZoomCard")) ((ZoomCard)FindObjectOfType(typeof(ZoomCard))).Clear(); }
	// The client's window to produce resources: from its own pool tokens and bonus, as the master's is
	[RPC]
	public void setActivateWindowPlayerGUI(bool activation) {
		if (fromMaster("setActivateWindowPlayerGUI", activation)) return;
		PlayerGUI g = gui();
		g.activateWindow = activation;
		g.maxEssenceToActivate = g.poolTokensPlayer2 + g.productionBonusPlayer2;
		g.activateSlider = g.maxEssenceToActivate;
	}
	[RPC]
	public void setProductionBonusPlayerGUI(int bonus, bool firstPlayer) {
		if (fromMaster("setProductionBonusPlayerGUI", bonus, firstPlayer)) return;
		if (firstPlayer) gui().productionBonusPlayer1 = bonus; else gui().productionBonusPlayer2 = bonus;
	}
	[RPC]
	public void clientAddPoolTokenPlayerGUI(bool firstPlayer) {
		if (fromMaster("clientAddPoolTokenPlayerGUI", firstPlayer)) return;
		if (firstPlayer) gui().poolTokensPlayer1++; else gui().poolTokensPlayer2++;
	}
	[RPC] public void setPlayerMayCancelPlayerGUI(bool value) { if (!fromMaster("setPlayerMayCancelPlayerGUI", value)) gui().playerMayCancel = value; }
	[RPC] public void allowClientToPassPlayerGUI() { if (!fromMaster("allowClientToPassPlayerGUI")) gui().clientMayPass = true; }
	// The master's second player is the client's own, shown first on its screen
	[RPC]
	public void animateSparkPlayersAvatar(bool secondPlayer, bool animated) {
		if (fromMaster("animateSparkPlayersAvatar", secondPlayer, animated)) return;
		if (secondPlayer) avatars().firstPlayerSpark.animated = animated; else avatars().secondPlayerSpark.animated = animated;
	}
	[RPC] public void setDiscardingCardsPlayersAvatar(bool discarding) { if (!fromMaster("setDiscardingCardsPlayersAvatar", discarding)) avatars().discardingCards = discarding; }

	// Client to master: what the client's player does, done on the master for the second player as its own clicks are
	[RPC]
	public void choosenFront(int cardID) {
		if (fromClient("choosenFront", cardID)) return;
		SmartPlayer p = clientPlayer();
		Card c = card(cardID);
		if (c.clientCanBeChoosen && !p.invoking && !p.opponent.invoking) {
			c.setCanBeChoosen(false, false);
			p.actionWaitingForChoosing.addChoosenCard(c);
		}
	}
	[RPC]
	public void targetedFront(int cardID) {
		if (fromClient("targetedFront", cardID)) return;
		SmartPlayer p = clientPlayer();
		if (card(cardID).clientCanBeTargeted && !p.invoking && !p.opponent.invoking) {
			p.getActionWaitingForTarget().setTarget(card(cardID));
		}
	}
	[RPC]
	public void triggeredFront(int cardID) {
		if (fromClient("triggeredFront", cardID)) return;
		SmartPlayer p = clientPlayer();
		Card c = card(cardID);
		if (c.clientCanBeTriggered && !p.invoking && !p.opponent.invoking && TurnHelper.triggerInitiative == TurnHelper.Turn.SECONDPLAYERTURN) {
			c.clearTriggerableAbilities(false);
			TriggerAbilityAction action = new TriggerAbilityAction(p);
			c.setCanBeTriggered(false, false);
			action.perform(c);
		}
	}
	[RPC]
	public void selectedFront(int cardID, bool keepInitiative) {
		if (fromClient("selectedFront", cardID, keepInitiative)) return;
		SmartPlayer p = clientPlayer();
		Card c = card(cardID);
		if (c.clientCanBeSelected && !p.invoking && !p.opponent.invoking && c.applicableActionsPlayer2.Count > 0) {
			p.timerStopped = true;
			p.actions[c.applicableActionsPlayer2[0]].keepInitiative = keepInitiative;
			p.actions[c.applicableActionsPlayer2[0]].perform(c);
		}
	}
	[RPC]
	public void getTargetedBack(int cardID) {
		if (fromClient("getTargetedBack", cardID)) return;
		if (card(cardID).clientCanBeTargeted) {
			clientPlayer().getActionWaitingForTarget().setTarget(card(cardID));
		}
	}
	[RPC]
	public void getSelectedBack(int cardID, bool pumpUp) {
		if (fromClient("getSelectedBack", cardID, pumpUp)) return;
		Card c = card(cardID);
		if (c.clientCanBeSelected && c.applicableActionsPlayer2.Count > 0) {
			clientPlayer().actions[c.applicableActionsPlayer2[0]].keepInitiative = pumpUp;
			clientPlayer().actions[c.applicableActionsPlayer2[0]].perform(c);
		}
	}
	[RPC]
	public void performActivatedAbilityZoomCard(int cardID, int ability, bool keepInitiative) {
		if (fromClient("performActivatedAbilityZoomCard", cardID, ability, keepInitiative)) return;
		SmartPlayer p = clientPlayer();
		p.timerStopped = true;
		p.activateAbilityAction.setAbility(card(cardID).getActivatedAbility(ability));
		p.activateAbilityAction.keepInitiative = keepInitiative;
		p.activateAbilityAction.perform(card(cardID));
	}
	[RPC]
	public void getCancelActionPlayerGUI() {
		if (fromClient("getCancelActionPlayerGUI")) return;
		if (clientPlayer().actionWaitingForTarget != null) {
			clientPlayer().actionWaitingForTarget.cancel(true);
		}
	}
	[RPC] public void getEnergyActivationPlayerGUI(int amount) { if (!fromClient("getEnergyActivationPlayerGUI", amount)) clientPlayer().activationAction.perform(amount); }
	[RPC] public void passFromClientPlayerGUI() { if (!fromClient("passFromClientPlayerGUI")) clientPlayer().pass(false); }
	[RPC] public void timeConsumedPlayersAvatar() { if (!fromClient("timeConsumedPlayersAvatar")) clientPlayer().timeConsumed = true; }
}
