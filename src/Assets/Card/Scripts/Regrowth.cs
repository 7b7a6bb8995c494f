/*
 * Sets up a neutral gear with an activated ability that moves a chosen card from the player's hand
 * into their consumed pile. Awake and Start write the classification as constants, not from
 * inspector fields. Start registers an ActivatedAbility that uses ActivatedTarget to check the
 * choice and ActivatedEffect to move the card.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Regrowth : MonoBehaviour {
    private Gear gear;

    void Awake() {
        GetComponent<TypeAuxCard>().type = Card.Type.GEAR;
        GetComponent<TypeAuxCard>().subType = Card.SubType.NONE;
        GetComponent<TypeAuxCard>().faction = Card.Faction.NEUTRAL;
    }

    // Use this for initialization
    void Start () {
        gear = GetComponent<Gear>();

        gear.type = Card.Type.GEAR;
        gear.subType = Card.SubType.NONE;
        gear.faction = Card.Faction.NEUTRAL;

        gear.labels = new List<Card.Label>();
        gear.text = "Any Phase: Spend 0 £ Up to three times per turn, put a card from your hand on top of your consumed pile.";
        gear.printedCost = 0;
        gear.fateNumber = 5;
		gear.unique = false;


        gear.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE_ISC };
		
		ActivatedAbility activatedAbility = new ActivatedAbility(gear);
        activatedAbility.printedDots = 3;
        // The ability costs no energy, matching the "Spend 0" in the text.
        activatedAbility.energyCost = 0;
        activatedAbility.targetCondition = new ActivatedTarget();
        activatedAbility.effect = new ActivatedEffect();
        activatedAbility.chooseTargetMessage = "TargetCardInHand";
        activatedAbility.paragraphNumber = 3;
        activatedAbility.paragraphStart = 0;
        activatedAbility.fontSize = 10.5f;
		gear.addActivatedAbility(activatedAbility);

        gear.cardName = "Regrowth";
        gear.illustrator = "Morgan Hale";
        gear.rarity = Card.Rarity.COMMON;
        gear.collectionNumber = 70;

        gear.typeText = "Gear";
        gear.flavor = "Everything borns from death.";
    }

    private class ActivatedTarget : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Only cards currently in the activating player's hand are valid targets, so cards in
            // play or in piles are rejected.
            return player.hand.Contains(target);
        }
    }
    private class ActivatedEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The card is removed from hand before it is added to consumedPile, so it is not left
            // in both lists.
            player.hand.Remove(target);
            player.consumedPile.Add(target);
            return true;
        }
    }
}
