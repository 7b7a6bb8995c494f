/*
 * Disrupt card that, during combat, destroys a damaged enemy unit after its controller sacrifices
 * an undamaged unit of their own at the combat location. Awake copies type, subtype and faction
 * onto TypeAuxCard. Start fills the Interrupt component with the printed data and with nested
 * Effect objects for the play condition, the sacrifice cost, the target check and the resolution.
 * It also adds two UFunction scorers the AI uses to decide on playing and targeting.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class FightingFireWithFire : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;

	Interrupt interrupt;

	// Use this for initialization
	void Awake(){
		// Unity runs Awake before any Start, so TypeAuxCard is classified before Interrupt is
		// filled. If a component is missing from this GameObject, GetComponent returns null and
		// these lines throw.
		this.GetComponent<TypeAuxCard>().type = this.type;
		this.GetComponent<TypeAuxCard>().subType = this.subType;
		this.GetComponent<TypeAuxCard>().faction = this.faction;
	}

	void Start () {

		interrupt = this.GetComponent<Interrupt>();

		interrupt.type = this.type;
		interrupt.subType = this.subType;
		interrupt.faction = this.faction;

		interrupt.cardName = "Fighting fire with fire";
		interrupt.text = "Combat: As an additional cost to play this disrupt, sacrifice an undamaged unit present in combat. Destroy target damaged enemy unit in combat.";
		interrupt.flavor = "Burn this lands to the ground, purify the earth with sacred fire";
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.labelsText = "Spell";
		interrupt.illustrator = "Aldo Brenner";
		interrupt.collectionNumber = 20;
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.labels = new List<Card.Label>() { Card.Label.SPELL };
		interrupt.printedCost = 0;
		interrupt.fateNumber = 4;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR, Card.Info.STARTING };
		interrupt.performingCondition = new Performing();
		interrupt.costEffect = new Cost ();
		interrupt.targetCondition = new Target();
		interrupt.effect = new Resolve();
		interrupt.chooseTargetMessage = "TargetDamagedUnit";

		interrupt.selectUFunction = new SelectAbilityUtility ();
		interrupt.targetUFunction = new TargetAbilityUtility ();
	}

	private class Performing : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			
			// Needs an active combat step at a known location, more than one of the player's units
			// there, and at least one damaged unit on the other side.
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null){
				Location l = GameHelper.combatLocation;
				if(player.firstPlayer){
					if(GameHelper.combatLocation.unitsHerePlayer1.Count > 1){
						foreach(Unit u in l.unitsHerePlayer2){
							if(u.damaged){
								return true;
							}
						}
					}
				}else{
					if(GameHelper.combatLocation.unitsHerePlayer2.Count > 1){
						foreach(Unit u in l.unitsHerePlayer1){
							if(u.damaged){
								return true;
							}
						}
					}
				}
			}
			return false;
		}
	}

	private class Cost : Effect {

		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			if(!checking){

				// The cost works in two passes over the same action. While nothing is chosen it
				// offers the candidates through chooseCard, and a later call with choosenCards
				// filled sacrifices each chosen card. When checking is set, nothing happens and
				// true is returned.
				if(action.choosenCards.Count <= 0){
					Location l = GameHelper.combatLocation;
					List<Card> cards = new List<Card>();
					foreach(Unit u in l.getUnitsPlayer(player.firstPlayer)){
						// Ground units qualify only when undamaged and not aboard anything; other
						// units only need to be undamaged.
						if(u.subType == Card.SubType.GROUND){
							GroundUnit unit = (GroundUnit)u;
							if(unit.aboard == null && !unit.damaged){
								cards.Add(unit);
							}
						}else{
							if(!u.damaged){
								cards.Add(u);
							}
						}
					}
					string message = "FightingFireWithFire";
					action.chooseCard(cards,0,message);
				}else{
					foreach(Card c in action.choosenCards){
						player.destroyAction.performSacrifice(c);
					}
				}

			}

			return true;
		}
	}

	private class Target : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			
			// Legal targets are damaged units of the other player whose place is the combat
			// location.
			if(player != target.player && target.type == Card.Type.UNIT){
				Unit u = (Unit)target;
				if(u.damaged && u.place == GameHelper.combatLocation){
					return true;
				}
			}
			return false;
		}
	}

	private class Resolve : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			Unit u = (Unit)target;
			player.destroyAction.perform(u);

			return true;
		}
	}

	private class SelectAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){

			bool cheap_weak_unit = false;
			Location location = GameHelper.combatLocation;
			List<Unit> units_player = location.getUnitsPlayer (player.firstPlayer);
			foreach (Unit u in units_player) {
				// Scores 1 only if the player has a unit with Force ≤ 1, Skill ≤ 1 and Armor ≤ 2,
				// and the opponent has one with Force > 2, Skill ≥ 2 and Armor ≥ 2. For example,
				// own 1/1/2 against enemy 3/2/2 scores 1.
				if (u.force<=1 && u.skill <=1 && u.armor <= 2) {
					cheap_weak_unit = true;
				}
			}

			bool is_fireball_available = false;
			List<Unit> units_opponent = location.getUnitsPlayer (!player.firstPlayer);
			foreach (Unit u in units_opponent) {
				if (u.force > 2 && u.skill >= 2 && u.armor >= 2) {
					is_fireball_available = true;
				}
			}

			if (is_fireball_available && cheap_weak_unit) {
				return 1f;
			}

			return 0f;
		}
	}

	private class TargetAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){

			// Source is the candidate target. Any opposing unit with a larger Force+Skill+Armor
			// sum drops the score to 0.6, e.g. candidate 2/2/2 = 6 against 3/3/3 = 9. Otherwise a
			// candidate with attachments scores 1 and one without scores 0.8.
			Unit u = (Unit)source;
		
			foreach(Unit opponent_unit in GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer)){
				if(opponent_unit.force+opponent_unit.skill+opponent_unit.armor > u.force+u.skill+u.armor){
					return 0.6f;
				}
			}
			if(u.attachments.Count > 0 ){
				return 1f;
			}else{
				return 0.8f;
			}

		}
	}

}
