/*
 * Configures a disruption that boosts one ground unit carrying a weapon in a ground combat. Awake
 * copies type data onto TypeAuxCard, and Start fills the Interrupt with text, the Performing and
 * Target conditions, the effect and two utility functions. Performing checks whether the card can
 * be played at all, Target filters each candidate unit, and EntrenchEffect applies the bonuses to
 * the chosen unit. SelectAbilityUtility scores playing the card from the projected battle outcome,
 * and TargetAbilityUtility scores each candidate unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entrench : MonoBehaviour {

	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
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
		interrupt.text = "Combat: Target ground unit with an attached weapon in a ground combat is Force +4 and Armor +4 until end of turn.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 5;
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new EntrenchEffect();
		interrupt.chooseTargetMessage = "TargetGroundUnit";

		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor};
		interrupt.cardName = "Entrench";
		interrupt.illustrator = "Tomas Berg";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 90;
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.flavor = "Find good shooting positions! Aim! Fire!";
		
		interrupt.selectUFunction = new SelectAbilityUtility();
		interrupt.targetUFunction = new TargetAbilityUtility();
	}

	private class Performing: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null){
				// Only ground combats qualify. The card is playable if any of this player's units
				// at the combat location has at least one weapon.
				if(GameHelper.combatLocation.subType == Card.SubType.GROUND) {
					foreach(Unit unit1 in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)){
						if(unit1.getWeapons().Count > 0) return true;
					}
				}
			}
			return false;
		}
	}
	
	private class Target: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// Candidates must be ground units at the combat location that carry a weapon. The type
			// checks come before the cast, so the GroundUnit cast only runs on ground units.
			if(target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND){
				GroundUnit unit = (GroundUnit) target;
				return (unit.place == GameHelper.combatLocation && unit.getWeapons().Count > 0);
			}
			return false;
		}
	}
	
	private class EntrenchEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			GroundUnit unit = (GroundUnit) target;
			// Adds two modifiers of +4 each, one to Force and one to Armor, using the
			// until-end-of-turn stat types.
			unit.addStatModifier(4,Card.StatModifierType.UNIT_UEOT_FORCE,player.firstPlayer);
			unit.addStatModifier(4,Card.StatModifierType.UNIT_UEOT_ARMOR,player.firstPlayer);
			return true;
		}
	}
	
	private class SelectAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// The score is above zero only in PLAYINTERRUPTSSTEP3. For each side it projects fate,
			// then force from that fate, then casualties from both forces.
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP3) {
				Location place = GameHelper.combatLocation;
				int myFate = place.getBattlePanelFate(true);
				int opponentFate = place.getBattlePanelFate(false);
				int myForce = place.getBattlePanelForce(true,myFate);
				int opponentForce = place.getBattlePanelForce(false,opponentFate);
				int myCasulties = place.getBattlePanelCasualties(true,myForce,opponentForce);
				int opponentCasulties = place.getBattlePanelCasualties(false,opponentForce,myForce);
				// Order matters here. If the opponent is projected to lose more than 2, the score
				// is 0.8 even when this player also loses more than 1. For example, opponent 3 and
				// own 2 gives 0.8, while opponent 1 and own 2 gives 1.0.
				if(opponentCasulties > 2) return 0.8f;
				if(myCasulties > 1) return 1.0f;
			}
			return 0.0f;
		}
	}
	
	private class TargetAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Here source is cast to Unit and treated as the candidate. Only this player's own
			// units can score above the 0.5 fallback.
			if(source.firstPlayer == player.firstPlayer){
				Unit target = (Unit) source;
				if(!target.damaged){
					// Finds the highest cost among this player's units in combat. An undamaged
					// candidate at or above that cost scores 0.9: with costs 2, 5 and 3, maxCost
					// is 5 and only a cost-5 candidate gets 0.9. Everything else falls back to
					// 0.5.
					int maxCost = 0;
					foreach(Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)){
						if(unit.cost > maxCost) maxCost = unit.cost;
					}
					if(target.cost >= maxCost) return 0.9f;
				}
			}
			return 0.5f;
		}
	}
}
