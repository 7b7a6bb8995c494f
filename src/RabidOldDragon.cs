/*
 * Defines a Draconian air unit whose non-optional enter-play trigger sacrifices one of its owner's
 * air units at the same area. Awake tags TypeAuxCard. Start fills the AirUnit component and sets a
 * TriggerAbility as its enterPlayTrigger. EnterPlayTargetCondition limits what may be chosen, and
 * EnterPlayEffect sacrifices it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class RabidOldDragon : MonoBehaviour
{
	private AirUnit airUnit;
	
	public RabidOldDragon ()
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
		airUnit.labels = new List<Card.Label>(new Card.Label[] {Card.Label.ANCIENTONE});
		airUnit.cardName = "Rabid Old Dragon";
		airUnit.text = "Extract 1. Capacity.\nAfter this unit enters play, sacrifice an air unit here.";
		airUnit.flavor = "Three hundred years of destruction have not calmed down his wrath - Terence Finley";
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Ancient One";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 6;
		airUnit.illustrator = "Robin Vance";
		
		airUnit.printedCost = 5;
		airUnit.fateNumber = 2;
		
		airUnit.printedForce = 8;
		airUnit.printedSkill = 2;
		airUnit.printedArmor = 7;
		airUnit.printedExtract = 1;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.CAPACITY,Card.Info.EXTRACT,Card.Info.NAME,Card.Info.COMBAT});
		
		TriggerAbility ability = new TriggerAbility (airUnit);
		ability.optional = false;
		ability.effect = new EnterPlayEffect();
		ability.targetCondition = new EnterPlayTargetCondition();
		ability.chooseTargetMessage = "SacrificeAirUnit";
		
		// The trigger is attached through enterPlayTrigger rather than addActivatedAbility.
		airUnit.enterPlayTrigger = ability;
	}
	
	private class EnterPlayTargetCondition : Effect{
		public EnterPlayTargetCondition(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			
			// Accepts any air unit owned by the source's player at the source's area. The source
			// itself passes every test, so it can be the unit chosen, while enemy air units and
			// ground units are rejected.
			if (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR && target.player == source.player){
				AirUnit self = (AirUnit) source;
				AirUnit u = (AirUnit) target;
				return (u.place == self.place);
			}
			return false;
		}
		
	}
	
	private class EnterPlayEffect : Effect{
		public EnterPlayEffect(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Passes the chosen unit to performSacrifice, not to the plain destroy call the
			// disrupt cards use.
			player.destroyAction.performSacrifice(target);
			return true;
		}
		
	}
	
	private class SelectAbilityUtility : UFunction{
		public SelectAbilityUtility(){}
		
		public override float getUtility(SmartPlayer player, Card source){
			return 1f;
		}
		
	}
	
	private class TargetAbilityUtility : UFunction{
		public TargetAbilityUtility(){}
		
		public override float getUtility (SmartPlayer player, Card source)
		{
			Unit u = (Unit) source;
			int myMinCost = 100;
			foreach (Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)) {
				if (unit.cost < myMinCost)
					myMinCost = unit.cost;
			}
			
			if (u.cost <= myMinCost)
				return 1f;
			else return 0.5f;
		}
		
	}
}
