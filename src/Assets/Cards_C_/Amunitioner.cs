/*
 * Defines a ground unit card. Awake copies the card's type, subtype and faction onto the
 * TypeAuxCard component, and Start fills in the GroundUnit component's printed stats, labels,
 * texts and an ongoing effect. The ongoing effect gives each of the owner's units at the unit's
 * own place that carries at least one weapon a Force modifier of +2.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Amunitioner : MonoBehaviour
{
    private GroundUnit card;
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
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
        card = this.GetComponent<GroundUnit>();
        card.type = type;
        card.subType = subType;
        card.faction = faction;
        card.labels = new List<Card.Label>() { Card.Label.WARRIOR, Card.Label.GUNNER };
        card.text = "While this unit is at a ground area, your ground units here with a weapon are Force +2.";
        card.printedCost = 2;
        card.fateNumber = 4;
        card.printedForce = 2;
        card.printedSkill = 3;
        card.printedArmor = 4;
        card.printedExtract = 0;
        card.unique = false;
        card.immuneToFate = false;
        card.cardInfo = new List<Card.Info>() { Card.Info.UNIT_BOOST, Card.Info.INTERRUPT };
        card.ongoingAbility = new Ongoing();
        card.cardName = "Ammunitioneer";
        card.illustrator = "Dana Marsh";
        card.rarity = Card.Rarity.COMMON;
        card.collectionNumber = 80;
        card.typeText = "Ground Unit";
        card.labelsText = "Warrior - Gunner";
        card.flavor = "In Hyperborea you only feel safe with a musket and as many bullets as one can carry.";
    }

    class Ongoing : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            Unit self = (Unit)source;
            // A unit with no place is not at any area, so the bonus is skipped and the effect
            // still reports success.
            if (self.place != null)
            {
                // The owner's side is selected by its firstPlayer flag, and the same flag is
                // passed as the owner of each modifier.
                foreach (Unit unit in self.place.getUnitsPlayer(player.firstPlayer))
                {
                    if (unit.getWeapons().Count > 0)
                        unit.addStatModifier(2, Card.StatModifierType.UNIT_FORCE, player.firstPlayer);
                }
            }
            return true;
        }
    }
}
