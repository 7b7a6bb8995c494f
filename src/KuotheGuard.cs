/*
 * Defines an air unit whose one activated ability, during combat, sacrifices the unit to undamage
 * a damaged Ancient One at its area. Start fills the AirUnit component's stats and text, builds an
 * ActivatedAbility from nested Effect and UFunction classes, and registers it with
 * addActivatedAbility. ActivatedPerforming decides whether the ability can be used, and
 * ActivatedCost pays by sacrifice. ActivatedTargetCondition tests a chosen target, and
 * ActivatedEffect undamages it and reorganizes the discard pile.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class KuotheGuard : MonoBehaviour
{
	private AirUnit airUnit;
	
	public KuotheGuard ()
	{
	}

	void Awake(){
		
		GetComponent<TypeAuxCard> ().type = Card.Type.UNIT;
		GetComponent<TypeAuxCard> ().subType = Card.SubType.AIR;
		GetComponent<TypeAuxCard> ().faction = Card.Faction.DRACONIAN;
	}
	
	void Start ()
	{
		airUnit = GetComponent<AirUnit> ();
		
		airUnit.type = Card.Type.UNIT;
		airUnit.subType = Card.SubType.AIR;
		airUnit.faction = Card.Faction.DRACONIAN;
		airUnit.labels = new List<Card.Label>(new Card.Label[] {Card.Label.YOUNGONE});
		airUnit.cardName = "Kuothe Guard";
		airUnit.text = "Capacity.\nCombat: Sacrifice this unit £ Undamage target damaged Ancient One here.";
		airUnit.flavor = "Life is just a little step in the Draconian destiny";
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Young One";
		airUnit.illustrator = "Jordan Hale";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 4;
		
		airUnit.printedCost = 2;
		airUnit.fateNumber = 5;
		
		airUnit.printedForce = 2;
		airUnit.printedSkill = 2;
		airUnit.printedArmor = 3;
		airUnit.printedExtract = 0;
		airUnit.printedCapacity = 1;
		airUnit.unique = false;
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.CAPACITY,Card.Info.NAME,Card.Info.COMBAT,Card.Info.UNDAMAGE});
		
		ActivatedAbility ability = new ActivatedAbility (airUnit);
		
		ability.printedDots = 1;
		ability.energyCost = 0;
		ability.performingCondition = new ActivatedPerforming ();
		ability.cost = new ActivatedCost ();
		ability.effect = new ActivatedEffect ();
		ability.targetCondition = new ActivatedTargetCondition ();
		ability.paragraphNumber = 2;
		ability.fontSize = 10.5f;
		ability.paragraphStart = 1;
		ability.selectUFunction = new SelectAbilityUtility();
		ability.targetUFunction = new TargetAbilityUtility();
		
		// Registration comes last, after every field of the ability has been set.
		airUnit.addActivatedAbility (ability);
		
	}
	
	private class ActivatedPerforming : Effect
	{
		public ActivatedPerforming ()
		{
            
		}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			
			// Only the combat phase is checked. Any damaged Ancient One among the owner's units at
			// this unit's area makes the ability usable.
			if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE) {
				AirUnit self = (AirUnit) source;
				foreach (AirUnit u in self.place.getUnitsPlayer(player.firstPlayer)){
					if (u.damaged && u.labels.Contains(Card.Label.ANCIENTONE)){
						return true;
					}
				}
			}
			return false;
		}
		
	}
	
	private class ActivatedCost : Effect{
		public ActivatedCost(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			
			// A checking call reports the cost as payable without side effects; a real call
			// sacrifices the source itself.
			if (checking) 
				return true;
			
			player.destroyAction.performSacrifice(source);
			
			return true;
		}
		
	}
	
	private class ActivatedTargetCondition : Effect
	{
		
		public ActivatedTargetCondition(){}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// With no target yet on the action, a target must be an air unit at the same area that
			// is a damaged Ancient One. Once action.target is set, only the label and the damage
			// are rechecked, with no area or subtype test.
			if (action.target == null) {
				AirUnit self = (AirUnit) source;
				if (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR){
				AirUnit u = (AirUnit) target;
				return (u.place == self.place && u.labels.Contains(Card.Label.ANCIENTONE) && u.damaged);
				}
				return false;
			}
			else {
				Unit u = (Unit) target;
				return (u.labels.Contains(Card.Label.ANCIENTONE) && u.damaged);
			}

		}
		
	}
	
	private class ActivatedEffect : Effect
	{
		public ActivatedEffect(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
            Unit u = (Unit)target;
            u.undamage();
            player.discardPile.enforceOrganize();
			return true;
		}
		
	}
	
	private class SelectAbilityUtility : UFunction {
		public SelectAbilityUtility(){}
		
		public override float getUtility(SmartPlayer player, Card source){
			Unit self = (Unit) source;
			// Scores only in combat step PLAYINTERRUPTSSTEP5: 1 for a unit with no attachments,
			// 0.9 when it carries attachments, and 0 at any other step.
			if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5){
				if (self.attachments.Count > 0)
					return 0.9f;
				else
					return 1f;
			}
			
			return 0f;
		}
		
	}
	
	private class TargetAbilityUtility : UFunction{
		public TargetAbilityUtility(){}
		
		public override float getUtility (SmartPlayer player, Card source)
		{
			// Every target gets the same score.
			return 1f;
		}
		
	}
	
}
