/*
 * Defines a gear card that attaches to Zeppelin air units and gives each enemy unit at the ground
 * location in the same flank an Armor modifier of -1. The ongoing effect walks from the gear to
 * its zeppelin, then to the zeppelin's air place, then to that place's ground location.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ProtectiveFire : MonoBehaviour
{
    private Gear card;
    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    void Awake()
    {
        this.GetComponent<TypeAuxCard>().type = type;
        this.GetComponent<TypeAuxCard>().subType = subType;
        this.GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start()
    {
        card = this.GetComponent<Gear>();
        card.type = type;
        card.subType = subType;
        card.faction = faction;
        card.labels = new List<Card.Label>();
        card.text = "Each enemy ground unit at this flank is Armor -1.";
        card.typeAttachesTo = Card.Type.UNIT;
        card.subtypeAttachesTo = Card.SubType.AIR;
        card.labelAttachesTo = Card.Label.ZEPPELIN;
        card.printedCost = 1;
        card.fateNumber = 3;
        card.unique = false;
        card.cardInfo = new List<Card.Info>() { Card.Info.GEAR, Card.Info.DEBUFF };
        card.ongoingAbility = new Ongoing();
        card.cardName = "Protective Fire";
        card.illustrator = "Theo Walsh";
        card.rarity = Card.Rarity.COMMON;
        card.collectionNumber = 103;
        card.typeText = "Gear (Zeppelin)";
        card.flavor = "Zeppelins are equiped with explosive charge throwers. They can be very effective against entrenched enemy positions.";
    }

    class Ongoing : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            Gear gear = (Gear)source;
            Unit zeppelin = (Unit)gear.attachedTo;
            // The casts rely on the attach rules set in Start. The gear sits on an air unit, so
            // attachedTo is read as a Unit and its place as an Air area.
            Air air = (Air)zeppelin.place;
            // Passing the negated firstPlayer flag selects the opposing side, while each modifier
            // is credited to the gear's owner.
            foreach (Unit unit in air.getGroundLocationInThisFlank().getUnitsPlayer(!player.firstPlayer))
            {
                unit.addStatModifier(-1, Card.StatModifierType.UNIT_ARMOR, player.firstPlayer);
            }
            return true;
        }
    }
}
