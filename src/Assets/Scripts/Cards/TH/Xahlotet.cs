/*
 * Sets up a unique ground unit card with two activated abilities, each priced at 2 energy. Awake
 * copies type data to the sibling TypeAuxCard, and Start fills the sibling GroundUnit and
 * registers both abilities. The combat ability can be used while a battle is at this unit's place;
 * it targets an in-play enemy ground unit there and damages it on a destiny roll. The second
 * ability needs the extraction phase, takes no target and raises this unit's extract by 1 until
 * end of turn.
 */
using UnityEngine;
using System.Collections.Generic;

public class Xahlotet :MonoBehaviour {
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction;
    public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] { Card.Label.SCOUT, Card.Label.COMMANDER});
    public string text = "Unique.\nExtraction: Spend 2 £ This unit gains Extract 1 until end of turn.\nCombat: Spend 2 £ Damage target enemy unit in a ground combat here if @ > target's Armor.";
    public int cost = 4;
    public int fateNumber = 1;
    public int printedPower = 4;
    public int printedTactics = 3;
    public int printedDefense = 5;
    /// <summary>
    /// Starts at 0; the second ability's UNIT_UEOT_EXTRACT modifier is the only thing in this file
    /// that raises it.
    /// </summary>
    public int printedExtract = 0;

    private GroundUnit groundUnit;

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
        groundUnit.labels = labels;
        groundUnit.text = text;
        groundUnit.fateNumber = fateNumber;
        groundUnit.printedCost = cost;
        groundUnit.printedForce = printedPower;
        groundUnit.printedArmor = printedDefense;
        groundUnit.printedSkill = printedTactics;
        groundUnit.printedExtract = printedExtract;

        groundUnit.unique = true;

        ActivatedAbility comStAbility = new ActivatedAbility(groundUnit);
        comStAbility.printedDots = 1;
        comStAbility.energyCost = 2;
        comStAbility.performingCondition = new ActivatedPerforming();
        comStAbility.targetCondition = new ActivatedTarget();
        comStAbility.effect = new ActivatedEffect();
        comStAbility.chooseTargetMessage = "TargetEnemyGroundUnit";
        comStAbility.paragraphNumber = 2;
        comStAbility.paragraphStart = 3;
        comStAbility.fontSize = 10.5f;
        groundUnit.addActivatedAbility(comStAbility);

        // No targetCondition or chooseTargetMessage is set, because the effect acts on the source
        // unit itself.
        ActivatedAbility optionalComStAbility = new ActivatedAbility(groundUnit);
        optionalComStAbility.printedDots = 1;
        optionalComStAbility.energyCost = 2;
        optionalComStAbility.performingCondition = new ActivatedPerforming2();
        optionalComStAbility.effect = new ActivatedEffect2();
        optionalComStAbility.paragraphNumber = 2;
        optionalComStAbility.paragraphStart = 1;
        optionalComStAbility.fontSize = 10.5f;
        groundUnit.addActivatedAbility(optionalComStAbility);

        groundUnit.cardName = "Xahlotet";
        groundUnit.illustrator = "Elena Brask";
        groundUnit.rarity = Card.Rarity.RARE;
        groundUnit.collectionNumber = 17;
        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Scout - Commander";
        groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.FORCHARTI, Card.Info.COMMANDER, Card.Info.SLAVER, Card.Info.FIRE, Card.Info.COMBAT });
    }

    private class ActivatedPerforming : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)source;
            // A unit with no place returns false instead of reading through null; otherwise the
            // battleHere flag of its place decides.
            if (unit.place != null) {
                return (unit.place.battleHere);
            }
            return false;
        }
    }
    private class ActivatedTarget : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)source;
            // Rejects non-ground, out-of-play and friendly cards before the cast; an accepted
            // enemy must also be at this unit's place.
            if (target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND && target.isInPlay && target.player != player) {
                GroundUnit grndUnit = (GroundUnit)target;
                return (grndUnit.place == unit.place);
            }
            return false;
        }
    }

    private class ActivatedEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            int roll = player.drawDestinyAction.perform();
            GroundUnit unit = (GroundUnit)target;
            // Destiny must be strictly greater than armor, with no bonus. A roll of 5 against
            // armor 5 does nothing and a roll of 6 damages; the effect returns true in both cases.
            if (roll > unit.armor) player.damageAction.perform(target);
            return true;
        }
    }

    private class ActivatedPerforming2 : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            return (TurnHelper.phase == TurnHelper.Phase.EXTRACTIONPHASE);
        }
    }

    private class ActivatedEffect2 : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            Unit unit = (Unit)source;
            // The modifier goes on the source unit and is tagged with the acting player's
            // firstPlayer flag.
            unit.addStatModifier(1, Card.StatModifierType.UNIT_UEOT_EXTRACT, player.firstPlayer);
            return true;
        }
    }
}
