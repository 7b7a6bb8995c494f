/*
 * Sets up an air unit card whose activated combat ability raises its force until end of turn.
 * ActivatedPerforming allows activation only where a battle is happening. ActivatedEffect counts
 * the player's armed units in this air area and in the ground area of the same flank, then adds
 * that count as a UNIT_UEOT_FORCE modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonFly : MonoBehaviour {
	AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		
		airUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.GLIDER});
		
		airUnit.text = "Combat: Spend 1 £ Up to 3 times per turn, this unit is Force +X until end of turn, where X is the number of units with a weapon attached you control in this flank.";
		airUnit.printedCost = 2;
		airUnit.fateNumber = 4;
		airUnit.printedForce= 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.printedTransport = 0;
		
		airUnit.unique = false;
		airUnit.immuneToFate = false;
		airUnit.printedCapacity = 0;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.AIR , Card.Info.COMBAT});
		
		// first ability
		ActivatedAbility ability1 = new ActivatedAbility(airUnit);
		ability1.printedDots = 3;
		ability1.energyCost = 1;
		ability1.performingCondition = new ActivatedPerforming();
		ability1.effect = new ActivatedEffect();
		ability1.paragraphNumber = 4;
		ability1.paragraphStart = 0;
        ability1.fontSize = 10.5f; 
		airUnit.addActivatedAbility(ability1);

		airUnit.cardName = "Dragonfly";
		airUnit.illustrator = "Marta Ribes";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 107;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Glider";

	}
	
	/// <summary>
	/// Requires a place with battleHere set, so a unit with no place, or one in an area without a
	/// battle, cannot activate.
	/// </summary>
	class ActivatedPerforming : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			AirUnit au = (AirUnit)source;
			if(au.place != null && au.place.battleHere){
				return true;
			}
			
			return false;
		}
	}
	
	/// <summary>
	/// place is cast to Air, so the source must sit in an air area; ActivatedPerforming only
	/// checked that a place exists.
	/// </summary>
	class ActivatedEffect : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Unit u = (Unit)source;
			Air air = (Air)u.place;
			
			// Counts units, not weapons, so a unit with two weapons adds 1, and this unit counts
			// too if armed. Example: 1 armed unit in the air plus 2 on the flank's ground gives
			// force 3. With none, a modifier of 0 is still added.
			int force = 0;
			foreach(Unit uHere in air.getUnitsPlayer(player.firstPlayer))
			{
				if(uHere.getWeapons().Count > 0)
					force++;
			}
			foreach(Unit uHere in air.getGroundLocationInThisFlank().getUnitsPlayer(player.firstPlayer))
			{
				if(uHere.getWeapons().Count > 0)
					force++;
			}
			u.addStatModifier(force, Card.StatModifierType.UNIT_UEOT_FORCE, player.firstPlayer);
			
				
			return true;
		}
	}
}
