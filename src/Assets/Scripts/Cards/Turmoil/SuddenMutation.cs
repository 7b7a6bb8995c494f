/*
 * Defines a disrupt spell that, during combat, makes one of the controller's own units at the
 * combat location have force and skill equal to its armor until end of turn. The performing
 * condition requires the combat phase with an active combat step, and the target condition checks
 * ownership and location. The effect then adds until-end-of-turn modifiers for the differences.
 */
using UnityEngine;
using System.Collections.Generic;

public class SuddenMutation : MonoBehaviour
{
	public Card.Faction faction;
	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
	
	private void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	private void Start()
	{
		interrupt = GetComponent<Interrupt>();
		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;
		interrupt.labels = new List<Card.Label>{Card.Label.SPELL};
		interrupt.text = "Combat: Your target unit present in combat is Force and Skill equal to its Armor until end of turn.";
		interrupt.printedCost = 1;
		interrupt.fateNumber = 5;
		interrupt.performingCondition = new SuddenMutationPerforming();
		interrupt.targetCondition = new SuddenMutationTarget();
		interrupt.effect = new SuddenMutationEffect();
		interrupt.cardInfo = new List<Card.Info>() {Card.Info.ECLIPSE, Card.Info.WATER_LAND};
		interrupt.cardName = "Sudden Mutation";
		interrupt.illustrator = "-";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 666;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.labelsText = "Spell";
		interrupt.flavor = "Draconian warriors are as unpredictable as a raging fire.";		
	}

	private class SuddenMutationPerforming : Effect
	{		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			return TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE;
		}
	}
	
	private class SuddenMutationTarget : Effect
	{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// Only units controlled by the caster and standing at GameHelper.combatLocation are
			// valid targets.
			if (target.type == Card.Type.UNIT && target.player == player)
			{				
				Unit unit = (Unit)target;
				
				return unit.place == GameHelper.combatLocation;
			}
			return false;
		}
	}
	
	private class SuddenMutationEffect : Effect
	{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			
			Unit unit = (Unit)target;
			
			// Each modifier is the gap to armor, computed from current values: armor 5, force 3
			// and skill 7 give +2 UNIT_UEOT_FORCE and -2 UNIT_UEOT_SKILL. A stat already equal to
			// armor gets no modifier.
			if (unit.armor != unit.force)
				unit.addStatModifier(unit.armor - unit.force, Card.StatModifierType.UNIT_UEOT_FORCE, player.firstPlayer);
					
			if (unit.armor != unit.skill)
				unit.addStatModifier(unit.armor - unit.skill, Card.StatModifierType.UNIT_UEOT_SKILL, player.firstPlayer);		
			
			return true;
		}
	}	
}
