/*
 * Sets up a weapon card that attaches to ground units. Awake fills the sibling TypeAuxCard, and
 * Start fills the sibling Weapon and registers two abilities: a combat activated ability costing 1
 * energy, and a non-optional trigger on destroy actions. The activated ability's nested Effects
 * check that the bearer is at the combat location, pick an in-play enemy ground unit at the same
 * place, and damage it on a destiny roll. The trigger goes ahead once the weapon has no unit
 * attached and moves it from its player's discard pile back to hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class DragonToothSword : MonoBehaviour {
    public Card.Faction faction;
    private Weapon weapon;
    public Card.Type type = Card.Type.WEAPON;
    public Card.SubType subType = Card.SubType.NONE;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start() {
        weapon = GetComponent<Weapon>();
        weapon.type = type;
        weapon.subType = subType;
        weapon.faction = faction;
        weapon.labels = new List<Card.Label>(new Card.Label[] { Card.Label.SWORD, Card.Label.MELEE });
        weapon.typeAttachesTo = Card.Type.UNIT;
        weapon.subtypeAttachesTo = Card.SubType.GROUND;
        weapon.text = "When the unit this weapon is attached to is destroyed, put this weapon in it's owner hand.\nCombat: Spend 1 £ Choose target enemy unit in a ground combat here. If @ +2 > target's Armor, damage target.";
        weapon.printedCost = 2;
        weapon.fateNumber = 1;
        weapon.unique = false;
        weapon.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.WEAPON, Card.Info.COMBAT, Card.Info.FIRE });

        ActivatedAbility comStAbility = new ActivatedAbility(weapon);
        comStAbility.printedDots = 1;
        comStAbility.energyCost = 1;
        comStAbility.performingCondition = new ActivatedPerforming();
        comStAbility.targetCondition = new ActivatedTarget();
        comStAbility.effect = new ActivatedEffect();
        comStAbility.chooseTargetMessage = "TargetEnemyGroundUnit";
        comStAbility.paragraphNumber = 3;
        comStAbility.paragraphStart = 2;
        comStAbility.fontSize = 11f;
        weapon.addActivatedAbility(comStAbility);

        TriggerAbility triggerAbility = new TriggerAbility(weapon);
        triggerAbility.optional = false;
        triggerAbility.performingCondition = new TriggerPerformingCondition();
        triggerAbility.effect = new TriggerEffect();
        // Hooked to DESTROY actions of either player and to this card's own destruction;
        // TriggerPerformingCondition then lets it through only when the weapon has no bearer.
        triggerAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;
        triggerAbility.attachOnSelfAction = true;
        triggerAbility.attachOnOpponentAction = true;
        triggerAbility.delayed = false;
        triggerAbility.triggerOnSelfDestroy = true;
        weapon.triggeredAbilities.Add(triggerAbility);


        weapon.cardName = "Dragon Tooth Sword";
        weapon.illustrator = "Elena Brask";
        weapon.rarity = Card.Rarity.UNCOMMON;
        weapon.collectionNumber = 26;
        weapon.typeText = "Weapon (Ground Unit)";
        weapon.labelsText = "Sword - Melee";
    }


    private class ActivatedPerforming : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            Weapon weapon = (Weapon)source;
            // The ability checks where the bearer is, not the weapon. Any combat step other than
            // NONE counts, so the ability stays open through the whole combat rather than at one
            // step.
            GroundUnit unit = (GroundUnit)weapon.attachedTo;
            if (TurnHelper.combatStep != TurnHelper.CombatStep.NONE) {
                return (unit.place != null && unit.place == GameHelper.combatLocation);
            }
            return false;
        }
    }

    private class ActivatedTarget : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            Weapon weapon = (Weapon)source;
            GroundUnit unit = (GroundUnit)weapon.attachedTo;
            if (player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND) {
                GroundUnit grndUnit = (GroundUnit)target;
                return (unit.place == grndUnit.place);
            }
            return false;
        }
    }

    private class ActivatedEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            int roll = player.drawDestinyAction.perform();
            GroundUnit unit = (GroundUnit)target;
            // Destiny plus 2 must be strictly greater than the target's current armor. A roll of 3
            // against armor 4 gives 5 > 4 and damages; a roll of 2 gives 4 > 4 and does nothing.
            // The effect reports success either way.
            if (roll + 2 > unit.armor)
                player.damageAction.perform(unit);

            return true;
        }
    }

    private class TriggerPerformingCondition : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            Weapon weapon = (Weapon)source;
            Unit unit = weapon.attachedTo;
            // A null attachedTo means the weapon is no longer on a unit, so the trigger goes
            // ahead; while it is still attached it returns false.
            if (unit == null) return true;
            return false;
        }
    }

    class TriggerEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            source.player.discardPile.Remove(source);
            source.returnToItsOwnerHand();
            return true;
        }
    }
}
