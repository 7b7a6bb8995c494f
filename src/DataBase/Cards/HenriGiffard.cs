/*
 * Sets up a unique ground unit with printed Extract 1, Aircombat 2 and one activated ability.
 * Awake copies the card's classification onto TypeAuxCard. Start fills the sibling GroundUnit and
 * registers the ability. The ability costs 2 energy and is usable only in the summon phase while
 * the unit is aboard another unit. Its target must be an air location, and its effect moves the
 * carrying unit, not this one, to that location through the owner's move action.
 */
using UnityEngine;
using System.Collections.Generic;

public class HenriGiffard : MonoBehaviour
{
	//3/3/3/4
	//Inventor-Pilot
	//Unique. Extract 1. Aircombat 2. 
	//Summon: Spend 2 Move air unit this unit is aboard to target air area.
	//(You can't use transport with this movement)
	
	GroundUnit groundUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake () 
	{
		gameObject.GetComponent<TypeAuxCard>().type = type;
		gameObject.GetComponent<TypeAuxCard>().subType = subType;
		gameObject.GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{
		
		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		//Labels
		groundUnit.labels = new List<Card.Label> 
		{Card.Label.INVENTOR, Card.Label.PILOT};
		
		groundUnit.text = "Unique. Extract 1. Aircombat 2.\nSummon: Spend 2 £ " +
			"Move air unit this unit is aboard to target air area. (You can't use transport with this movement)";
		
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 1;
		groundUnit.printedForce = 3;
		groundUnit.printedSkill = 3;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 1;

		groundUnit.unique = true;
		groundUnit.immuneToFate = false;

		// Printed Aircombat 2 is stored separately from the other printed stats.
		groundUnit.printedAirCombat = 2;
		
		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.SHEILDED, Card.Info.ABILITY_CHANGE, Card.Info.AIR, Card.Info.ENFORCE_CONDITION};
		
		ActivatedAbility activated = new ActivatedAbility(groundUnit);
		activated.printedDots = 1;
		activated.energyCost = 2;
		activated.performingCondition = new Performing();
		// Target restricts the chosen card to an air location. Performing decides whether the
		// ability can be started at all.
		activated.targetCondition = new Target();
		activated.effect = new ActivatedEffect();
		
		activated.paragraphNumber = 3;
		activated.paragraphStart = 1;
		activated.fontSize = 11;
		
		groundUnit.addActivatedAbility(activated);
		
		groundUnit.cardName = "Henri Giffard";
		groundUnit.illustrator = "Mateo Ferrandis";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 85;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Inventor - Pilot";
		
		// This second assignment replaces the list set above, so the final cardInfo holds only
		// DESCRIPTOR, AIR and ABILITY_CHANGE.
		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.AIR, Card.Info.ABILITY_CHANGE};
	}
	
	class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			if(TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE)
			{
				GroundUnit unit = (GroundUnit)source;
				// The aboard reference holds whatever this unit is riding. When it is null the
				// unit is not aboard anything, and the ability is not offered even in the summon
				// phase.
				return unit.aboard != null;
			}
			return false;
		}
	}
	
	class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// The target must be both a LOCATION and of AIR subtype, so ground locations and units
			// are rejected.
			return target.type == Card.Type.LOCATION && target.subType == Card.SubType.AIR;
		}
	}
	
	class ActivatedEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			GroundUnit unit = (GroundUnit)source;
			// The carrier unit.aboard is what moves, and the unit goes with it only by being
			// aboard. Performing already required aboard to be non-null.
			player.moveAction.perform(unit.aboard, target);
			return true;
		}
	}
}
