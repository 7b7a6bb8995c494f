/*
 * Sets up a ground unit card when the game runs. Awake copies type, subtype and faction onto the
 * TypeAuxCard on the same GameObject, and Start fills the sibling GroundUnit with printed stats,
 * labels and display data, then registers one activated ability. The engine calls each part of
 * that ability through the same resolve signature: ActivatedPerforming decides when it may be
 * used, ActivatedCost checks and then pays the price, ActivatedTargetCondition filters targets,
 * and ActivatedEffect damages the chosen one. Two UFunction subclasses give the computer player
 * scores for using the ability and for picking a target.
 */
using UnityEngine;
using System.Collections.Generic;

public class FireSalamander : MonoBehaviour {
    
    public Card.Faction faction;
    private GroundUnit groundUnit;
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public string text = "Combat: Discard 2 £ You may only use this ability before the combat fate step. Damage target enemy unit in a ground combat here";
    public int cost = 2; // printed energy cost
    public int fateNumber = 4;
    public int printedPower = 2;
    public int printedTactics = 2;
    public int printedDefense = 3;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start() {
        groundUnit = GetComponent<GroundUnit>();
        groundUnit.type = type;
        groundUnit.subType = subType;
        groundUnit.faction = faction;
        groundUnit.labels = new List<Card.Label>(new Card.Label[] { Card.Label.MINDLESS, Card.Label.FORCHARTI });
        groundUnit.text = text;
        groundUnit.fateNumber = fateNumber;
        groundUnit.printedCost = cost;
        groundUnit.printedForce = printedPower;
        groundUnit.printedArmor = printedDefense;
        groundUnit.printedSkill = printedTactics;

        ActivatedAbility comstAbility = new ActivatedAbility(groundUnit);
        comstAbility.printedDots = 1;
        // energyCost stays 0 here; the 2-resource price is checked and paid by ActivatedCost
        // instead.
        comstAbility.energyCost = 0;
        comstAbility.performingCondition = new ActivatedPerforming();
        comstAbility.cost = new ActivatedCost();
        comstAbility.effect = new ActivatedEffect();
        comstAbility.targetCondition = new ActivatedTargetCondition();
        comstAbility.chooseTargetMessage = "TargetEnemyGroundUnit";
        comstAbility.paragraphNumber = 3;
        comstAbility.paragraphStart = 0;
        comstAbility.fontSize = 10.5f;
        comstAbility.selectUFunction = new SelectAbilityUtility();
        comstAbility.targetUFunction = new TargetAbilityUtility();
        groundUnit.addActivatedAbility(comstAbility);

        groundUnit.cardName = "Fire Salamander";
        groundUnit.illustrator = "Marco Delgado";
        groundUnit.rarity = Card.Rarity.COMMON;
        groundUnit.collectionNumber = 13;
        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Mindless - Fire";
        groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.FORCHARTI, Card.Info.MINDLESS, Card.Info.FIRE });
    }

    class ActivatedPerforming : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Usable only during the combat phase at PLAYINTERRUPTSSTEP1, and only if this unit
            // stands at the location where combat is being resolved; in any other phase or step it
            // returns false.
            if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP1) {
                GroundUnit unit = (GroundUnit)source;
                return unit.place != null && unit.place == GameHelper.combatLocation;
            } else return false;
        }
    }

    class ActivatedCost : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Called with checking true to test whether the player can pay, and with checking
            // false to pay. For example, 2 resources left passes and 1 fails. The paying branch
            // always reports success.
            if (checking) {
                return player.getTotalResourcesLeft() >= 2;
            } else {
                player.loseEssenceAsCost(2, LoseEnergyAction.NotFromHere.NONE, action);
                return true;
            }
        }
    }

    class ActivatedTargetCondition : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)source;
            // Accepts only ground units controlled by another player that are at this unit's
            // place; friendly units and non-ground cards are rejected.
            if (target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND && target.player != player) {
                GroundUnit grndUnit = (GroundUnit)target;
                return grndUnit.place == unit.place;
            }
            return false;
        }
    }

    class ActivatedEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            player.damageAction.perform(target);
            return true;
        }
    }
    private class SelectAbilityUtility : UFunction {
        public override float getUtility(SmartPlayer player, Card source) {
            Unit unit = (Unit)source;
            Location myLocation = unit.place;

            //getting powerful unit in combat
            int maxCost = 0;
            int opponentPower = 0;
            int opponentDefense = 0;
            int ourTactics = 0;
            int ourMaxDefense = 0;
            // Stays true only if every enemy unit in the combat is already damaged, which makes
            // the score 0 below.
            bool allEnemyUnitsDamaged = true;
            foreach (Unit enemyUnit in GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer)) {
                opponentDefense += enemyUnit.force;
                opponentPower += enemyUnit.skill;
                if (enemyUnit.printedCost > maxCost) maxCost = enemyUnit.printedCost;
                if (!enemyUnit.damaged) allEnemyUnitsDamaged = false;
            }
            foreach (Unit myUnit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)) {
                ourTactics += myUnit.skill;
                ourMaxDefense += myUnit.force;
            }
            // Set when our summed force is below the enemy's summed force, or within 2 of it while
            // our summed skill is under 4. For example, our force 6 and skill 3 against enemy
            // force 5 gives a margin of 1 with skill below 4, so it is true.
            bool aboutToLose = false;
            if (ourMaxDefense - opponentDefense <0) aboutToLose = true;
            if (ourMaxDefense - opponentDefense <= 2 && ourTactics < 4) aboutToLose = true;

            // Scores 0.7 only when some enemy is undamaged, the combat looks lost and at least 10
            // resources remain; every other case scores 0.
            if (allEnemyUnitsDamaged) return 0f;
            if (aboutToLose  && player.getTotalResourcesLeft() >= 10) return .7f;
            return 0f;
        }
    }

    private class TargetAbilityUtility : UFunction {
        public override float getUtility(SmartPlayer player, Card source) {
            Unit unit = (Unit)source;
            // Rates the candidate card passed as source. A damaged card gets 0.5. A card outscored
            // by some enemy unit in the combat on force plus skill plus armor gets 0.6; for
            // example, 2+2+3=7 against an enemy with 3+3+3=9. A card with attachments gets 1, and
            // any other gets 0.8.
            if (unit.damaged) return .5f;
            foreach (Unit otherUnit in GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer)) {
                if (otherUnit.force + otherUnit.skill + otherUnit.armor > unit.force + unit.skill + unit.armor)
                    return .6f;
            }
            if (unit.attachments.Count > 0)
                return 1;
            return .8f;

        }
    }
}
