/*
 * Configures a unique air unit; Awake copies its type fields to TypeAuxCard, and Start copies them
 * to AirUnit along with stats and card attributes. Its ongoing ability lowers the opponent's
 * combat fate at the unit's own place by 3.
 */
using System.Collections.Generic;
using UnityEngine;

public class Icarus : MonoBehaviour
{
    private AirUnit airUnit;

    // Card Type and Subtype.
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.AIR;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    private void Awake()
    {
        GetComponent<TypeAuxCard>().type = this.type;
        GetComponent<TypeAuxCard>().subType = this.subType;
        GetComponent<TypeAuxCard>().faction = this.faction;
    }

    private void Start()
    {
        airUnit = GetComponent<AirUnit>();

        // Set Card Type and Subtype
        airUnit.type = this.type;
        airUnit.subType = this.subType;
        airUnit.faction = this.faction;

        // Set labels.
        airUnit.labels = new List<Card.Label> { Card.Label.ZEPPELIN };

        //	Other attributes:
        airUnit.text = "Unique. Extract 1. Capacity. Transport.\nYour opponent's combat fate in combat here is -3.";
        airUnit.printedCost = 6;
        airUnit.fateNumber = 1;
        airUnit.printedForce = 4;
        airUnit.printedSkill = 1;
        airUnit.printedArmor = 6;
        airUnit.printedExtract = 1;
        airUnit.printedTransport = 1;
        airUnit.unique = true;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 1;

        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY, Card.Info.UNIQUE, Card.Info.EXTRACT, Card.Info.CAPACITY, Card.Info.TRANSPORT };

        //	Ongoing Ability:
        airUnit.ongoingAbility = new Ongoing();

        // Card Attributes.
        airUnit.cardName = "Icarus";
        airUnit.illustrator = "Dana Whitfield";
        airUnit.rarity = Card.Rarity.RARE;
        airUnit.collectionNumber = 74;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Zeppelin";
    }

    private class Ongoing : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            Unit unit = (Unit)source;
            // Picks the stat by the owner's seat: a first player lowers LOCATION_FATEPL2, any
            // other owner lowers LOCATION_FATEPL1, so the -3 goes to the stat numbered for the
            // other player. Each resolve adds one modifier on unit.place, tagged with the owner's
            // firstPlayer flag. Source is cast to Unit, so it must be this unit.
            if (player.firstPlayer)
                unit.place.addStatModifier(-3, Card.StatModifierType.LOCATION_FATEPL2, player.firstPlayer);
            else
                unit.place.addStatModifier(-3, Card.StatModifierType.LOCATION_FATEPL1, player.firstPlayer);
            return true;
        }
    }
}
