/*
 * Disrupt card, playable in any phase, that moves up to three cards from the top of the opponent's
 * main deck to their discard pile. The constructor sets the card's default values and Awake copies
 * type, subtype and faction onto TypeAuxCard. Start copies them, with the printed data, onto the
 * Interrupt component and attaches the discard effect and an AI play score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Fireball : MonoBehaviour {

	public Card.Type type;
	public Card.SubType subType;
	public Card.Faction faction;
	public List<Card.Label> labels;

	public string text;
	public int cost;
	public int fateNumber;

	Interrupt interrupt;

	public Fireball(){
		this.type = Card.Type.DISRUPT;
		this.subType = Card.SubType.DISCARD;

		this.labels = new List<Card.Label> (){Card.Label.FIRE};
		this.text = "Any Phase: Target opponent discards 3 from his main deck.";

		this.cost = 4;
		this.fateNumber = 5;
	}

	void Awake() {
		this.GetComponent<TypeAuxCard>().type = this.type;
		this.GetComponent<TypeAuxCard>().subType = this.subType;
		this.GetComponent<TypeAuxCard>().faction = this.faction;
	}

	void Start () {

		interrupt = this.GetComponent<Interrupt>();

		interrupt.labels = this.labels;
		interrupt.type = this.type;
		interrupt.subType = this.subType;
		interrupt.faction = this.faction;
		interrupt.text = this.text;
		interrupt.fateNumber = this.fateNumber;
		interrupt.printedCost = this.cost;
		interrupt.effect = new FireballEffect();
		interrupt.cardName = "Fireball";
		interrupt.flavor = "Feel the fury, test my rage! - Raekar";
		interrupt.illustrator = "Tomas Hale";
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.labelsText = "Fire";
		interrupt.rarity = Card.Rarity.RARE;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR , Card.Info.VICTORY_CONQUEST };
		interrupt.collectionNumber = 21;
		interrupt.selectUFunction = new SelectAbilityUtility ();
	}

	private class FireballEffect : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			// The loop stops after three cards or as soon as the deck is empty, so a two-card deck
			// loses two. Top is added to the discard pile before it is removed, so the same card
			// is moved.
			for(int i = 0 ; player.opponent.mainDeck.Count > 0 && i < 3; i++){
				player.opponent.discardPile.Add(player.opponent.mainDeck.Top());
				player.opponent.mainDeck.Remove(player.opponent.mainDeck.Top());
			}

			return true;
		}
	}

	private class SelectAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Is my opponent near to run out of cards?
			int opponent_deck = player.opponent.mainDeck.Count;
			int opponent_resources = player.opponent.resourcePile.Count;
			int opponent_consumed = player.opponent.consumedPile.Count;
			int opponent_hand = player.opponent.hand.Count();
			// Counts the cards left to the opponent across deck, resources, consumed pile and
			// hand. Three or fewer scores 1.
			int opponent_cards_to_win = opponent_deck + opponent_resources + opponent_consumed + opponent_hand; 
			if(opponent_cards_to_win<= 3){
				return 1;
			}

			// These casts require the player to be a SecondPlayerLogic, otherwise an
			// InvalidCastException is thrown. MIN_FORCE, MIN_SKILL and MIN_ARMOR are compared, in
			// that order, against force, skill and armor totals, and the location count needed is
			// twice N_CONQUER_AIR.
			int my_zones_needed_to_win = ((SecondPlayerLogic)player).MIN_FORCE;
			int my_forces_needed_to_win = ((SecondPlayerLogic)player).MIN_SKILL;
			int my_armor_needed_to_win = ((SecondPlayerLogic)player).MIN_ARMOR;
			int zones_needed_to_win = ((SecondPlayerLogic)player).N_CONQUER_AIR + ((SecondPlayerLogic)player).N_CONQUER_AIR;

			int opponent_zones_to_win = 0;		
			// Counts table locations where the player's own units together meet all three
			// thresholds. Enough such locations score 0.9; failing that, ten or more resources
			// score 0.7, else 0.
			foreach(Location l in player.tableLocations) {
				List<Unit> units = l.getUnitsPlayer(player.firstPlayer);
				int l_force = 0;
				int l_skill = 0;
				int l_armor = 0;
				foreach(Unit u in units) {
					l_force += u.force;
					l_skill += u.skill;
					l_armor += u.armor;
				}
				if(l_force >= my_zones_needed_to_win && l_skill >= my_forces_needed_to_win && l_armor >= my_armor_needed_to_win){
					opponent_zones_to_win ++;
				}
			}
			if(opponent_zones_to_win >= zones_needed_to_win){
				return 0.9f;
			}

			if(player.resourcePile.Count>= 10){
				return 0.7f;
			}
			return 0f;
		}
	}
}
