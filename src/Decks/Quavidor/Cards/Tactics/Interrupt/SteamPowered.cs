/*
 * Configures a disruption that produces 4 for the player when they have more than two of their
 * units at one air location. Awake copies type data to TypeAuxCard. Start fills the Interrupt,
 * including the Performing condition, the effect that calls player.Activate(4), and a utility
 * function for the automated player.
 */
using UnityEngine;
using System.Collections.Generic;

public class SteamPowered: MonoBehaviour {

	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake(){
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	// Use this for initialization
	void Start () {
		interrupt = GetComponent<Interrupt>();
		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;
		interrupt.text = "Any phase: If you control more than two air units at the same area, produce 4.";
		interrupt.labels = new List<Card.Label>{Card.Label.scout};
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new SteamPoweredEffect();
		interrupt.selectUFunction = new SelectAbilityUtility();
		
		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor,Card.Info.illustrator};
		interrupt.cardName = "Steam Powered";
		interrupt.illustrator = "Tomas Berg";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 94;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.flavor = "I love the sound of the engines, it reminds me home.";
	}
	
	private class Performing: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// Scans every location on the player's table, counting only air locations, and the
			// test is per location. Two units at each of two locations does not qualify, but three
			// at one location does.
			foreach(Location location in player.tableLocations){
				if(location.subType == Card.SubType.AIR){
					if(location.getUnitsPlayer(player.firstPlayer).Count > 2) return true;
				}
			}
			return false;
		}
	}
	
	private class SteamPoweredEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			player.Activate(4);
			return true;
		}
	}
	
	private class SelectAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Scores 1.0 only while the main deck holds more than 4 cards: 5 cards gives 1.0 and 4
			// gives 0.
			if(player.mainDeck.Count > 4) return 1.0f;
			return 0.0f;
		}
	}
}
