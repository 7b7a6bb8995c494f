/*
 * Configures a disruption that lowers the opponent's combat fate when this player outnumbers them
 * in the current combat. Awake copies type data to TypeAuxCard, and Start fills the Interrupt with
 * text, the Performing condition, the effect and a utility function. Performing compares unit
 * counts at the combat location, and InterruptEffect applies a negative fate modifier based on the
 * player's own count.
 */
using UnityEngine;
using System.Collections.Generic;

public class SorroundThem: MonoBehaviour {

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
		interrupt.text = "Combat: You may only play this disrupt if you control more present units in the current combat than your opponent. Your opponent's combat fate in the current combat is -1 for each of your present units in that combat.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 5;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new InterruptEffect();
		interrupt.selectUFunction = new SelectAbilityUtility();

		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor,Card.Info.facsimile};
		interrupt.cardName = "Surround Them";
		interrupt.illustrator = "Marta Lind";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 93;
		interrupt.typeText = "Disrupt (Consume)";
	}

	private class Performing: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null){
				// Strictly more units are needed: 3 against 3 is not enough, but 4 against 3 is.
				return (GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer).Count > GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer).Count);
			}
			return false;
		}
	}
	
	private class InterruptEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// x is this player's unit count at the combat location, applied as -x to the other
			// side's fate stat. For example, a first player with 4 units gives player two -4.
			int x = GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer).Count;
			if(player.firstPlayer){
				GameHelper.combatLocation.addStatModifier(-x, Card.StatModifierType.LOCATION_CC_FATEPL2,player.firstPlayer);
			} else {
				GameHelper.combatLocation.addStatModifier(-x, Card.StatModifierType.LOCATION_CC_FATEPL1,player.firstPlayer);
			}
			return true;
		}
	}
	
	private class SelectAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// The score is random between 0 and 1 on each call, so whether the automated player
			// picks this card varies from call to call.
			return Random.Range(0f,1.0f);
		}
	}
}
