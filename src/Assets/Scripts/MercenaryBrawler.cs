/*
 * Builds the Mercenary Brawler ground unit. Awake and Start copy its classification into
 * TypeAuxCard and the GroundUnit, and Start sets its printed values. An ongoing Effect adds Force
 * equal to the number of enemy units at the same ground location.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryBrawler : MonoBehaviour {
	
	private GroundUnit groundUnit;
	
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	void Awake () {
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start () {
		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>{
				Card.Label.MERCENARY,
				Card.Label.WARRIOR
			};
		
		groundUnit.text = "While this unit is at a ground area, it is Force +1 for each enemy unit here.";
		
		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 3;
		groundUnit.printedArmor = 2;
		groundUnit.printedExtract = 0;
		groundUnit.printedAirCombat = 0;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.NATIVES
		};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Mercenary Brawler";
		groundUnit.illustrator = "Jordan Pike";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 49;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Mercenary - Warrior";
		groundUnit.flavor = "Don't make eye contact with a drunk mercenary unless you don't care about your teeth.";
	}
	
	private class Ongoing : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit unit = (GroundUnit)source;
			
			// Both checks are needed: a unit with no place, or one at a non-ground location, gets
			// nothing.
			if(unit.place != null && unit.place.subType == Card.SubType.GROUND)
			{
				// Counts every unit listed for the other player at this place. Two enemies give
				// Force +2, and none still calls addStatModifier with 0.
				int enemies = unit.place.getUnitsPlayer(!player.firstPlayer).Count;
				unit.addStatModifier(enemies,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
			}
			
			return true;
		}
	}
}
