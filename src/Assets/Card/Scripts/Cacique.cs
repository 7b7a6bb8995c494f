/*
 * Sets up a unique neutral native commander ground unit whose ongoing ability raises its
 * controller's production. Start fills the GroundUnit stats and card data and installs Ongoing.
 * Ongoing counts the controller's other native units at this unit's location and adds that count
 * to the activation action's resource bonus.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Cacique : MonoBehaviour {
    private GroundUnit groundUnit;

    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction = Card.Faction.NEUTRAL;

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

        groundUnit.labels = new List<Card.Label> { Card.Label.NATIVE, Card.Label.COMMANDER };
        groundUnit.text = "Unique.\nDuring your production phase you can produce one more for each of your other native units here.";
        groundUnit.printedCost = 4;
        groundUnit.fateNumber = 1;
        groundUnit.printedForce = 4;
        groundUnit.printedSkill = 3;
        groundUnit.printedArmor = 4;
        groundUnit.printedExtract = 0;
        groundUnit.unique = true;

        groundUnit.cardInfo = new List<Card.Info> { Card.Info.DEVO, Card.Info.AMALGAMATED_DIVISIONS };

        groundUnit.ongoingAbility = new Ongoing();

        groundUnit.cardName = "Cacique";
        groundUnit.illustrator = "Casey Lund";
        groundUnit.rarity = Card.Rarity.RARE;
        groundUnit.collectionNumber = 44;

        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Native - Commander";
    }
    private class Ongoing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit groundUnit = (GroundUnit)source;
            Location location;
            // A unit with no place of its own is taken to be aboard another unit, so the aboard
            // unit's place is used as the location.
            if(groundUnit.place != null)
                location = groundUnit.place;
            else
                location = groundUnit.aboard.place;
            int cacique = 0;
            // Only the controller's units are counted, and the unit itself is skipped. For
            // example, with itself, three other natives and one non-native there, cacique becomes
            // 3.
            foreach(Unit unit in location.getUnitsPlayer(player.firstPlayer)) {
                if(unit != groundUnit && unit.labels.Contains(Card.Label.NATIVE))
                    cacique++;
            }
            // The count is added with +=, so it stacks onto whatever resourceActivationBonus
            // already holds.
            player.activationAction.resourceActivationBonus += cacique;
            return true;
        }
    }
}
