/*
 * Builds the Shaman Initiate ground unit. The ongoing Effect shields the owner's other units at
 * its location while it is damaged at a ground area. It does this by giving each of them the
 * UNIT_IMMUNETOFATE stat modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShamanInitiate : MonoBehaviour {
	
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
				Card.Label.GODLESS,
				Card.Label.SORCERER
			};
		
		groundUnit.text = "As long as this unit is damaged and at a ground area, all your other units here are Shielded.";
		
		groundUnit.printedCost = 1;
		groundUnit.fateNumber = 1;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 1;
		groundUnit.printedExtract = 0;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.SHIELDED
		};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Shaman Initiate";
		groundUnit.illustrator = "Casey Dunn";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 52;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native - Sorcerer";
		groundUnit.flavor = "The blood is more powerful than any oath.";
	}
	
	private class Ongoing : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit unit = (GroundUnit)source;
			
			// All three conditions must hold. Being undamaged, having no place, or standing at a
			// non-ground location means no modifier is applied.
			if(unit.damaged && unit.place != null && unit.place.subType == Card.SubType.GROUND)
			{
				foreach (Unit u in unit.place.getUnitsPlayer(player.firstPlayer))
				{
					// The unit itself is skipped, so it never shields itself, and enemy units at
					// the same place are not touched.
					if (u != unit)
						u.addStatModifier(true,Card.StatModifierType.UNIT_IMMUNETOFATE,player.firstPlayer);
				}
			}
			
			return true;
		}
	}
}
