/*
 * Sets up a disruption card. Awake copies the inspector-set type, subtype and faction onto the
 * TypeAuxCard component, and Start fills the sibling Interrupt component with rules text, numbers
 * and three strategy objects. The Interrupt uses Performing to decide whether the card can be
 * played, DeusEffect to apply it, and SelectAbilityUtility to score it for an automated player.
 * Performing and DeusEffect both read GameHelper.combatLocation, so they depend on a combat being
 * under way.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeusExMachina : MonoBehaviour {

	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake(){
		// In Unity every Awake runs before any Start, so these three values are on TypeAuxCard
		// before any Start method runs.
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
		interrupt.text = "Combat: You may play this disruption only during a combat where you control more than three automatons present. Add @ to your total combat fate.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new DeusEffect();
		interrupt.selectUFunction = new SelectAbilityUtility();

		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor};
		interrupt.cardName = "Deus Ex Machina";
		interrupt.illustrator = "Marta Lind";
		interrupt.rarity = Card.Rarity.RARE;
		interrupt.collectionNumber = 89;
		interrupt.typeText = "Disrupt (Discard)";
	}

	private class Performing: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// The card is playable only while a combat step is active at a known location. Outside
			// combat this returns false at once.
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null){
				int counter = 0;
				// Counts units with the automaton label among this player's units at the combat
				// location. With 4 such units the counter is 4 and the check passes; with exactly
				// 3 it fails.
				foreach(Unit unit_i in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)){
					if(unit_i.labels.Contains(Card.Label.automaton)) counter++;
				}
				if(counter > 3) return true;
			}
			return false;
		}
	}
	
	private class DeusEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// Draws a destiny value and adds it as a fate modifier at the combat location. The
			// player-one or player-two fate stat is chosen by which side is playing.
			int x = player.drawDestinyAction.perform();
			if(player.firstPlayer){
				GameHelper.combatLocation.addStatModifier(x, Card.StatModifierType.LOCATION_CC_FATEPL1,player.firstPlayer);
			} else {
				GameHelper.combatLocation.addStatModifier(x, Card.StatModifierType.LOCATION_CC_FATEPL2,player.firstPlayer);
			}
			return true;
		}
	}
	
	private class SelectAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// This is a constant 1.0, so the automated player always rates this card as worth
			// playing once it is playable.
			return 1.0f;
		}
	}
}
