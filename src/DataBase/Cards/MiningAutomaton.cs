/*
 * Sets up a non-unique ground unit with a 1-energy combat ability that lowers an enemy's armor.
 * Awake copies the card's classification onto TypeAuxCard. Start fills GroundUnit and registers
 * the ability together with two utility functions. Performing allows the ability only during a
 * combat step at the combat location. Target accepts an enemy ground unit at the same place, and
 * the effect gives that unit Armor -2 until end of turn. SelectAbilityUtility decides whether the
 * ability is worth using, and TargetAbilityUtility ranks candidate targets.
 */
using UnityEngine;
using System.Collections.Generic;

public class MiningAutomaton : MonoBehaviour
{
	//3/4/2/4
	//Automaton-Electric
	//Combat: Spend 1 £
	//Target enemy unit in a ground combat here is Armor -2 until end of turn.
	
	//The brand new X.101 model will dig into the deepest heart of this land 
	//to extract its precious resources. - Cyrus McCormick
	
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
		{Card.Label.AUTOMATON, Card.Label.ELECTRIC};
		
		groundUnit.text = "Combat: Spend 1 £ " +
			"Target enemy unit in a ground combat here is Armor -2 until end of turn.";
		
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 3;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;
		
		groundUnit.printedAirCombat = 0;
		
		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR};
		
		ActivatedAbility activated = new ActivatedAbility(groundUnit);
		activated.printedDots = 1;
		activated.energyCost = 1;
		activated.performingCondition = new Performing();
		activated.targetCondition = new Target();
		activated.effect = new ActivatedEffect();
		
		activated.paragraphNumber = 2;
		activated.paragraphStart = 0;
		activated.fontSize = 10.5f;

		activated.selectUFunction = new SelectAbilityUtility();
		activated.targetUFunction = new TargetAbilityUtility();
		
		groundUnit.addActivatedAbility(activated);
		
		groundUnit.cardName = "Mining Automaton";
		groundUnit.illustrator = "Jordi Castellar";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 86;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Automaton - Electric";
		groundUnit.flavor = "The brand new X.101 model will dig into the deepest heart of this land to extract its precious resources. - Cyrus McCormick";
	}
	
	class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			Unit myUnit = (Unit) source;
			// The ability is usable whenever any combat step is under way (not NONE) and this unit
			// stands at the location where combat is being fought.
			if(TurnHelper.combatStep != TurnHelper.CombatStep.NONE && myUnit.place == GameHelper.combatLocation)
			{
				return true;
			}
			return false;
		}
	}
	
	class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// The target must belong to the other player, be a ground unit, and share this unit's
			// place. The casts to Unit happen only after the type check passes.
			if(target.player != source.player && target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND)
			{
				Unit myUnit = (Unit) source;
				Unit enemyUnit = (Unit) target;
				if(myUnit.place == enemyUnit.place)
				{
					return true;
				}
			}
			return false;
		}
	}

	class ActivatedEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			Unit unit = (Unit)target;
			// The modifier is recorded under the owner's side and uses an until-end-of-turn armor
			// type.
			unit.addStatModifier(-2, Card.StatModifierType.UNIT_UEOT_ARMOR, player.firstPlayer);
			return true;
		}
	}

	class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			//En combate ataco con mucha fuerza y no le he hecho nada, lo utilizo
			if(TurnHelper.combatStep == TurnHelper.CombatStep.ATTACK)
			{
				int skill = 0;
				int force = 0;

				int mySkill = 0;
				int myForce = 0;

				Unit me = (Unit)source;

				foreach(Unit unit in me.place.getUnitsPlayer(player.firstPlayer))
				{
					// This early return gives 1 as soon as any friendly unit here has a weapon and
					// the resource pile has at least 2 cards. It runs inside the summing loop, so
					// the totals may be only partly built when it fires.
					if(unit.getWeapons().Count > 0 && player.resourcePile.Count > 1)
					{
						return 1f;
					}
					myForce += unit.force;
					mySkill += unit.skill;
				}

				foreach(Unit unit in me.place.getUnitsPlayer(!player.firstPlayer))
				{
					force += unit.force;
					skill += unit.skill;
				}

				// Only total friendly skill matters for the threshold. For example, skill 4 with
				// force 6 against enemy force 5 scores 1, equal force 5 against 5 scores 0.8, and
				// skill 3 falls through to 0.
				if(mySkill >= 4)
				{
					if(myForce > force)
					{
						return 1f;
					}
					return 0.8f;
				}
			}
			return 0f;
		}
	}

	class TargetAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			float result = 0.5f;

			// The card being scored arrives as source and is read as the candidate unit.
			Unit unit = (Unit)source;

			if(unit.attachments.Count > 0)
			{
				result += 0.3f;
			}

			// Higher force, skill and armor give a higher score. For example, force 3, skill 2 and
			// armor 4 with one attachment score 0.5 + 0.3 + 3 + 2 + 2 = 7.8.
			result += unit.force + unit.skill + (unit.armor/2);

			return result;
		}
	}
}
