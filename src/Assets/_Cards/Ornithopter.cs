/*
 * Configures an air unit with an optional enter-play trigger that moves a card from hand into the
 * main deck. The trigger can be performed only when the hand is not empty. Its effect runs in two
 * passes. The first asks the player to choose one card from hand, and the next moves the chosen
 * cards into the main deck and reorganizes it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Ornithopter : MonoBehaviour
{
    private AirUnit airUnit;

    // Card Type and Subtype.
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.AIR;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    private void Awake()
    {
        GetComponent<TypeAuxCard>().type = this.type;
        GetComponent<TypeAuxCard>().subType = this.subType;
        GetComponent<TypeAuxCard>().faction = this.faction;
    }

    private void Start()
    {
        airUnit = GetComponent<AirUnit>();

        // Set Card Type and Subtype
        airUnit.type = this.type;
        airUnit.subType = this.subType;
        airUnit.faction = this.faction;

        // Set labels.
        airUnit.labels = new List<Card.Label> { Card.Label.GLIDER };

        //	Other attributes:
        airUnit.text = "After this unit enters play, you may put one card from your hand on top of your main deck.";
        airUnit.printedCost = 3;
        airUnit.fateNumber = 4;
        airUnit.printedForce = 3;
        airUnit.printedSkill = 3;
        airUnit.printedArmor = 3;
        airUnit.printedExtract = 0;
        airUnit.printedTransport = 0;
        airUnit.unique = false;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 0;

        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY };

        //	Enter Play Trigger:
        TriggerAbility enterPlayTrigger = new TriggerAbility(airUnit);
        // Optional lets the trigger be declined; its select utility below returns 0.
        enterPlayTrigger.optional = true;
        enterPlayTrigger.performingCondition = new EnterPlayPerforming();
        enterPlayTrigger.effect = new EnterPlayEffect();
        enterPlayTrigger.selectUFunction = new SelectAbilityUtility();
        airUnit.enterPlayTrigger = enterPlayTrigger;

        // Card Attributes.
        airUnit.cardName = "Ornithopter";
        airUnit.illustrator = "Jordan Reyes";
        airUnit.rarity = Card.Rarity.COMMON;
        airUnit.collectionNumber = 75;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Glider";
        airUnit.flavor = "Swift as a swallow, deadly as the sweetest poison.";
    }

    private class EnterPlayPerforming : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // Count() is called as a method on hand, while the effect below uses hand.cards and
            // hand.Remove.
            return player.hand.Count() > 0;
        }
    }

    private class EnterPlayEffect : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // With nothing chosen yet, the action is asked to collect one card from hand.cards.
            // When resolve runs again, choosenCards holds the pick and the else branch moves it.
            if (action.choosenCards.Count == 0)
            {
                string message = "Ornithopter";
                action.chooseCard(player.hand.cards, 1, message);
            }
            else
            {
                // Each chosen card leaves the hand and is added to mainDeck. enforceOrganize runs
                // once after all moves, so the deck is reorganized with the new card already in
                // it.
                foreach (Card card in action.choosenCards)
                {
                    player.hand.Remove(card);
                    player.mainDeck.Add(card);
                }
                player.mainDeck.enforceOrganize();
            }
            return true;
        }
    }

    private class SelectAbilityUtility : UFunction
    {
        public override float getUtility(SmartPlayer player, Card source)
        {
            // Scores the optional trigger at 0 for any player and source.
            return 0f;
        }
    }
}
