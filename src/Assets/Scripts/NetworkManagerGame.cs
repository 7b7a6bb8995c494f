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

	// The other player has left: he concedes. The rules run on the master, where he is the opponent.
	public void OnPhotonPlayerDisconnected() {
		((Table)FindObjectOfType(typeof(Table))).opponent.gameConceded = true;
	}

	// To the other player of the room, who runs the method of the same name
	private void send(string method, params object[] args) {
		if (PhotonNetwork.room != null) {
			photonView.RPC(method, PhotonTargets.Others, args);
		}
	}

	// Master to client: the cards
	public void addScriptCard(int cardID, string script, int type, int subType, int faction, bool firstPlayer, string cardName,
		string text, int printedCost, int fateNumber, int force, int skill, int armor, string typeText, string labelsText,
		int rarity, int collectionNumber, string illustrator) {
		send("addScriptCard", cardID, script, type, subType, faction, firstPlayer, cardName, text, printedCost, fateNumber,
			force, skill, armor, typeText, labelsText, rarity, collectionNumber, illustrator);
	}
	public void markCard(int cardID) { send("markCard", cardID); }
	public void unmarkCard(int cardID) { send("unmarkCard", cardID); }
	public void lightCard(int cardID) { send("lightCard", cardID); }
	public void canBeTargetedCard(int cardID, bool value) { send("canBeTargetedCard", cardID, value); }
	public void canBeSelectedCard(int cardID, bool value) { send("canBeSelectedCard", cardID, value); }
	public void canBeChoosenCard(int cardID, bool value) { send("canBeChoosenCard", cardID, value); }
	public void canBeTriggeredCard(int cardID, bool value) { send("canBeTriggeredCard", cardID, value); }
	public void addApplicableActionCard(int cardID, int index) { send("addApplicableActionCard", cardID, index); }
	public void clearApplicableActionsCard(int cardID) { send("clearApplicableActionsCard", cardID); }
	public void addActivableAbilityCard(int cardID, int index) { send("addActivableAbilityCard", cardID, index); }
	public void clearActivableAbilitiesCard(int cardID) { send("clearActivableAbilitiesCard", cardID); }
	public void addTriggerableAbilityCard(int cardID, int index) { send("addTriggerableAbilityCard", cardID, index); }
	public void clearTriggerableAbilitiesCard(int cardID) { send("clearTriggerableAbilitiesCard", cardID); }
	public void isInPlayCard(int cardID, bool value) { send("isInPlayCard", cardID, value); }
	public void emitInStackParticlesCard(int cardID) { send("emitInStackParticlesCard", cardID); }
	public void stopInStackParticlesCard(int cardID) { send("stopInStackParticlesCard", cardID); }
	public void startEmitRuneCard(int cardID, bool blue) { send("startEmitRuneCard", cardID, blue); }
	public void stopEmitRuneCard(int cardID) { send("stopEmitRuneCard", cardID); }
	public void emitBlastCard(int cardID) { send("emitBlastCard", cardID); }
	public void playWooshCard(int cardID) { send("playWooshCard", cardID); }
	public void playElectricSoundCard(int cardID) { send("playElectricSoundCard", cardID); }
	public void setPlaceCard(int cardID, int placeCardID) { send("setPlaceCard", cardID, placeCardID); }

	// Master to client: the units (placeCardID -1: no place)
	public void setCurrentPowerUnit(int cardID, int value) { send("setCurrentPowerUnit", cardID, value); }
	public void setCurrentTacticsUnit(int cardID, int value) { send("setCurrentTacticsUnit", cardID, value); }
	public void setCurrentDefenseUnit(int cardID, int value) { send("setCurrentDefenseUnit", cardID, value); }
	public void setCurrentExtractUnit(int cardID, int value) { send("setCurrentExtractUnit", cardID, value); }
	public void setCurrentTransportUnit(int cardID, int value) { send("setCurrentTransportUnit", cardID, value); }
	public void setCurrentCapacityUnit(int cardID, int value) { send("setCurrentCapacityUnit", cardID, value); }
	public void setCurrentAirCombatGroundUnit(int cardID, int value) { send("setCurrentAirCombatGroundUnit", cardID, value); }
	public void setCurrentImmuneUnit(int cardID, bool value) { send("setCurrentImmuneUnit", cardID, value); }
	public void setCurrentDamagedUnit(int cardID, bool value) { send("setCurrentDamagedUnit", cardID, value); }
	public void setPlaceUnit(int cardID, int placeCardID) { send("setPlaceUnit", cardID, placeCardID); }

	// Master to client: the screen
	public void setSourceAndTargetArrow(int id, int sourceID, int targetID, float r, float g, float b) {
		send("setSourceAndTargetArrow", id, sourceID, targetID, r, g, b);
	}
	public void clearOnClientZoomCard() { send("clearOnClientZoomCard"); }
	public void setActivateWindowPlayerGUI(bool activation) { send("setActivateWindowPlayerGUI", activation); }
	public void setProductionBonusPlayerGUI(int bonus, bool firstPlayer) { send("setProductionBonusPlayerGUI", bonus, firstPlayer); }
	public void clientAddPoolTokenPlayerGUI(bool firstPlayer) { send("clientAddPoolTokenPlayerGUI", firstPlayer); }
	public void setPlayerMayCancelPlayerGUI(bool value) { send("setPlayerMayCancelPlayerGUI", value); }
	public void allowClientToPassPlayerGUI() { send("allowClientToPassPlayerGUI"); }
	public void animateSparkPlayersAvatar(bool secondPlayer, bool animated) { send("animateSparkPlayersAvatar", secondPlayer, animated); }
	public void setDiscardingCardsPlayersAvatar(bool discarding) { send("setDiscardingCardsPlayersAvatar", discarding); }

	// Client to master: what the client's player does
	public void choosenFront(int cardID) { send("choosenFront", cardID); }
	public void targetedFront(int cardID) { send("targetedFront", cardID); }
	public void triggeredFront(int cardID) { send("triggeredFront", cardID); }
	public void selectedFront(int cardID, bool keepInitiative) { send("selectedFront", cardID, keepInitiative); }
	public void getTargetedBack(int cardID) { send("getTargetedBack", cardID); }
	public void getSelectedBack(int cardID, bool pumpUp) { send("getSelectedBack", cardID, pumpUp); }
	public void performActivatedAbilityZoomCard(int cardID, int ability, bool keepInitiative) {
		send("performActivatedAbilityZoomCard", cardID, ability, keepInitiative);
	}
	public void getCancelActionPlayerGUI() { send("getCancelActionPlayerGUI"); }
	public void getEnergyActivationPlayerGUI(int amount) { send("getEnergyActivationPlayerGUI", amount); }
	public void passFromClientPlayerGUI() { send("passFromClientPlayerGUI"); }
	public void timeConsumedPlayersAvatar() { send("timeConsumedPlayersAvatar"); }
}
