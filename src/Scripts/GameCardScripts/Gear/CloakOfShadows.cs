/*
 * Gear card for units whose activated ability, at no energy cost, returns the unit it is attached
 * to to its owner's hand. Awake classifies the card on TypeAuxCard. Start fills the Gear component
 * and registers one ActivatedAbility that carries the effect and an AI score.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CloakOfShadows : MonoBehaviour {

	public Card.Faction faction;

	public Card.Type type = Card.Type.GEAR;
	public Card.SubType subType = Card.SubType.NONE;

	Gear gear;

	// Use this for initialization
	void Awake(){
		this.GetComponent<TypeAuxCard>().type = this.type;
		this.GetComponent<TypeAuxCard>().subType = this.subType;
		this.GetComponent<TypeAuxCard>().faction = this.faction;
	}

	// Use this for initialization
	void Start () {
		gear = this.GetComponent<Gear>();

		gear.type = this.type;
		gear.subType = this.subType;
		gear.faction = this.faction;

		gear.labels = new List<Card.Label>() { Card.Label.ENCHANTMENT, Card.Label.SHADOW };
		gear.typeAttachesTo = Card.Type.UNIT;
		gear.cardName = "Cloak of shadows";
		gear.text = "Any Phase: Spend 0 £ Return this unit to its owner's hand.";
		gear.typeText = "Gear (Unit)";
		gear.labelsText = "Enchantment - Shadow";
		gear.rarity = Card.Rarity.RARE;
		gear.cardInfo = new List<Card.Info>() { Card.Info.AETHERCRAFTERS };
		gear.collectionNumber = 29;
		gear.illustrator = "Ramon Estel";
		gear.flavor = "The Technocrats are fools.";
		gear.printedCost = 0;
		gear.fateNumber = 3;
		gear.unique = false;

		ActivatedAbility  a = new ActivatedAbility(gear);
		a.printedDots = 1;
		a.energyCost = 0;
		a.effect = new ActivatedEffect();
		a.paragraphNumber = 2;
		a.paragraphStart = 0;
		a.fontSize = 10.5f;
		a.selectUFunction = new SelectAbilityUtility();

		gear.addActivatedAbility(a);
	}

	private class ActivatedEffect : Effect {
		public override bool resolve(SmartPlayer player,Card source,Card target,Action action,bool checking){
			
			Gear gear = (Gear)source;
			// The gear is the source, so the unit returned is whatever it is attached to when the
			// ability resolves.
			gear.attachedTo.returnToItsOwnerHand();

			return true;
		}
	}

	private class SelectAbilityUtility : UFunction {
		public override float getUtility(SmartPlayer player, Card source){

			Gear gear = (Gear)source;
			// The gear must be attached to a Unit for this cast.
			Unit unit = (Unit)gear.attachedTo;

			// At PLAYINTERRUPTSSTEP5 a damaged carrier scores 1 regardless of the battle state.
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 && unit.damaged){
				return 1f;			
			}
			// Evaluate if the unit is at losing state or neutral
			if(TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP3 || TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5){
				if(unit.place == GameHelper.combatLocation){ // be sure that the unit is in the combat
					Location l = GameHelper.combatLocation;
					// For each side it takes the battle panel fate, feeds it into the Force
					// figure, and feeds that into the casualties figure against the other side. If
					// the player's side shows more casualties and the carrier is the player's only
					// unit in combat, it scores 1; anything else ends at 0.
					int force_player_pl1 = l.getBattlePanelFate(true);
					int force_player_pl2 = l.getBattlePanelFate(false);
					int battle_panel_pl1 = l.getBattlePanelForce(true,force_player_pl1);
					int battle_panel_pl2 = l.getBattlePanelForce(false,force_player_pl2);
					int battle_casualties_pl1 = l.getBattlePanelCasualties(true,battle_panel_pl1, battle_panel_pl2);
					int battle_casualties_pl2 = l.getBattlePanelCasualties(false,battle_panel_pl2, battle_panel_pl1);
					if((player.firstPlayer ? battle_casualties_pl1 > battle_casualties_pl2 : battle_casualties_pl2 > battle_casualties_pl1) && l.getUnitsPlayer(player.firstPlayer).Count==1){ // We are losing and we are alone in the combat
						return 1f;
					}
				}
			}
			return 0f;
		}
	}

}
