/*
 * Defines a gear card with one activated ability that moves an Automaton-labelled card from the
 * main deck to hand and then shuffles the deck. The ability is usable only in the summon phase
 * while the main deck is not empty. Start builds it from three pieces: the performing condition,
 * the effect, and a utility function that tells the AI when to use it. The effect takes one of
 * three paths: an automatic pick for the AI-controlled second player, a request for a human
 * choice, or a second pass that applies the chosen cards.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class AutomatonFactory : MonoBehaviour
{
    private Gear gear;
    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    class ActivatedPerforming : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            return TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE && player.mainDeck.Count > 0;
        }
    }

    class ActivatedEffect : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            // When the AI plays the second player, no choice is requested and the card is picked
            // here.
            if (GameHelper.usingAI && !player.firstPlayer)
            {
                List<Card> automatons = new List<Card>();
                foreach (Card deckCard in player.mainDeck)
                {
                    if (deckCard.labels.Contains(Card.Label.AUTOMATON))
                        automatons.Add(deckCard);
                }
                if (automatons.Count > 0)
                {
                    Card chosen = automatons[0];
                    int lowestCost = 100;
                    int lowestIndex = -1;
                    bool found = false;
                    int index = 0;
                    // An automaton costing exactly one less than the resource pile size is
                    // preferred. Otherwise the cheapest is taken, the first one on ties. Example:
                    // with 4 resources and costs [2,3,1], the 3 is taken at once; with 6 resources
                    // none costs 5, so the 1 at index 2 is taken.
                    foreach (Card automaton in automatons)
                    {
                        if (automaton.cost == player.resourcePile.Count - 1)
                        {
                            found = true;
                            chosen = automaton;
                            break;
                        }
                        if (automaton.cost < lowestCost)
                        {
                            lowestCost = automaton.cost;
                            lowestIndex = index;
                        }
                        index++;
                    }
                    if (!found)
                        chosen = automatons[lowestIndex];
                    player.hand.Add(chosen);
                    player.mainDeck.Remove(chosen);
                    // The deck is shuffled after every search, and enforceOrganize runs after the
                    // shuffle.
                    player.mainDeck.shuffle();
                    player.mainDeck.enforceOrganize();
                }
            }
            else if (action.choosenCards.Count == 0 && player.mainDeck.Count > 0)
            {
                List<Card> automatons = new List<Card>();
                foreach (Card deckCard in player.mainDeck)
                {
                    if (deckCard.labels.Contains(Card.Label.AUTOMATON))
                        automatons.Add(deckCard);
                }
                if (automatons.Count > 0)
                    action.chooseCard(automatons, 1, "AutomatonFactory");
            }
            else
            {
                // On the second pass, the chosen cards are removed from the deck in one loop and
                // added to hand in another.
                foreach (Card chosen in action.choosenCards)
                    player.mainDeck.Remove(chosen);
                foreach (Card chosen in action.choosenCards)
                    player.hand.Add(chosen);
                player.mainDeck.shuffle();
                player.mainDeck.enforceOrganize();
            }
            return true;
        }
    }

    class SelectAbilityUtility : UFunction
    {
        override public float getUtility(SmartPlayer player, Card source)
        {
            // The AI scores the ability above zero only when the deck has more than 5 cards, no
            // automaton is already in hand, and the resource pile holds at least 2 cards.
            if (player.mainDeck.Count > 5)
            {
                foreach (Card handCard in player.hand)
                {
                    if (handCard.labels.Contains(Card.Label.AUTOMATON))
                        return 0f;
                }
                if (player.resourcePile.Count > 1)
                    return 1f;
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
        gear = this.GetComponent<Gear>();
        gear.type = type;
        gear.subType = subType;
        gear.faction = faction;
        gear.labels = new List<Card.Label>() { Card.Label.FACTORY };
        gear.text = "Summon: Spend 1 £ Search for an Automaton";
        gear.printedCost = 2;
        gear.fateNumber = 2;
        gear.unique = false;
        gear.cardInfo = new List<Card.Info>() { Card.Info.GEAR, Card.Info.SEARCH };

        // The energy cost of 1 matches the "1 £" in the card text. The performing condition gates
        // use of the ability, and the utility function scores it for the AI.
        ActivatedAbility activatedAbility = new ActivatedAbility(gear);
        activatedAbility.printedDots = 1;
        activatedAbility.energyCost = 1;
        activatedAbility.performingCondition = new ActivatedPerforming();
        activatedAbility.effect = new ActivatedEffect();
        activatedAbility.paragraphNumber = 1;
        activatedAbility.paragraphStart = 0;
        activatedAbility.fontSize = 10.5f;
        activatedAbility.selectUFunction = new SelectAbilityUtility();
        gear.addActivatedAbility(activatedAbility);

        gear.cardName = "Automaton Factory";
        gear.illustrator = "Ivy Lambert";
        gear.rarity = Card.Rarity.COMMON;
        gear.collectionNumber = 100;
        gear.typeText = "Gear";
        gear.labelsText = "Factory";
        gear.flavor = "Automatons are extremely useful. They can fight or take care of routine and dangerous tasks.";
    }
}
