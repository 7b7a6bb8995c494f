/*
 * Defines a disrupt card that moves one card from hand to the main deck. It can be played during
 * combat before the fate step while the owner holds more than 2 cards. The effect runs in passes:
 * the AI-controlled second player picks directly, while a human is first asked to choose and the
 * move happens on the next resolve. The utility function lets the AI play it at the start of
 * combat when its side looks strong and a high-fate card is in hand.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class WeAreTheFuture : MonoBehaviour
{
    private Interrupt card;
    public Card.Type type = Card.Type.DISRUPT;
    public Card.SubType subType = Card.SubType.CONSUME;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    class Performing : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            // This relies on the order of CombatStep: NONE means no combat step is under way, and
            // any step declared before FATE passes the comparison.
            if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep < TurnHelper.CombatStep.FATE)
                return player.hand.Count() > 2;
            return false;
        }
    }

    class InterruptEffect : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            if (GameHelper.usingAI && !player.firstPlayer)
            {
                // The hand card with the highest fateNumber is picked, the first one on ties since
                // the test is strict. Example: fate numbers [2,5,5] give index 1; if every card
                // has fate 0, index 0 stays chosen.
                int highestFate = 0;
                int bestIndex = 0;
                int index = 0;
                foreach (Card handCard in player.hand)
                {
                    if (handCard.fateNumber > highestFate)
                    {
                        highestFate = handCard.fateNumber;
                        bestIndex = index;
                    }
                    index++;
                }
                Card chosen = player.hand[bestIndex];
                player.hand.Remove(chosen);
                player.mainDeck.Add(chosen);
                player.mainDeck.enforceOrganize();
            }
            else if (action.choosenCards.Count == 0 && player.hand.Count() > 0)
            {
                action.chooseCard(player.hand.cards, 1, "WeAreTheFuture");
            }
            else if (action.choosenCards.Count > 0)
            {
                // On the second pass, the chosen cards leave the hand in one loop and join the
                // main deck in another, and enforceOrganize runs afterwards.
                foreach (Card chosen in action.choosenCards)
                    player.hand.Remove(chosen);
                foreach (Card chosen in action.choosenCards)
                    player.mainDeck.Add(chosen);
                player.mainDeck.enforceOrganize();
            }
            return true;
        }
    }

    class SelectAbilityUtility : UFunction
    {
        override public float getUtility(SmartPlayer player, Card source)
        {
            // The AI wants this only at the combat START step with at least 2 cards in hand. Its
            // units at the combat location must total Skill 4 or more, or carry a weapon while the
            // resource pile has at least 2 cards. A hand card must also have fate 5 or more.
            // Because && binds tighter than ||, Skill 4 alone is enough, but Skill 3 needs a
            // weapon and 2 resources.
            if (TurnHelper.combatStep == TurnHelper.CombatStep.START && player.hand.Count() > 1)
            {
                int totalSkill = 0;
                bool hasWeapon = false;
                foreach (Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer))
                {
                    totalSkill += unit.skill;
                    if (unit.getWeapons().Count > 0)
                        hasWeapon = true;
                }
                if (totalSkill >= 4 || hasWeapon && player.resourcePile.Count > 1)
                {
                    foreach (Card handCard in player.hand)
                    {
                        if (handCard.fateNumber >= 5)
                            return 1f;
                    }
                }
            }
            return 0f;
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
        card = this.GetComponent<Interrupt>();
        card.type = type;
        card.subType = subType;
        card.faction = faction;
        card.text = "Combat: You may play this disrupt only before the combat fate step. Put a card from your hand on top of your main deck.";
        card.labels = new List<Card.Label>();
        card.printedCost = 0;
        card.fateNumber = 3;
        card.performingCondition = new Performing();
        card.effect = new InterruptEffect();
        card.cardInfo = new List<Card.Info>() { Card.Info.FANFAN };
        card.cardName = "We are the future";
        card.illustrator = "Dana Marsh";
        card.rarity = Card.Rarity.COMMON;
        card.collectionNumber = 95;
        card.typeText = "Disrupt (Consume)";
        card.selectUFunction = new SelectAbilityUtility();
    }
}
