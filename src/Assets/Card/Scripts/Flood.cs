/*
 * Sets up a neutral weather gear that stops movement for both players and destroys itself at its
 * controller's production phase. Ongoing either destroys the card or registers a NegateMovement
 * performing condition on both players' move actions. NegateMovement always returns false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Flood : MonoBehaviour {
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
        gear.text = "At the begining of your turn, if this card is in play, destroy it.\nUnits can't move.";
        gear.printedCost = 0;
        gear.fateNumber = 5;
		gear.unique = false;

        gear.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE_ISC };

        gear.ongoingAbility = new Ongoing();

        gear.cardName = "Flood";
        gear.illustrator = "Jordan Reyes";
        gear.rarity = Card.Rarity.UNCOMMON;
        gear.collectionNumber = 68;

        gear.typeText = "Gear";
        gear.labelsText = "Weather";
        gear.flavor = "When it rains, it pours...";
    }

    private class Ongoing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // This uses the same turn check as the other weather gear: it matches only the
            // production phase of the controller's own turn.
            if(TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE &&
                ((player.firstPlayer && TurnHelper.turn == TurnHelper.Turn.PLAYER1) ||
                (!player.firstPlayer && TurnHelper.turn == TurnHelper.Turn.PLAYER2))) {

                player.destroyAction.perform(source);
                return true;
            }
            // Every resolve adds a fresh NegateMovement to each player's moveAction, passing the
            // controller's firstPlayer flag.
            player.moveAction.addPerformingCondition( new NegateMovement(), player.firstPlayer);
            player.opponent.moveAction.addPerformingCondition(new NegateMovement(), player.firstPlayer);
            return true;
        }
        /// <summary>
        /// It ignores all arguments and returns false, so any move checked against this condition
        /// fails it.
        /// </summary>
        private class NegateMovement : Effect {
            public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
                return false;
            }
        }
    }
}
