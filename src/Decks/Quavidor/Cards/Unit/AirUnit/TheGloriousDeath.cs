/*
 * Configures an air unit whose activated ability sacrifices another of the player's undamaged
 * units at its location to damage an enemy air unit there. Start sets the printed stats on the
 * AirUnit component, then builds one ActivatedAbility and wires in its condition, cost, target
 * filter, effect and two utility functions. ActivatedPerforming allows use only during a battle at
 * the unit's place. ActivatedCost asks for the sacrificed unit and then destroys it,
 * ActivatedTarget limits targets to opposing air units at the same place, and ActivatedEffect
 * damages the target. The two utility functions compare units by cost plus attachment cost to
 * decide when to use the ability and whom to hit.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheGloriousDeath : MonoBehaviour {

	private AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake(){
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	// Use this for initialization
	void Start () {
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>{Card.Label.zeppelin};
		airUnit.text = "Capacity. Transport.\nCombat: Sacrifice other undamanged air unit here £ Damage an air unit in combat here.";
		airUnit.printedCost = 4;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 4;
		airUnit.printedSkill = 2;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.printedTransport = 1;
		airUnit.unique = false;
		airUnit.immuneToFate = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.begin,Card.Info.text,Card.Info.format,Card.Info.sacrifice,Card.Info.damage};
		
		ActivatedAbility activatedAbility;
		activatedAbility = new ActivatedAbility(airUnit);
		activatedAbility.printedDots = 1;
		activatedAbility.energyCost = 0;
		activatedAbility.performingCondition = new ActivatedPerforming();
		activatedAbility.cost = new ActivatedCost();
		activatedAbility.targetCondition = new ActivatedTarget();
		activatedAbility.effect = new ActivatedEffect();
		activatedAbility.chooseTargetMessage = "TargetEnemyAirUnit";
		activatedAbility.paragraphNumber = 2;
		activatedAbility.paragraphStart = 1;
		activatedAbility.fontSize = 10.5f;
		activatedAbility.selectUFunction = new SelectAbilityUtility();
		activatedAbility.targetUFunction = new TargetAbilityUtility();
		airUnit.addActivatedAbility(activatedAbility);

		airUnit.cardName = "The Glorious Death";
		airUnit.illustrator = "Jordan Reyes";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 78;
		airUnit.typeText = "Air Unit"; 
		airUnit.labelsText = "Zeppelin";
	}

	private class ActivatedPerforming: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			AirUnit source1 = (AirUnit) source;
			bool hasUnit = false;
			// place can be null when the unit is not at a location, so it is tested before
			// battleHere. The loop then needs at least one undamaged unit of this player other
			// than this one.
			if(source1.place != null && source1.place.battleHere){
				foreach(Unit unit in source1.place.getUnitsPlayer(player.firstPlayer)){
					if(!unit.damaged && unit != source1) {
						hasUnit = true;
					}
				}
				return hasUnit;
			} else {
				return false;
			}
			
		}
	}
	
	private class ActivatedCost: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// In checking mode this only tests that the player has more than one unit at the
			// place, meaning at least one besides this unit. It does not repeat the undamaged test
			// from ActivatedPerforming.
			if(checking){
				AirUnit source1 = (AirUnit) source;
				return (source1.place.getUnitsPlayer(player.firstPlayer).Count > 1);
			} else {
				// Resolving happens in two passes. With no choices yet, it offers the undamaged
				// other units through chooseCard; when choosenCards is already filled, it destroys
				// each chosen card. Both passes return true.
				if(action.choosenCards.Count < 1) {
					AirUnit source1 = (AirUnit) source;
					Location place = source1.place;
					List<Card> cardsList = new List<Card>();
					foreach(Unit unit in place.getUnitsPlayer(player.firstPlayer)){
						if(unit != source1 && !unit.damaged) cardsList.Add(unit);
					}
					string text = "TheGloriousDeath";
					action.chooseCard(cardsList,0,text);
				} else {
					foreach(Card cardChooses in action.choosenCards) {
						player.destroyAction.perform(cardChooses);
					}
				}
				return true;
			}
		}
	}
	
	private class ActivatedTarget: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// Only cards of another player count. The type and subtype checks come before the
			// AirUnit cast, and the target must share this unit's place.
			if(target.player != source.player){
				AirUnit source1 = (AirUnit) source;
				if(target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR) {
					AirUnit cardTarget = (AirUnit) target;
					return (cardTarget.place == source1.place);
				}
			}
			return false;
		}
	}
	
	private class ActivatedEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			player.damageAction.perform(target);
			return true;
		}
	}
	
	private class SelectAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Scores only during PLAYINTERRUPTSSTEP3. A unit's value is its cost plus the cost of
			// each attachment, taken as the highest value over undamaged units on each side.
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP3) {
				Unit source1 = (Unit) source;
				int maxUnitOpponent = 0;
				int unitPlayer = 0;
				bool unitDamaged = false;
				foreach(Unit unit in source1.place.getUnitsPlayer(!player.firstPlayer)){
					if(!unit.damaged){
						// Despite its name, this flag is set when an undamaged opponent unit
						// exists; without one, the score is 0.
						unitDamaged = true;
						int x = unit.cost;
						foreach(Card attach in unit.attachments) x += attach.cost;
						if(x > maxUnitOpponent) maxUnitOpponent = x;
					}
				}
				if(!unitDamaged) return 0;
				foreach(Unit unit in source1.place.getUnitsPlayer(player.firstPlayer)){
					if(!unit.damaged){
						int x = unit.cost;
						foreach(Card attach in unit.attachments) x += attach.cost;
						if(x > unitPlayer) unitPlayer = x;
					}
				}
				// Fires only when the opponent's best unit is worth at least two more than this
				// player's best. Own 5 against 7 gives 1.0, while own 5 against 6 gives 0.
				if(unitPlayer > 0 && maxUnitOpponent > unitPlayer + 1) {
					return 1.0f;
				}
			}
			return 0.0f;
		}
	}
	
    private class TargetAbilityUtility: UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// source is the candidate target, cast to Unit. It is scored only when it is not a
			// first-player card.
			if(!source.firstPlayer){
				Unit targetUnit = (Unit) source;
				// Candidates are ranked by cost plus attachments. If any undamaged opponent unit
				// is worth more, the candidate gets 0.5, otherwise 1.0; for example, a 6 next to
				// an undamaged 8 gets 0.5.
				int targetOrder = targetUnit.cost;
				foreach(Card attach in targetUnit.attachments) targetOrder += attach.cost;
				foreach(Unit unit in targetUnit.place.getUnitsPlayer(!player.firstPlayer)){
					if(!unit.damaged){
						int order = unit.cost;
						foreach(Card attach in unit.attachments) order += attach.cost;
						if(order > targetOrder) return 0.5f;
					}
				}
				return 1.0f;
				
			}
			return 0.0f;
		}
    }
}
