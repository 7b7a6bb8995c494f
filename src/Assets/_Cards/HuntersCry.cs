/*
 * Configures a neutral weapon card that attaches to any unit and carries one activated ability.
 * The ability can be performed only while a battle is at the attached unit's place, and it targets
 * an in-play enemy unit at that same place. On resolution it draws a destiny and adds 2 when the
 * player's pool has fewer than 9 tokens. It damages the target if the total beats the target's
 * armor. Two utility functions score whether to use the ability and which target to pick.
 */
using System.Collections.Generic;
using UnityEngine;

public class HuntersCry : MonoBehaviour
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
        weapon.labels = new List<Card.Label> { Card.Label.ENCHANTMENT, Card.Label.RANGED };

        // Attachement.
        weapon.typeAttachesTo = Card.Type.UNIT;

        //	Other attributes:
        weapon.text = "Combat: Spend 1 £ Choose target enemy unit present in a combat here. If @, or @ +2 if you have fewer than 9 tokens in your pool, > target's Armor, damage target.";
        weapon.printedCost = 1;
        weapon.fateNumber = 4;
        weapon.unique = false;
        weapon.cardInfo = new List<Card.Info> { Card.Info.ATTACH, Card.Info.ABILITY, Card.Info.PERFORMED, Card.Info.RANGED };

        //	Activated Ability:
        ActivatedAbility abilityActivated = new ActivatedAbility(weapon);	//	Remember to specify the card that creates the ability.
        abilityActivated.printedDots = 1;
        abilityActivated.energyCost = 1;
        abilityActivated.performingCondition = new ActivatedPerforming();
        abilityActivated.targetCondition = new ActivatedTarget();
        abilityActivated.effect = new ActivatedEffect();
        abilityActivated.chooseTargetMessage = "TargetEnemyUnit";
        abilityActivated.paragraphNumber = 4;
        abilityActivated.paragraphStart = 0;
        abilityActivated.fontSize = 10.5f;
        abilityActivated.selectUFunction = new SelectAbilityUtility();
        abilityActivated.targetUFunction = new TargetAbilityUtility();
        weapon.addActivatedAbility(abilityActivated);

        // Card Attributes.
        weapon.cardName = "Hunter's Cry";
        weapon.illustrator = "Peter Holm";
        weapon.rarity = Card.Rarity.UNCOMMON;
        weapon.collectionNumber = 64;
        weapon.typeText = "Weapon (Unit)";
        weapon.labelsText = "Enchantment - Ranged";
    }

    private class ActivatedPerforming : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            Weapon weapon = ((Weapon)source);
            Unit attachedTo = weapon.attachedTo;
            // A carrier with no place yields false instead of reading battleHere.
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
            Unit attachedTo = weapon.attachedTo;
            // The target must belong to another player, be in play and be a unit; it then
            // qualifies only if it shares the place of the unit carrying this weapon.
            if (player != target.player && target.isInPlay && target.type == Card.Type.UNIT)
            {
                Unit unit = (Unit)target;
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
            Unit unit = (Unit)target;
            int destinyBonus = 0;
            // Example: destiny 4 with 8 tokens in the pool gives 4 + 2 = 6, which beats armor 5
            // and damages the target. With 9 or more tokens the total stays 4 and the target is
            // untouched. A total equal to the armor does not damage.
            if (player.getTotalPoolToken() < 9)
                destinyBonus = 2;
            if (destiny + destinyBonus > unit.armor)
                player.damageAction.perform(unit);
            return true;
        }
    }

    private class SelectAbilityUtility : UFunction
    {
        public override float getUtility(SmartPlayer player, Card source)
        {
            // Scores 1 only in the PLAYINTERRUPTSSTEP5 combat step, with a non-empty main deck,
            // and when an undamaged unit stands at the combat location on the side selected by the
            // negated firstPlayer flag; otherwise 0.
            if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 && player.mainDeck.Count > 0)
            {
                Location combatLocation = GameHelper.combatLocation;
                foreach (Unit unit in combatLocation.getUnitsPlayer(!player.firstPlayer))
                {
                    if (!unit.damaged)
                        return 1f;
                }
            }
            return 0f;
        }
    }

    private class TargetAbilityUtility : UFunction
    {
        public override float getUtility(SmartPlayer player, Card source)
        {
            // Here source is the candidate target. Damaged targets and targets with armor above 5
            // score 0.5.
            Unit targetUnit = (Unit)source;
            if (!targetUnit.damaged)
            {
                if (targetUnit.armor > 5)
                    return 0.5f;
                // Finds the highest cost among the units at the combat location for the player's
                // own firstPlayer side; a target costing at least that much scores 1. Example: own
                // units costing 2 and 4 give a cost-4 target 1 and a cost-3 target 0.5. With no
                // such units highestCost stays 0.
                int highestCost = 0;
                List<Unit> unitsPlayer = GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer);
                using (List<Unit>.Enumerator enumerator = unitsPlayer.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        Unit unit = enumerator.Current;
                        if (unit.cost > highestCost)
                            highestCost = unit.cost;
                    }
                }
                if (targetUnit.cost >= highestCost)
                    return 1f;
            }
            return 0.5f;
        }
    }
}
