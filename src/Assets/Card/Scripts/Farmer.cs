/*
 * Sets up a plain neutral native farmer ground unit with no abilities. Awake copies its
 * classification into TypeAuxCard, and Start fills the GroundUnit stats and card data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Farmer : MonoBehaviour {
    private GroundUnit groundUnit;

    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction = Card.Faction.NEUTRAL;


    void Awake()
    {
        // Awake runs before Start, so TypeAuxCard holds the type, subtype and faction before the
        // GroundUnit is filled in.
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start()
    {
        groundUnit = GetComponent<GroundUnit>();

        groundUnit.type = type;
        groundUnit.subType = subType;
        groundUnit.faction = faction;

        groundUnit.labels = new List<Card.Label> { Card.Label.NATIVE, Card.Label.FARMER};
        groundUnit.cardName = "Farmer";
        groundUnit.text = "Extract 1";
        groundUnit.illustrator = "Jordan Reyes";
        groundUnit.flavor = "Even in war time, food is more important than weapons. " +
            "Soldiers have to eat and wars have been lost or won due to starvation.";
        groundUnit.printedCost = 1;
        groundUnit.fateNumber = 3;
        groundUnit.printedForce = 1;
        groundUnit.printedSkill = 0;
        groundUnit.printedArmor = 2;
        // A printedExtract of 1 is the numeric form of the "Extract 1" card text. The other stats
        // have no text of their own.
        groundUnit.printedExtract = 1;
        groundUnit.unique = false;
        groundUnit.typeText = "GROUND UNIT";
        groundUnit.labelsText = "Native - Farmer";
        groundUnit.rarity = Card.Rarity.COMMON;
        groundUnit.collectionNumber = 46;
        groundUnit.cardInfo = new List<Card.Info> { Card.Info.DEVO, Card.Info.SHACKLED_UP };
    }
}
