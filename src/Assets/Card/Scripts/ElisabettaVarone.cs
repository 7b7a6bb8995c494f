/*
 * Sets up a unique neutral mercenary commander ground unit with an ongoing ability. Start fills
 * the GroundUnit stats, including air combat 3, and the card data. Ongoing inspects this unit's
 * location. When the controller has another mercenary unit there, it gives this unit a
 * UNIT_IMMUNETOFATE stat modifier.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ElisabettaVarone : MonoBehaviour {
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

        groundUnit.labels = new List<Card.Label> { Card.Label.MERCENARY, Card.Label.COMMANDER };
        groundUnit.text = "Unique. Aircombat 3.\nAs long as your other mercenary unit is here, this unit is Shielded.";
        groundUnit.printedCost = 6;
        groundUnit.fateNumber = 1;
        groundUnit.printedForce = 4;
        groundUnit.printedSkill = 6;
        groundUnit.printedArmor = 4;
        groundUnit.printedExtract = 0;
        // printedAirCombat holds the Aircombat 3 from the card text as a number.
        groundUnit.printedAirCombat = 3;
        groundUnit.unique = true;

        groundUnit.cardInfo = new List<Card.Info> { Card.Info.DEVO, Card.Info.KICK_THE_HORNETS_NEST, Card.Info.MONTANAS_ATTACKS, Card.Info.STARTER_DECK };

        groundUnit.ongoingAbility = new Ongoing();

        groundUnit.cardName = "Elisabetta Varone";
        groundUnit.illustrator = "Taylor Brook";
        groundUnit.rarity = Card.Rarity.RARE;
        groundUnit.collectionNumber = 45;

        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Mercenary - Commander";
    }

    private class Ongoing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            GroundUnit groundUnit = (GroundUnit)source;
            Location location;
            // When the unit has no place it is taken to be aboard another unit, and that unit's
            // place is searched instead.
            if(groundUnit.place != null)
                location = groundUnit.place;
            else
                location = groundUnit.aboard.place;
            foreach(Unit unit in location.getUnitsPlayer(player.firstPlayer)) {
                // The unit itself is excluded, so a lone mercenary gets nothing. The break stops
                // at the first match, so each resolve adds at most one modifier even when several
                // other mercenaries are present.
                if(unit.labels.Contains(Card.Label.MERCENARY) && unit != groundUnit) {
                    groundUnit.addStatModifier(true, Card.StatModifierType.UNIT_IMMUNETOFATE, player.firstPlayer);
                    break;
                }
            }
            return true;
        }
    }
}
