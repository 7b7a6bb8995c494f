/*
 * Disrupt card that cancels a pending drain action during the extraction phase when the player's
 * units in play have more total Force than the opponent's. Awake classifies the card on
 * TypeAuxCard. Start loads the printed data into the Interrupt component with Effect objects for
 * the play condition, the target check and the cancel.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Supremacy : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;

	Interrupt interrupt;

	// Use this for initialization
	void Awake(){
		this.GetComponent<TypeAuxCard>().type = this.type;
		this.GetComponent<TypeAuxCard>().subType = this.subType;
		this.GetComponent<TypeAuxCard>().faction = this.faction;
	}

	void Start () {

		interrupt = this.GetComponent<Interrupt>();

		interrupt.type = this.type;
		interrupt.subType = this.subType;
		interrupt.faction = this.faction;

		interrupt.cardName = "Supremacy";
		interrupt.text = "Any Phase: You may only play this disrupt if the total force of your units is higher than your opponent's total. Cancel taget extraction.";
		interrupt.flavor = "Where are those bloody zeppelins? We need them right now! - Cyrus McCormick";
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.illustrator = "Erik Dunmore";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 24;
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR };
		interrupt.performingCondition = new SupremacyPerforming();
		interrupt.targetCondition = new SupremacyTarget();
		interrupt.effect = new SupremacyEffect();
	}

	private class SupremacyPerforming : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			int player_forces = 0;
			int opponent_forces = 0;

			bool check_extraction = false;
			// Playable only in the extraction phase while the player's stack holds an action whose
			// exact runtime type is DrainAction; subclasses do not match. The Force of every unit
			// in play is then summed per side and the player's must be strictly higher, so equal
			// totals fail.
			if(TurnHelper.phase == TurnHelper.Phase.EXTRACTIONPHASE){
				foreach(Action act in player.stack.actions){
					if(act.GetType() == typeof(DrainAction)){
						check_extraction = true;
						break;
					}
				}
				if(check_extraction){
					foreach(Card u in player.cardsInPlay){
						if(u.type == Card.Type.UNIT){
							Unit unit = (Unit)u;
							player_forces += unit.force;
						}
					}
					foreach(Card u in player.opponent.cardsInPlay){
						if(u.type == Card.Type.UNIT){
							Unit unit = (Unit)u;
							opponent_forces += unit.force;
						}
					}
					return player_forces > opponent_forces;
				}
			}
			return false;
		}
	}

	private class SupremacyTarget : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			// A valid target is any card whose pending action is exactly a DrainAction.
			if(target.pendingAction != null && target.pendingAction.GetType() == typeof(DrainAction)){
				return true;
			}
			return false;
		}
	}

	private class SupremacyEffect : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			// Relies on the target check having found a pending action on this card.
			target.pendingAction.cancel(false);
			return true;
		}

	}

	private class Utility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Reads the attrition at the source of the player's sufferAttritionAction, which must
			// be a Location for the cast. It scores 1 at 2 or more, else 0.
			int attrition = ((Location)player.sufferAttritionAction.source).getAttrition(player.firstPlayer);
			if(attrition >= 2){
				return 1f;
			}
			return 0f;
		}

	}

}
