/*
 * Configures a unique air unit card; Awake copies its type fields to TypeAuxCard, and Start copies
 * them to AirUnit with the stats, and with extract, transport and capacity values of 1. Its
 * ongoing ability reaches the opponent. Each resolve registers a cost modifier on the opponent's
 * deploy action. That modifier adds 1 to the cost of a ground unit deployed into the ground
 * location of the Gryphon's flank.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gryphon : MonoBehaviour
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
        airUnit.text = "Unique. Extract 1. Capacity. Transport.\nEach ground unit your opponent summons in this flank costs 1 more resource to summon.";
        airUnit.printedCost = 6;
        airUnit.fateNumber = 2;
        airUnit.printedForce = 5;
        airUnit.printedSkill = 3;
        airUnit.printedArmor = 7;
        airUnit.printedExtract = 1;
        airUnit.printedTransport = 1;
        airUnit.unique = true;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 1;

        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY, Card.Info.UNIQUE, Card.Info.CAPACITY, Card.Info.EXTRACT, Card.Info.TRANSPORT, Card.Info.RESOURCE };

        //	Ongoing Ability:
        airUnit.ongoingAbility = new Ongoing();

        // Card Attributes.
        airUnit.cardName = "Gryphon";
        airUnit.illustrator = "Dana Whitfield";
        airUnit.rarity = Card.Rarity.RARE;
        airUnit.collectionNumber = 73;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Zeppelin";
    }

    private class Ongoing : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            SmartPlayer player1 = player.opponent;
            // The modifier keeps the Gryphon card as its creator so it can find the flank later;
            // registration is keyed by the owner's firstPlayer flag.
            player1.deployAction.addCostModifierEffect(new Ongoing.CostModifier(source), player.firstPlayer);
            return true;
        }

        private class CostModifier : Effect
        {
            public CostModifier(Card creator)
            {
                this.creator = creator;
            }

            public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
            {
                // Here source is the card being deployed and target is its destination; null
                // targets and cards other than ground units are left unchanged.
                if (target != null && source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND)
                {
                    // The creator's place is cast to Air, so this assumes the Gryphon sits in an
                    // air location when the check runs. Example: a ground unit deployed into this
                    // flank's ground location has costModifier 0 raised to 1; deployed anywhere
                    // else, it stays 0.
                    Unit unit = (Unit)creator;
                    Air air = (Air)unit.place;
                    if (air.getGroundLocationInThisFlank() == target)
                        source.costModifier = source.costModifier + 1;
                }
                return true;
            }
        }
    }
}
