/*
 * Turns its GameObject's AirUnit component into the Bolt Thrower card. Awake copies type, subtype
 * and faction to TypeAuxCard, and Unity runs it before Start. Start fills in the unit's printed
 * values and text, then attaches one activated ability built from the nested classes. The ability
 * can be used only during a battle at the unit's place and targets an enemy air unit at that
 * place. Its effect draws destiny and, if the result beats the target's armor, caps the target's
 * skill at 0 until end of turn. The two utility classes score the ability for the AI.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeVik.Visuals;
using System;

public class BoltThrower : MonoBehaviour {

	     private AirUnit airUnit;
		
		/// <summary>
		/// Unlike type and subType, faction has no initializer, so it holds the serialized
		/// inspector value or the enum default.
		/// </summary>
		public Card.Faction faction; 
		public Card.Type type = Card.Type.UNIT;
		public Card.SubType subType = Card.SubType.AIR;


    public BoltThrower() {
       
    }//constructor
	void Awake () {
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
    void Start () {
        airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
     	airUnit.faction = faction;
        airUnit.labels = new List<Card.Label>() {  };

        airUnit.cardName = "Bolt Thrower";

        airUnit.text = "Capacity.\nCombat: Spend 1 £ Choose target enemy air unit in combat here. If @ > target's Armor, its Skill is 0 until end of turn.";
		airUnit.illustrator = "John Smith";
		airUnit.typeText = "Air Unit";
        airUnit.rarity = Card.Rarity.COMMON;
        airUnit.collectionNumber = 1;
				        
		airUnit.printedCost = 3;
        airUnit.fateNumber = 3;
        airUnit.printedForce = 3;
        airUnit.printedSkill = 1;
        airUnit.printedArmor = 4;
        airUnit.printedExtract = 0;
        airUnit.unique = false;
        airUnit.immuneToFate = false;
        airUnit.printedCapacity = 1;

		airUnit.cardInfo = new List<Card.Info>{Card.Info.AIR,Card.Info.COMBAT,Card.Info.MAGIC};

        // The ability costs 1 energy and bundles a usage condition, a target rule, an effect and
        // two utility functions, all defined below.
        ActivatedAbility activated = new ActivatedAbility(airUnit);
			activated.printedDots = 1;
        activated.energyCost = 1;
        activated.performingCondition = new ActivatedPerforming();
        activated.targetCondition = new ActivatedTarget();
        activated.effect = new ActivatedEffect();
        activated.chooseTargetMessage = "TargetEnemyAirUnit";
			activated.paragraphNumber = 3;
			activated.paragraphStart = 1;
			activated.fontSize = 10.5f;
        activated.selectUFunction = new SelectAbilityUtility();
        activated.targetUFunction = new TargetAbilityUtility();
        airUnit.addActivatedAbility(activated);
				
	}//start

    private class ActivatedPerforming : Effect {

        public ActivatedPerforming() { }//constructor

        /// <summary>
        /// Usable only while the unit's place has a battle; a unit with no place returns false.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            AirUnit unit = (AirUnit)source;
            if (unit.place != null)
                return unit.place.battleHere;
            else
                return false;

        }//resolve
    }//Performing

    private class ActivatedTarget : Effect {

        public ActivatedTarget() { }//constructor

        /// <summary>
        /// A target is valid only if another player controls it, it is an air unit, and it is at
        /// the same place as this unit.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

            if (target.player != source.player) {

                AirUnit unit = (AirUnit)source;

                if (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR) {

                    AirUnit unitTarget = (AirUnit)target;

                    return (unitTarget.place == unit.place);
                }

            }
            return false;
        }//resolve
    }//Target

    private class ActivatedEffect : Effect {

        public ActivatedEffect() { }//constructor

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The destiny result must be strictly greater than the target's armor: a draw of 4
            // against armor 4 fails, and 5 succeeds. The effect returns true either way.
            int result = player.drawDestinyAction.perform();
            AirUnit unit = (AirUnit)target;
            if (result > unit.armor) {

                unit.addStatModifier(0, Card.StatModifierType.UNIT_UEOT_SKILL_LIMIT, player.firstPlayer);
            }//succeded
            return true;
        }//resolve'
    }//Effect


    private class SelectAbilityUtility : UFunction {
        public SelectAbilityUtility() { }//constructor

        /// <summary>
        /// Returns 0.8 only in the first interrupt step, when the other player's units at the
        /// combat location have a total skill of at least 4 and at least one of them has armor of 3
        /// or less. Skills 2 and 2 with one armor of 3 give 0.8; every other case gives 0.
        /// </summary>
        public override float getUtility(SmartPlayer player, Card source) {

            Unit unit = (Unit)source;
            Location location = unit.place;
            if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP1) {

                bool weakunit = false;
                int totalSkill = 0;
                foreach (Unit current in GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer)) {
                    totalSkill += current.skill;

                    if (current.armor <= 3)
                        weakunit = true;
                } //all the values of the oposite units

                if (weakunit && totalSkill >= 4)
                    return 0.8f;
                else
                    return 0.0f;
            }
            return 0.0f;
        }//getUtility


    }//selectUtility


    private class TargetAbilityUtility : UFunction {

        public TargetAbilityUtility() { }//constructor

        /// <summary>
        /// A card whose firstPlayer flag is set scores 0.9 when its armor is 3 or less; any other
        /// card scores 0.5.
        /// </summary>
        public override float getUtility(SmartPlayer player, Card source) {
            if (source.firstPlayer) {
                Unit target = (Unit)source;

                if (target.armor <= 3)
                    return 0.9f;
                else
                    return 0.5f;
            }

            return 0.5f;
        }//getUtility
    }//targetUtility
}//BoltThrower
