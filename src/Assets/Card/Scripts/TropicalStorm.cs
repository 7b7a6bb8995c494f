/*
 * Sets up a neutral weather gear that caps air unit force at 4 for both players and destroys
 * itself at its controller's production phase. Start fills the Gear data and installs Ongoing.
 * Ongoing either destroys the card during that phase and returns, or adds a UNIT_FORCE_LIMIT
 * modifier of 4 to each air unit in play on both sides.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TropicalStorm : MonoBehaviour {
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

        gear.labels = new List<Card.Label> { Card.Label.WEATHER };
        gear.text = "At the begining of your turn, if this card is in play, destroy it.\nAir units with Force > 4, have their Force reduced to 4.";
        gear.printedCost = 0;
        gear.fateNumber = 5;
        gear.unique = false;

        gear.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE_ISC };

        gear.ongoingAbility = new Ongoing();

        gear.cardName = "Tropical Storm";
        gear.illustrator = "Jordan Reyes";
        gear.rarity = Card.Rarity.UNCOMMON;
        gear.collectionNumber = 71;
        
        gear.typeText = "Gear";
        gear.labelsText = "Weather";
        gear.flavor = "Have you ever tried to fly under an intense cyclonic thunderstorm? In Hyperborea, you will - Henri Giffard.";
    }

    private class Ongoing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The first player is matched with PLAYER1's turn and the other player with PLAYER2's,
            // so only the controller's own production phase destroys the card.
            if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE &&
                ((player.firstPlayer && TurnHelper.turn == TurnHelper.Turn.PLAYER1) ||
                (!player.firstPlayer && TurnHelper.turn == TurnHelper.Turn.PLAYER2))) {

                player.destroyAction.perform(source);
                // No force limits are applied in the resolve that destroys the card.
                return true;
            }
            // Only AIR subtype units are limited, and ground units are left alone. The opponent's
            // air units get the same cap, and the controller's firstPlayer flag is passed for both
            // sides.
            foreach (Card card in player.cardsInPlay) {
                if (card.type == Card.Type.UNIT && card.subType == Card.SubType.AIR) {
                    Unit unit = (Unit)card;
                    unit.addStatModifier(4, Card.StatModifierType.UNIT_FORCE_LIMIT, player.firstPlayer);
                }
            }
            foreach (Card card in player.opponent.cardsInPlay) {
                if (card.type == Card.Type.UNIT && card.subType == Card.SubType.AIR) {
                    Unit unit = (Unit)card;
                    unit.addStatModifier(4, Card.StatModifierType.UNIT_FORCE_LIMIT, player.firstPlayer);
                }
            }
            return true;
        }
    }
}
