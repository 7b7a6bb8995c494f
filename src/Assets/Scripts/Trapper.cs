/*
 * Builds the Trapper ground unit, with one activated ability costing 1 energy. The three nested
 * Effects allow it only while Trapper is at a ground location. They let it target any ground unit
 * at that same place. The effect then makes the target's activated abilities appear heavily used.
 */
using UnityEngine;
using System.Collections.Generic;

public class Trapper : MonoBehaviour {
	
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
				Card.Label.SCOUT
			};
		
		groundUnit.text = "Any Phase: Spend 1 £ If this unit is at a ground area, until end of turn target unit here can't use its activated abilities.";
		
		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 2;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.NATIVES
		};
		
		ActivatedAbility ability = new ActivatedAbility(groundUnit);
		ability.printedDots = 1;
		ability.energyCost = 1;
		ability.performingCondition = new ActivatedPerforming();
		ability.targetCondition = new ActivatedTarget();
		ability.effect = new ActivatedEffect();
		ability.chooseTargetMessage = "TargetUnit";
		ability.paragraphNumber = 3;
		ability.paragraphStart = 0;
		ability.fontSize = (float) 10.5;
		
		groundUnit.addActivatedAbility(ability);
		
		groundUnit.cardName = "Trapper";
		groundUnit.illustrator = "Casey Dunn";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 53;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native - Scout";
	}
	
	private class ActivatedPerforming : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Unit unit = (Unit)source;
			
			// Checks the place before its subtype, so a unit with no place fails without
			// dereferencing null.
			return unit.place != null && unit.place.subType == Card.SubType.GROUND;
		}
	}
	
	private class ActivatedTarget : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Unit unit = (Unit)source;
			
			// There is no owner check, so friendly units, and Trapper itself, are valid targets
			// when they are ground units at the same place.
			if(target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND)
			{
				Unit groundUnit = (Unit)target;
				return groundUnit.place == unit.place;
			}
			
			return false;
		}
	}
	
	private class ActivatedEffect : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Every activated ability of the target gets 1000 added to timesPerformed. A target
			// with no activated abilities is left unchanged, and the effect still returns true.
			foreach(ActivatedAbility aAbility in target.activatedAbilities)
			{
				aAbility.timesPerformed += 1000;
			}
			return true;
		}
	}
}
