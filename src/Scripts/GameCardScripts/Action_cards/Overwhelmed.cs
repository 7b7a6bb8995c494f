/*
 * Disrupt card that damages an enemy unit in combat when the player controls the strictly
 * highest-Force unit there. Awake classifies the card on TypeAuxCard. Start loads the printed data
 * into the Interrupt component, together with Effect objects for the play condition, the target
 * check and the damage, and UFunction scorers the AI uses for playing and targeting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Overwhelmed : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
	public List<Card.Label> labels = new List<Card.Label>();
	public string text = "Combat: If you control the unit with the highest Force present in combat, damage target enemy unit in combat.";

	public int cost = 2;
	public int fateNumber = 3;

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
		interrupt.text = this.text;
		interrupt.fateNumber = this.fateNumber;
		interrupt.printedCost = this.cost;
		interrupt.effect = new OverwhelmedEffect();
		interrupt.performingCondition = new OverwhelmedCondition();
		interrupt.targetCondition = new OverwhelmedTarget();
		interrupt.chooseTargetMessage = "TargetEnemyUnit";

		interrupt.cardName = "Overwhelmed";
		interrupt.flavor = "Crush them, destroy them, wipe them out!";
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.illustrator = "Pedro Lins";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR, Card.Info.EXPANSION, Card.Info.COMBAT_DISRUPT };
		interrupt.collectionNumber = 22;
		interrupt.selectUFunction = new SelectAbilityUtility ();
		interrupt.targetUFunction = new TargetAbilityUtility ();
	}

	private class OverwhelmedCondition : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			// Each side's highest Force starts at 0, so an empty side counts as 0. The player's
			// maximum must be strictly greater: 5 against 4 allows the play, while a 4 against 4
			// tie does not.
			if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null){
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
					return force_first > force_second;
				}else{
					return force_second > force_first;
				}
			}
			return false;
		}
	}

	private class OverwhelmedTarget : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			Location l = GameHelper.combatLocation;
			if(player.firstPlayer){
				// Only units listed on the other player's side of the combat location are valid
				// targets.
				return l.unitsHerePlayer2.Contains(target);
			}else{
				return l.unitsHerePlayer1.Contains(target);
			}
		}
	}

	private class OverwhelmedEffect : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			player.damageAction.perform(target);
			return true;
		}


	}

	private class SelectAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Plays only at PLAYINTERRUPTSSTEP5 while the player's main deck is not empty. It
			// scores 1 if any enemy unit in combat is still undamaged.
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 && player.mainDeck.Count>0 ){
				Location l = GameHelper.combatLocation;
				foreach(Unit u in l.getUnitsPlayer(!player.firstPlayer)){
					if(!u.damaged){
						return 1f;
					}
				}
			}

			return 0f;
		}
	}

	private class TargetAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Source is the candidate target. An undamaged candidate scores 1 when its cost is at
			// least the highest cost among units on player.firstPlayer's side of the combat, e.g.
			// cost 3 against a highest of 3. Damaged or cheaper candidates score 0.5.
			Unit u = (Unit)source;

			if(!u.damaged){
				int max_cost_opponent_units_in_combat = 0;
				List<Unit> units = GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer);
				foreach (Unit u_opponent in units) {
					if (u_opponent.cost > max_cost_opponent_units_in_combat) {
						max_cost_opponent_units_in_combat = u_opponent.cost;
					}
				}
				if(u.cost >= max_cost_opponent_units_in_combat){
					return 1f;
				}
			}
			return 0.5f;
		}
	}

}
