/*
 * Defines a disrupt card that destroys a target weapon. It is playable when any of the owner's
 * placed units with Skill above 2 shares its area with a unit, on either side, that carries a
 * weapon. A target passes when it is a weapon in play whose area holds one of the owner's units
 * with Skill above 2. The effect hands the target to the owner's destroyAction.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class YourTechnologyIsObsolete : MonoBehaviour
{
    private Interrupt interrupt;
    public Card.Type type = Card.Type.DISRUPT;
    public Card.SubType subType = Card.SubType.DISCARD;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    class Performing : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            foreach (Card card in player.cardsInPlay)
            {
                if (card.type == Card.Type.UNIT)
                {
                    Unit unit = (Unit)card;
                    if (unit.skill > 2 && unit.place != null)
                    {
                        // Units of both sides at that area are collected, because the weapon found
                        // may belong to either player.
                        List<Unit> units = new List<Unit>();
                        units.AddRange(unit.place.getUnitsPlayer(!player.firstPlayer));
                        units.AddRange(unit.place.getUnitsPlayer(player.firstPlayer));
                        foreach (Unit tmpUnit in units)
                        {
                            if (tmpUnit.getWeapons().Count > 0)
                                return true;
                        }
                    }
                }
            }
            return false;
        }
    }

    class Target : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            // Anything that is not a weapon in play is rejected before the cast below.
            if (target.isInPlay && target.type == Card.Type.WEAPON)
            {
                Weapon weapon = (Weapon)target;
                Location loc = weapon.attachedTo.place;
                // A unit carrying the weapon may have no place of its own. For a ground unit the
                // area is then taken from the unit it is aboard. Other units without a place leave
                // loc null, and the target fails.
                if(loc == null && weapon.attachedTo.subType == Card.SubType.GROUND)
                {
                    GroundUnit groundUnit = (GroundUnit)weapon.attachedTo;
                    loc = groundUnit.aboard.place;
                }
               
                if (loc != null)
                {
                    // Only the owner's units count, and Skill must exceed 2, so a Skill 2 unit
                    // does not qualify.
                    foreach (Unit unit in loc.getUnitsPlayer(player.firstPlayer))
                    {
                        if (unit.skill > 2)
                            return true;
                    }
                }
            }
            return false;
        }
    }

    class InterruptEffect : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            player.destroyAction.perform(target);
            return true;
        }
    }

    void Awake()
    {
        this.GetComponent<TypeAuxCard>().type = type;
        this.GetComponent<TypeAuxCard>().subType = subType;
        this.GetComponent<TypeAuxCard>().faction = faction;
    }

    void Start()
    {
        interrupt = this.GetComponent<Interrupt>();
        interrupt.type = type;
        interrupt.subType = subType;
        interrupt.faction = faction;
        interrupt.text = "Any phase: Destroy target weapon at an area where you control a unit with Skill > 2 present.";
        interrupt.labels = new List<Card.Label>();
        interrupt.printedCost = 1;
        interrupt.fateNumber = 5;
        interrupt.performingCondition = new Performing();
        interrupt.targetCondition = new Target();
        interrupt.effect = new InterruptEffect();
        interrupt.chooseTargetMessage = "TargetWeapon";
        interrupt.cardInfo = new List<Card.Info>() { Card.Info.FANFAN, Card.Info.INTERRUPT, Card.Info.BACKLASH };
        interrupt.cardName = "Your technology is obsolete";
        interrupt.illustrator = "Owen Reyes";
        interrupt.rarity = Card.Rarity.RARE;
        interrupt.collectionNumber = 96;
        interrupt.typeText = "Disrupt (Discard)";
        interrupt.flavor = "Are they shooting us with bows? This must be a joke!";
    }
}
