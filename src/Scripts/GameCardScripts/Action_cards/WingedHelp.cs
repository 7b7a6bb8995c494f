/*
 * Disrupt card that, in a ground combat, adds the Force of one of the player's air units in the
 * same flank's air area to the player's combat Force. Awake classifies the card on TypeAuxCard.
 * Start fills the Interrupt component with printed data and Effect objects for the condition, the
 * target check and the bonus. The nested Utility class scores the play from battle panel figures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class WingedHelp : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;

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

		interrupt.cardName = "Winged help";
		interrupt.text = "Combat: Target your air unit at an air area in the same flank of the current ground combat. Add target's Force to your total Force in that combat.";
		interrupt.flavor = "They move fast and extremely synchronized.";
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.illustrator = "Ramon Estel";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 25;
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 4;
		interrupt.cardInfo = new List<Card.Info>() { Card.Info.RAEKAR , Card.Info.AIR_UNITS};
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new Resolve();
		interrupt.chooseTargetMessage = "TargetYourAirUnit";
	}

	private class Performing : Effect {

		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			// Requires an active combat step at a ground location. The location is cast to Ground
			// to reach its flank's air location, where the player must have at least one unit.
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null && GameHelper.combatLocation.subType == Card.SubType.GROUND){
				Ground location = (Ground)GameHelper.combatLocation;
				return location.getAirLocationInThisFlank().getUnitsPlayer(player.firstPlayer).Count>0;
			}
			return false;
		}
	}

	private class Target : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			// Targets must be AIR units currently listed among the player's units at that air
			// location.
			if(target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR){
				Ground location = (Ground)GameHelper.combatLocation;
				AirUnit unit = (AirUnit)target;

				return location.getAirLocationInThisFlank().getUnitsPlayer(player.firstPlayer).Contains(unit);
			}
			return false;
		}
	}

	private class Resolve : Effect {

		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){

			Unit unit = (Unit)target;

			// The bonus is a modifier on the combat location itself, of type FORCEPL1 or FORCEPL2
			// for the player's side. Its value is the air unit's Force at the moment of
			// resolution.
			if(player.firstPlayer){
				GameHelper.combatLocation.addStatModifier(unit.force,Card.StatModifierType.LOCATION_CC_FORCEPL1,player.firstPlayer);
			}else{
				GameHelper.combatLocation.addStatModifier(unit.force,Card.StatModifierType.LOCATION_CC_FORCEPL2,player.firstPlayer);
			}


			return true;
		}
	}

	private class Utility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){
			// Starts at -999 so that, with no own air units, the result stays negative and the
			// score is 0. Otherwise it takes the player's battle panel lead plus the best air
			// unit's Force, minus the Armor of damaged enemy air units. For example, lead 1, air
			// Force 3 and casualties 2 give 2, scoring 0.7. Values 1 to 4 map to 0.6 to 0.9, 5 or
			// more to 1, and 0 or less to 0.
			int max_travel_force = -999;
			Ground ground_location = (Ground) GameHelper.combatLocation;
			int own_battle_panel = ground_location.getBattlePanelForce(player.firstPlayer,ground_location.getBattlePanelFate(player.firstPlayer));
			int opponent_battle_panel = ground_location.getBattlePanelForce(!player.firstPlayer,ground_location.getBattlePanelFate(!player.firstPlayer));
			int extra_own_force = own_battle_panel - opponent_battle_panel;
			List<Unit> opponent_units_in_air = ground_location.getAirLocationInThisFlank().getUnitsPlayer(!player.firstPlayer);
			int casualties = 0;
			foreach(Unit u in opponent_units_in_air){
				if(u.damaged){
					casualties+=u.armor;
				}
			}

			List<Unit> own_units_in_air = ground_location.getAirLocationInThisFlank().getUnitsPlayer(player.firstPlayer);
			foreach(Unit u in own_units_in_air){
				AirUnit air = (AirUnit) u;
				int this_travel_force = extra_own_force+air.force;
				if(this_travel_force > max_travel_force){
					max_travel_force = this_travel_force;
				}
			}
			int extra_casualties = max_travel_force-casualties;
			if(extra_casualties == 1){
				return 0.6f;
			}
			if(extra_casualties  == 2){
				return 0.7f;
			}
			if(extra_casualties  == 3){
				return 0.8f;
			}
			if(extra_casualties  == 4){
				return 0.9f;
			}
			if(extra_casualties  >= 5){
				return 1f;
			}
			return 0f;
		}
	}

}
