/*
 * Configures a disruption that moves one of the player's units into the current combat. Awake
 * mirrors type data to TypeAuxCard, and Start fills the Interrupt with text, the Performing and
 * Target conditions and the move effect. The combat location's subtype decides which units count:
 * ground units for a ground combat, air units otherwise. Performing applies this rule across all
 * cards in play, Target applies it to each candidate, and FastReactionEffect hands the chosen unit
 * to the player's move action.
 */
using UnityEngine;
using System.Collections.Generic;

public class FastReaction : MonoBehaviour {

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
		interrupt.text = "Combat: Move target ground unit to a ground combat area, or target air unit to an air combat area. (You can't use Transport with this movement)";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new FastReactionEffect();
		interrupt.chooseTargetMessage = "TargetUnit";
		
		interrupt.cardInfo = new List<Card.Info>{Card.Info.flavor,Card.Info.illustrator};
		interrupt.cardName = "Fast Reaction";
		interrupt.illustrator = "Noel Quint";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 91;
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.flavor = "In battle, a swift and aggresive response is equal to victory.";
	}

	private class Performing: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null) {
				// The subtype is read once before the loop, and any subtype other than GROUND is
				// handled as air.
				Card.SubType subType = GameHelper.combatLocation.subType;
				// Returns true on the first matching unit of this player that is somewhere other
				// than the combat location. If every such unit is already there, or none exists,
				// the result is false.
				foreach(Card card in player.cardsInPlay){
					if(subType == Card.SubType.GROUND){
						if(card.type == Card.Type.UNIT && card.subType == Card.SubType.GROUND){
							GroundUnit unit = (GroundUnit) card;
							if(unit.place != GameHelper.combatLocation) return true;
						}
					} else {
						if(card.type == Card.Type.UNIT && card.subType == Card.SubType.AIR){
							Unit unit = (Unit) card;
							if(unit.place != GameHelper.combatLocation) return true;
						}
					}
				}
			}
			return false;
		}
	}
	
	
	private class Target: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			Card.SubType subType = GameHelper.combatLocation.subType;
			if(subType == Card.SubType.GROUND){
				// Besides type and place, the target must belong to the player and be in play.
				// Performing does not need these checks because it walks player.cardsInPlay.
				if(target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND && target.player == player && target.isInPlay){
					GroundUnit unit = (GroundUnit) target;
					if(unit.place != GameHelper.combatLocation) return true;
				}
			} else {
				if(target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR && target.player == player && target.isInPlay){
					Unit unit = (Unit) target;
					if(unit.place != GameHelper.combatLocation) return true;
				}
			}
			return false;
		}
	}
	
	
	private class FastReactionEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// The destination is always the combat location itself, and Target has already limited
			// the unit to the matching subtype.
			player.moveAction.perform(target, GameHelper.combatLocation);
			return true;
		}
	}
}
