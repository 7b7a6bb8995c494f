/*
 * Builds the Boarding Hooks weapon card on its Unity object. Awake tags TypeAuxCard with the
 * weapon classification, and Start fills the Weapon component and registers one activated ability
 * made of three nested Effect classes. The weapon's ability machinery calls their resolve methods:
 * one decides when the ability can be used, one filters targets, and one applies the outcome. Each
 * of them casts the weapon's attachedTo to AirUnit, which relies on the attach rules set in Start.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoardingHooks : MonoBehaviour {
	
	private Weapon weapon;
	
	/// <summary>
	/// Awake runs before any Start, so TypeAuxCard already carries the classification when other
	/// components read it during their own Start.
	/// </summary>
	void Awake () {
		GetComponent<TypeAuxCard>().type = Card.Type.WEAPON;
		GetComponent<TypeAuxCard>().subType = Card.SubType.NONE;
		GetComponent<TypeAuxCard>().faction = Card.Faction.NEUTRAL;
	}

	void Start () {
		weapon = GetComponent<Weapon>();
		
		weapon.type = Card.Type.WEAPON;
		weapon.subType = Card.SubType.NONE;
		weapon.faction = Card.Faction.NEUTRAL;
		
		weapon.labels = new List<Card.Label>{
				Card.Label.MELEE
			};
		
		// These two values restrict attachment to air units, which the nested Effects depend on
		// when they cast attachedTo to AirUnit.
		weapon.typeAttachesTo = Card.Type.UNIT;
		weapon.subtypeAttachesTo = Card.SubType.AIR;
		
		weapon.text = "Combat: Spend 1 £ Choose target enemy air unit in combat here. If @ +1 > target's Armor, damage target.";
		
		weapon.printedCost = 1;
		weapon.fateNumber = 5;
		weapon.unique = false;
		
		weapon.cardInfo = new List<Card.Info>{
			Card.Info.WEAPONS,
			Card.Info.DAMAGE
		};
		
		// The weapon, not the unit carrying it, owns the ability; the conditions and effect take
		// effect only after addActivatedAbility registers it.
		ActivatedAbility ability = new ActivatedAbility(weapon);
		ability.printedDots = 1;
		ability.energyCost = 1;
		ability.performingCondition = new ActivatedPerforming();
		ability.targetCondition = new ActivatedTarget();
		ability.effect = new ActivatedEffect();
		ability.chooseTargetMessage = "TargetEnemyAirUnit";
		ability.paragraphNumber = 3;
		ability.paragraphStart = 0;
		ability.fontSize = (float) 10.5;
		
		weapon.addActivatedAbility(ability);
		
		weapon.cardName = "Boarding Hooks";
		weapon.illustrator = "Sam Keller";
		weapon.rarity = Card.Rarity.UNCOMMON;
		weapon.collectionNumber = 63;
		
		weapon.typeText = "Weapon (Air Unit)";
		weapon.labelsText = "Melee";
		weapon.flavor = "They can be useful when boarding an enemy ship and in close combat.";
	}
	
	/// <summary>
	/// Usable only while the carrying unit is at a place whose battleHere flag is set; a unit with
	/// no place yields false.
	/// </summary>
	private class ActivatedPerforming : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Weapon weapon = (Weapon)source;
			
			AirUnit unit = (AirUnit)weapon.attachedTo;
			
			if(unit.place != null)
			{
				return unit.place.battleHere;
			}
			
			return false;
		}
	}
	
	private class ActivatedTarget : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Weapon weapon = (Weapon)source;
			
			AirUnit unit = (AirUnit)weapon.attachedTo;
			
			// A target passes only if it belongs to another player, is in play, is an air unit,
			// and shares the carrying unit's place.
			if(player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR)
			{
				AirUnit airUnit = (AirUnit)target;
				
				return unit.place == airUnit.place;
			}
			return false;
		}
	}
	
	private class ActivatedEffect : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			int draw = player.drawDestinyAction.perform();
			AirUnit airUnitTarget = (AirUnit)target;
			
			// The check is strict: a draw of 3 against armor 4 gives 4 > 4, so no damage, while
			// against armor 3 it damages. The result is true either way.
			if(draw + 1 > airUnitTarget.armor)
			{
				player.damageAction.perform(airUnitTarget);
			}
			
			return true;
		}
	}
}
