/*
 * Sets up a neutral consume disrupt that gives an enemy unit at the current combat location a
 * UNIT_UEOT_SKILL modifier of -4. Performing allows play only while a combat is under way and the
 * player has a commander at GameHelper.combatLocation. Commanders carried aboard the player's air
 * units there also count. Target accepts enemy units in play at that location, and DisruptEffect
 * applies the modifier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SuperiorStrategist : MonoBehaviour {
    private Interrupt interrupt;

    public Card.Type type = Card.Type.DISRUPT;
    public Card.SubType subType = Card.SubType.CONSUME;
    public Card.Faction faction = Card.Faction.NEUTRAL;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start () {
        interrupt = GetComponent<Interrupt>();

        interrupt.type = type;
        interrupt.subType = subType;
        interrupt.faction = faction;

        interrupt.text = "Combat: Target enemy unit at you Commander's area is Skill -4 until end of turn.";
        interrupt.labels = new List<Card.Label>();
        interrupt.printedCost = 1;
        interrupt.fateNumber = 5;

        interrupt.performingCondition = new Performing();
        interrupt.targetCondition = new Target();
        interrupt.effect = new DisruptEffect();
		
		interrupt.chooseTargetMessage = "TargetEnemyUnit";
		
		interrupt.unique = false;
		
		interrupt.cardInfo = new List<Card.Info>{ Card.Info.ICE_AGE, Card.Info.COMPASS };
        interrupt.cardName = "Superior Strategist";
		interrupt.illustrator = "Jordan Reyes";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 62;

		interrupt.typeText = "Disrupt (Consume)";
        interrupt.flavor = "They have taken the bait, counter attack now!";
    }

    private class Performing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE &&
               TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null) {
                foreach(Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)) {
                    if(unit.labels.Contains(Card.Label.COMMANDER))
                        return true;
                    // A commander may be carried by an air unit, so each of the player's air units
                    // there also has its aboardUnits searched.
                    if(unit.subType == Card.SubType.AIR) {
                        AirUnit airUnit = (AirUnit)unit;
                        foreach(GroundUnit groundUnit in airUnit.aboardUnits) {
                            if(groundUnit.labels.Contains(Card.Label.COMMANDER))
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    private class Target : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The target must be a unit in play whose player differs from this card's player.
            if(target.type == Card.Type.UNIT && target.isInPlay && target.player != source.player) {
                Unit unit = (Unit)target;
                // Air units are compared by their own place.
                if(target.subType == Card.SubType.AIR) {
                    return unit.place == GameHelper.combatLocation;
                }
                else {
                    // A ground unit with no place is taken to be aboard another unit, and that
                    // unit's place is compared instead.
                    if(unit.place != null)
                        return unit.place == GameHelper.combatLocation;
                    else {
                        GroundUnit groundUnit = (GroundUnit)unit;
                        return groundUnit.aboard.place == GameHelper.combatLocation;
                    }
                }
            }
            return false;
        }
    }

    private class DisruptEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            Unit unit = (Unit)target;

			// The -4 goes on skill as a UNIT_UEOT_SKILL modifier. For example, a unit with skill 6
			// reads 2 while the modifier applies.
			unit.addStatModifier(-4, Card.StatModifierType.UNIT_UEOT_SKILL, player.firstPlayer);

            return true;
        }
    }
}
