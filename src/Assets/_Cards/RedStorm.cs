/*
 * Configures a plain air unit. Awake copies type, subtype and faction onto TypeAuxCard. Start
 * copies them onto AirUnit and fills in cost 8, Force 9, Skill 4, Armor 6 and the other card
 * attributes. No ongoing ability or trigger is attached. The keywords in its text are carried by
 * the extract, transport and capacity values and the cardInfo list.
 */
using System.Collections.Generic;
using UnityEngine;

public class RedStorm : MonoBehaviour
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
        airUnit.text = "Extract 1. Capacity. Transport.";
        airUnit.printedCost = 8;
        airUnit.fateNumber = 1;
        airUnit.printedForce = 9;
        airUnit.printedSkill = 4;
        airUnit.printedArmor = 6;
        airUnit.printedExtract = 1;
        airUnit.printedTransport = 1;
        airUnit.unique = false;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 1;

        // Besides DEPLOY, the list holds one entry for each keyword in the text, matching the
        // printed extract, capacity and transport values of 1.
        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY, Card.Info.EXTRACT, Card.Info.CAPACITY, Card.Info.TRANSPORT };

        // Card Attributes.
        airUnit.cardName = "Red Storm";
        airUnit.illustrator = "Dana Whitfield";
        airUnit.rarity = Card.Rarity.COMMON;
        airUnit.collectionNumber = 76;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Zeppelin";
        airUnit.flavor = "The latest model of Zeppelin. It carries two batteries of cannons that can kill an Ancient One with a single round.";
    }
}
