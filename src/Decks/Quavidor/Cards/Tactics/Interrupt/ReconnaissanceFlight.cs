/*
 * Configures a scout-labelled disruption with a printed cost of 1; Start sets no play condition or
 * utility functions for it. When resolved, ReconnaissanceEffect moves up to two random cards from
 * the opponent's hand to the opponent's consumed pile.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ReconnaissanceFlight : MonoBehaviour {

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
		interrupt.text = "Any phase: Your opponent put two cards at random from his hand on top of his consumed pile";
		interrupt.labels = new List<Card.Label>{Card.Label.scout};
		interrupt.printedCost = 1;
		interrupt.fateNumber = 3;
		interrupt.effect = new ReconnaissanceEffect();
		
		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor};
		interrupt.cardName = "Reconnaissance Flight";
		interrupt.illustrator = "Tomas Berg";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 92;
		interrupt.typeText = "Disrupt (Discard)"; 
		interrupt.labelsText = "Scout"; 
		interrupt.flavor = "A good pair of binoculars and a Zepplin allow you to discover interesting things.";
	}
	
	private class ReconnaissanceEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// The loop runs twice and re-checks the hand each time. A hand of one card loses only
			// that card, and an empty hand is left as it is.
			for(int i=0; i < 2;i++){
				if(player.opponent.hand.Count() > 0){
					// Random.Range with int arguments excludes the upper bound, so x is a valid
					// index from 0 to Count-1. The card is added to the pile before it is removed,
					// so hand[x] still refers to it.
					int x = Random.Range(0, player.opponent.hand.Count());
					player.opponent.consumedPile.Add(player.opponent.hand[x]);
					player.opponent.hand.Remove(player.opponent.hand[x]);
				}
			}
			return true;
		}
	}
}
