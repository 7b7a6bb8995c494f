/*
 * Sets up a unique neutral gear card with one mandatory trigger that fires on the opponent's drain
 * action. Awake copies the type, subtype and faction into TypeAuxCard. Start then fills the Gear
 * component with card data and registers a TriggerAbility. Its condition always returns true and
 * its effect runs TriggerEffect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ASecondOpportunity : MonoBehaviour {
    private Gear gear;

    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.NEUTRAL;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start () {
        gear = GetComponent<Gear>();

        gear.type = type;
        gear.subType = subType;
        gear.faction = faction;

        gear.labels = new List<Card.Label>();
        gear.text = "Unique.\nAfter your opponent extracts, put this card on top of your consumed pile and recover a number of cards equal to the cards you discarded due to that extraction.";
        gear.printedCost = 2;
        gear.fateNumber = 4;
		
		gear.unique = true;

        gear.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE_ISC, Card.Info.PROMOTIONAL };

        TriggerAbility triggerAbility = new TriggerAbility(gear);
        triggerAbility.optional = false;
        triggerAbility.performingCondition = new TriggerPerformingCondition();
        triggerAbility.effect = new TriggerEffect();
        // The trigger is bound to the DRAIN action index and attached only to the opponent's
        // actions, so the owner's own drains do not fire it.
        triggerAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DRAIN;
        triggerAbility.attachOnSelfAction = false;
        triggerAbility.attachOnOpponentAction = true;
        triggerAbility.delayed = false;
        triggerAbility.triggerOnSelfDestroy = false;
        gear.triggeredAbilities.Add(triggerAbility);

        gear.cardName = "A second opportunity";
        gear.illustrator = "Jordan Reyes";
        gear.rarity = Card.Rarity.COMMON;
        gear.collectionNumber = 66;

        gear.typeText = "Gear";
    }

    private class TriggerPerformingCondition : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            return true;
        }
    }

    private class TriggerEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Both casts rely on the incoming action being a TriggerAbilityAction that wraps a
            // DrainAction, which follows from attaching the ability only to drain actions.
            TriggerAbilityAction triggerAbilityAction = (TriggerAbilityAction)action;
            DrainAction drainAction = (DrainAction)triggerAbilityAction.triggeringAction;
            Gear gear = (Gear)source;
            // The owner recovers as many as the drain's energyAmount. For example, an opponent
            // drain with energyAmount 3 recovers 3.
            player.recover(drainAction.energyAmount);
            // The card goes back to its owner's hand and is then taken out of hand into
            // consumedPile, so it ends in the consumed pile and not in hand.
            gear.returnToItsOwnerHand();
            player.hand.Remove(gear);
            player.consumedPile.Add(gear);
            return true;
        }
    }
}
