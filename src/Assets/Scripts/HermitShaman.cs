/*
 * Builds the Hermit Shaman ground unit. The public type fields are copied into TypeAuxCard during
 * Awake and into the GroundUnit during Start, together with its printed stats. Start also installs
 * an ongoing Effect that recalculates a Force bonus from the enemy units sharing the unit's
 * location.
 */
using UnityEngine;
using System.Collections.Generic;

public class HermitShaman : MonoBehaviour {
	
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
		
		groundUnit.text = "While this unit is at a ground area, this unit is Force +2 for each enemy unit here with Extract.";
		
		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 3;
		groundUnit.printedForce = 2;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 0;
		groundUnit.printedAirCombat = 0;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.NATIVES,
			Card.Info.SORCERER
		};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Hermit Shaman";
		groundUnit.illustrator = "Alex Morrow";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 47;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native - Sorcerer";
		groundUnit.flavor = "Nearly as old as the same Uclao, the shaman can see the future through his blinded eyes.";
	}
	
	private class Ongoing : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit unit = (GroundUnit)source;
			
			// A unit with no place gets no bonus, but the effect still reports success.
			if(unit.place != null)
			{
				Location place = unit.place;
			
				int bonus = 0;
				// The enemy side is the player whose firstPlayer flag differs from the owner's.
				// Every such unit with extract above zero adds 2, so enemies with extract 1, 0 and
				// 2 give Force +4.
				foreach(Unit u in place.getUnitsPlayer(!player.firstPlayer))
				{
					if(u.extract > 0)
					{
						bonus += 2;
					}
				}
			
				// A zero bonus adds no modifier at all. The modifier is keyed to the owning
				// player's firstPlayer flag.
				if(bonus > 0)
				{
					unit.addStatModifier(bonus,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
				}
			}
			
			return true;
		}
	}
}
