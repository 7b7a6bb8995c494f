/*
 * Disrupt card that gives an enemy unit in combat Force -3 and Skill -1 until end of turn,
 * provided the player has a unit with Force above 4 there. Awake classifies the card on
 * TypeAuxCard. Start loads the printed data into the Interrupt component, with Effect objects for
 * the condition, the target check and the stat change, plus an AI play score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PowerInFear : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
	public List<Card.Label> labels = new List<Card.Label>();
	public string text = "Combat: If you control a unit with Force > 4 present in combat, target enemy unit in combat is Force -3 and Skill -1 until end of the turn.";

	public int cost;
	public int fateNumber = 6;

	Interrupt interrupt;

	// Use this for initialization
	void Awake(){
		// Awake runs before Start, so the classification is on TypeAuxCard before Interrupt is
		// filled.
		this.GetComponent<TypeAuxCard>().type = this.type;
		this.GetComponent<TypeAuxCard>().subType = this.subType;
		this.GetComponent<TypeAuxCard>().faction = this.faction;
	}

	void Start () {

		interrupt = this.GetComponent<Interrupt>();

		interrupt.type = this.type;
		interrupt.subType = this.subType;
		interrupt.faction = this.faction;
		interrupt.text = this.text;
		interrupt.fateNumber = this.fateNumber;
		interrupt.printedCost = this.cost;
		interrupt.effect = new PowerInFearEffect();
		interrupt.performingCondition = new PowerInFearCondition();
		interrupt.targetCondition = new PowerInFearTarget();
		interrupt.chooseTargetMessage = "TargetUnit";
		interrupt.cardName = "Power in fear";
		interrupt.flavor = "Sometimes fear is more powerful than weapons and fire.";
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.illustrator = "Aldo Brenner";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR , Card.Info.EXPANSION };
		interrupt.collectionNumber = 23;
		interrupt.selectUFunction = new SelectAbilityUtility ();
	}

	private class PowerInFearCondition : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			// Both sides' highest Force is computed, but only the player's own maximum decides. It
			// must exceed 4, so a 5-Force unit allows the play and a 4-Force one does not.
			if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE){
				Location l = GameHelper.combatLocation;
				int force_first=0;
				int force_second =0;
				foreach(Unit u in l.unitsHerePlayer1){
					if(u.force > force_first){
						force_first = u.force;
					}
				}
				foreach(Unit u in l.unitsHerePlayer2){
					if(u.force > force_second){
						force_second = u.force;
					}
				}
				if(player.firstPlayer){
					return force_first > 4;
				}else{
					return force_second > 4;
				}
			}
			return false;
		}
	}

	private class PowerInFearTarget : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			Location l = GameHelper.combatLocation;
			if(player.firstPlayer){
				// Only units on the other player's side of the combat location qualify.
				return l.unitsHerePlayer2.Contains(target);
			}else{
				return l.unitsHerePlayer1.Contains(target);
			}
		}
	}

	private class PowerInFearEffect : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			Unit unit_target = (Unit)target;
			// Force and Skill get separate modifiers of the two UNIT_UEOT types, tagged with the
			// applying player's side.
			unit_target.addStatModifier(-3,Card.StatModifierType.UNIT_UEOT_FORCE,player.firstPlayer);
			unit_target.addStatModifier(-1,Card.StatModifierType.UNIT_UEOT_SKILL,player.firstPlayer);
			return true;
		}
	}

	private class SelectAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Scores only at PLAYINTERRUPTSSTEP4. It totals Force and Skill for each side in
			// combat and returns 1 when the opponent's Skill total is exactly 4 or their Force
			// total beats the player's (e.g. 7 against 5), otherwise 0.
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP4){
				int strength_player = 0;
				int skill_player = 0;
				int skill_opponent = 0;
				int strength_opponent = 0;
				Location l = GameHelper.combatLocation;
				foreach(Unit u in l.getUnitsPlayer(player.firstPlayer)){
					strength_player += u.force;
					skill_player += u.skill;
				}
				foreach(Unit u in l.getUnitsPlayer(!player.firstPlayer)){
					strength_opponent += u.force;
					skill_opponent += u.skill;
				}
				if(skill_opponent == 4){
					return 1;
				}
				if(strength_opponent > strength_player){
					return 1;
				}
			}
			return 0;
		} 
	}

}
