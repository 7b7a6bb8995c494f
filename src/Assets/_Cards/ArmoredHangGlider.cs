/*
 * Configures an air unit card. Awake copies the public type, subtype and faction onto the sibling
 * TypeAuxCard component. Start, which Unity runs after Awake, copies them again onto the AirUnit
 * component along with the printed stats, text and card attributes. The ongoing ability attached
 * in Start raises Force and Armor while the unit carries a weapon.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArmoredHangGlider : MonoBehaviour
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
        airUnit.labels = new List<Card.Label> { Card.Label.GLIDER };

        //	Other attributes:
        airUnit.text = "While this unit has a weapon it is Force +3 and Armor +3";
        airUnit.printedCost = 3;
        airUnit.fateNumber = 3;
        airUnit.printedForce = 3;
        airUnit.printedSkill = 3;
        airUnit.printedArmor = 3;
        airUnit.printedExtract = 0;
        airUnit.unique = false;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 0;

        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY };

        // Installed as the unit's ongoing ability; the AirUnit side decides when resolve runs.
        airUnit.ongoingAbility = new GliderOngoing();

        // Card Attributes.
        airUnit.cardName = "Armored Hang Glider";
        airUnit.illustrator = "Martin Ekdahl";
        airUnit.rarity = Card.Rarity.COMMON;
        airUnit.collectionNumber = 72;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Glider";
        airUnit.flavor = "The glider is slow and heavy armored but these disadvantages are compensated by its firepower.";
    }

    private class GliderOngoing : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // Source is cast to Unit, so this effect must be resolved with its own unit as source.
            // Each resolve with one or more weapons attached adds +3 to both stats, e.g. printed
            // Force 3 becomes 6. With zero weapons no modifier is added, and true is returned
            // either way.
            Unit unit = (Unit)source;
            if (unit.getWeapons().Count >= 1)
            {
                // The owner's firstPlayer flag is passed to addStatModifier unchanged for both
                // modifiers.
                unit.addStatModifier(3, Card.StatModifierType.UNIT_FORCE, player.firstPlayer);
                unit.addStatModifier(3, Card.StatModifierType.UNIT_ARMOR, player.firstPlayer);
            }
            return true;
        }
    }
}
