/*
 * Configures a neutral weapon that can attach only to ground units and carries one activated
 * ability. The ability can be performed while a battle is at the carrier's place and targets an
 * in-play enemy ground unit at that place. It damages the target when a drawn destiny plus 1 beats
 * the target's armor. No utility functions are set on this ability.
 */
using System.Collections.Generic;
using UnityEngine;

public class RustyBlunderbuss : MonoBehaviour
{
    private Weapon weapon;

    private void Awake()
    {
        GetComponent<TypeAuxCard>().type = Card.Type.WEAPON;
        GetComponent<TypeAuxCard>().subType = Card.SubType.NONE;
        GetComponent<TypeAuxCard>().faction = Card.Faction.NEUTRAL;
    }

    private void Start()
    {
        weapon = GetComponent<Weapon>();

        // Set Card Type and Subtype
        weapon.type = Card.Type.WEAPON;
        weapon.subType = Card.SubType.NONE;
        weapon.faction = Card.Faction.NEUTRAL;

        // Set labels.
        weapon.labels = new List<Card.Label> { Card.Label.PISTOL, Card.Label.RANGED };

        // Attachement.
        weapon.typeAttachesTo = Card.Type.UNIT;
        // Both typeAttachesTo and subtypeAttachesTo are set, and the effect classes below cast the
        // carrier to GroundUnit to match this limit.
        weapon.subtypeAttachesTo = Card.SubType.GROUND;

        //	Other attributes:
        weapon.text = "Combat: Spend 1 £ Choose target enemy unit in a ground combat here. If @ +1 > target's Armor, damage target.";
        weapon.printedCost = 1;
        weapon.fateNumber = 5;
        weapon.unique = false;
        weapon.cardInfo = new List<Card.Info> { Card.Info.ATTACH, Card.Info.PERFORMED };

        //	Activated Ability:
        ActivatedAbility abilityActivated = new ActivatedAbility(weapon);	//	Remember to specify the card that creates the ability.
        abilityActivated.printedDots = 1;
        abilityActivated.energyCost = 1;
        abilityActivated.performingCondition = new ActivatedPerforming();
        abilityActivated.targetCondition = new ActivatedTarget();
        abilityActivated.effect = new ActivatedEffect();
        abilityActivated.chooseTargetMessage = "TargetEnemyGroundUnit";
        abilityActivated.paragraphNumber = 3;
        abilityActivated.paragraphStart = 0;
        abilityActivated.fontSize = 10.5f;
        weapon.addActivatedAbility(abilityActivated);

        // Card Attributes.
        weapon.cardName = "Rusty Blunderbuss";
        weapon.illustrator = "Jordan Reyes";
        weapon.rarity = Card.Rarity.UNCOMMON;
        weapon.collectionNumber = 65;
        weapon.typeText = "Weapon (Ground Unit)";
        weapon.labelsText = "Pistol - Ranged";
        weapon.flavor = "Maybe not the last technology, but even a lizardman could use it.";
    }

    private class ActivatedPerforming : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            Weapon weapon = ((Weapon)source);
            GroundUnit attachedTo = (GroundUnit)weapon.attachedTo;
            // A carrier without a place makes the ability unavailable.
            if (attachedTo.place != null)
                return attachedTo.place.battleHere;
            return false;
        }
    }

    private class ActivatedTarget : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            Weapon weapon = ((Weapon)source);
            GroundUnit attachedTo = (GroundUnit)weapon.attachedTo;
            // The target must also have the GROUND subtype before its place is compared with the
            // carrier's.
            if (player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND)
            {
                GroundUnit unit = (GroundUnit)target;
                return attachedTo.place == unit.place;
            }
            return false;
        }
    }

    private class ActivatedEffect : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            int destiny = player.drawDestinyAction.perform();
            GroundUnit unit = (GroundUnit)target;
            // Example: destiny 3 against armor 3 gives 4 > 3 and damages the target. Destiny 2
            // gives 3, which does not beat armor 3.
            if (destiny + 1 > unit.armor)
                player.damageAction.perform(unit);
            return true;
        }
    }
}
