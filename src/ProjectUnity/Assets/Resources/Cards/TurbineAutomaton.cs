/*
 * Defines a Technocrat ground unit with a non-optional triggered ability that reacts to its own
 * player's activated abilities. Awake tags TypeAuxCard. Start configures GroundUnit and registers
 * a TriggerAbility tied to the ACTIVATEDABILITY action index. When such an action occurs,
 * TriggerPerformingCondition checks that the ability came from a weapon during combat at this
 * unit's place. TriggerTarget then picks an enemy ground unit there, and TriggerEffect applies
 * Skill -3.
 */
using UnityEngine;
using System.Collections.Generic;

public class TurbineAutomaton : MonoBehaviour {
	private GroundUnit groundUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}

	// Use this for initialization
	void Start () {
		groundUnit = this.GetComponent<GroundUnit>();
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		groundUnit.labels = new List<Card.Label>() {Card.Label.AUTOMATON, Card.Label.ELECTRIC};
		groundUnit.text = "After an activated ability on a weapon you control resolves, target enemy unit here is Skill -3 until end of turn.";
		groundUnit.printedCost = 4;
		groundUnit.fateNumber = 3;
		groundUnit.printedForce = 4;
		groundUnit.printedSkill = 3;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 0;		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;
		groundUnit.printedAirCombat = 0;
		groundUnit.cardInfo = new List<Card.Info>() {Card.Info.TRUE_REINFORCEMENT};
		TriggerAbility triggerAbility1 = new TriggerAbility(groundUnit);
		triggerAbility1.optional = false;
		triggerAbility1.performingCondition = new TriggerPerformingCondition();
		triggerAbility1.effect = new TriggerEffect();
		triggerAbility1.targetCondition = new TriggerTarget();
		// Attaches only to ACTIVATEDABILITY actions, and only those taken by this unit's own
		// player, because the self flag is true and the opponent flag false.
		triggerAbility1.indexActionAttachedTo = SmartPlayer.ActionIndex.ACTIVATEDABILITY;
		triggerAbility1.attachOnSelfAction = true;
		triggerAbility1.attachOnOpponentAction = false;
		triggerAbility1.delayed = false;
		triggerAbility1.energyCost = 0;
		groundUnit.triggeredAbilities.Add(triggerAbility1);
		groundUnit.cardName = "Turbine Automaton";
		groundUnit.illustrator = "-";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 666;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Automaton - Electric";
	}

	private class TriggerPerformingCondition : Effect {
		public TriggerPerformingCondition() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			// The action must be a TriggerAbilityAction whose triggeringAction is an
			// ActivateAbilityAction. Both are direct casts, so any other action type throws.
			TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
			ActivateAbilityAction activateAbilityAction = (ActivateAbilityAction)triggerAction.triggeringAction;
			GroundUnit groundUnitSource = (GroundUnit)source;
			// Fires only while the combat location is this unit's own place, and only when the
			// activated ability's source card is a weapon. Abilities on cards of any other type do
			// nothing.
			if(GameHelper.combatLocation == groundUnitSource.place)
			{
				return activateAbilityAction.source.type == Card.Type.WEAPON;
			}
			return false;
		}
	}

	private class TriggerTarget : Effect {
		public TriggerTarget() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			// A target must be an in-play ground unit of the other player; the casts below come
			// only after these checks.
			if(target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND && target.isInPlay && target.player != source.player )
			{
				GroundUnit groundUnitSource = (GroundUnit)source;
				GroundUnit groundUnitTarget = (GroundUnit)target;
				// It must also stand at the automaton's place, which the performing check has
				// already tied to the combat location.
				return groundUnitSource.place == groundUnitTarget.place;
			}
			return false;
		}
	}

	private class TriggerEffect : Effect {
		public TriggerEffect() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			GroundUnit groundUnitTarget = (GroundUnit)target;
			// A negative amount: the modifier lowers skill by 3, so a target with skill 3 would
			// drop to 0 under it.
			groundUnitTarget.addStatModifier(-3,Card.StatModifierType.UNIT_UEOT_SKILL,player.firstPlayer);
			return true;
		}
	}
}
