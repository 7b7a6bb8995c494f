/*
 * Sets up a ground unit card whose combat ability, at 1 energy per use, gives a friendly ground
 * unit at the same place +1 force until end of turn. Awake copies type, subtype and faction to the
 * sibling TypeAuxCard. Start fills the sibling GroundUnit with printed stats and registers the
 * ability, which is built from three nested Effects: a usability check, a target filter and the
 * stat change.
 */
using UnityEngine;
using System.Collections.Generic;

public class KuotheWorshipper :MonoBehaviour {
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction;
    /// <summary>
    /// Start hands this same list object to the GroundUnit without copying it, so a change made
    /// through either reference shows in both.
    /// </summary>
    public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] { Card.Label.COMMANDER });
    public string text = "Combat: Spend 1 £ Up to 3 times per turn, your target unit in a ground combat here is Force +1 until end of turn.";
    public int cost = 5;
    public int fateNumber = 2;
    public int printedPower = 5;
    public int printedTactics = 4;
    public int printedDefense = 6;
    public int printedExtract;

    private GroundUnit groundUnit;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }
	// Use this for initialization
	void Start () {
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
        groundUnit.unique = false;

        ActivatedAbility comStAbility = new ActivatedAbility(groundUnit);
        comStAbility.printedDots = 3;
        comStAbility.energyCost = 1;
        comStAbility.performingCondition = new ActivatedPerforming();
        comStAbility.targetCondition = new ActivatedTarget();
        comStAbility.effect = new ActivatedEffect();
        comStAbility.chooseTargetMessage = "TargetUnit";
        comStAbility.paragraphNumber = 3;
        comStAbility.paragraphStart = 0;
        comStAbility.fontSize = 10.5f;
        groundUnit.addActivatedAbility(comStAbility);

        groundUnit.cardName = "Kuothe Worshipper";
        groundUnit.illustrator = "Tobias Wren";
        groundUnit.rarity = Card.Rarity.COMMON;
        groundUnit.collectionNumber = 14;
        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Commander";
        groundUnit.flavor = "Dol nat Kuothe eafthag! - Ancient Kuothe pray";
        groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.FORCHARTI });
    }

    private class ActivatedPerforming : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)source;
            // Needs only a battle at this unit's location; unlike the phase checks in other cards,
            // it looks at neither the current phase nor the combat step.
            return (unit.place != null && unit.place.battleHere);
        }
    }

    private class ActivatedTarget : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)source;
            if (target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND) {
                GroundUnit grndUnit = (GroundUnit)target;
                // Only ground units at the same place and controlled by the same player as this
                // unit qualify, and this unit itself passes the test too.
                return (grndUnit.place == unit.place && grndUnit.player == unit.player);
            }
            return false;
        }
    }

    private class ActivatedEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit unit = (GroundUnit)target;
            // Adds a modifier of 1 of kind UNIT_UEOT_FORCE to the chosen unit, tagged with the
            // acting player's firstPlayer flag.
            unit.addStatModifier(1, Card.StatModifierType.UNIT_UEOT_FORCE, player.firstPlayer);
            return true;
        }
    }
}
