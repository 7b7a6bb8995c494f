/*
 * Defines a gear card with a mandatory trigger on the owner's damage actions that makes the
 * opponent lose 2 essence. The condition checks who owns the damage action's source and then
 * searches the opponent's other units in play for one already damaged. Only when such a unit is
 * found does the effect call loseEssenceAsEffect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RainOfBullets : MonoBehaviour
{
    private Gear card;
    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    void Awake()
    {
        this.GetComponent<TypeAuxCard>().type = type;
        this.GetComponent<TypeAuxCard>().subType = subType;
        this.GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start()
    {
        card = this.GetComponent<Gear>();
        card.type = type;
        card.subType = subType;
        card.faction = faction;
        card.labels = new List<Card.Label>();
        card.text = "Each time you damage an opponent's unit, if any of your opponent's unit are already damaged, your opponent discards 2.";
        card.printedCost = 2;
        card.fateNumber = 1;
        card.unique = false;
        card.cardInfo = new List<Card.Info>() { Card.Info.GEAR, Card.Info.DAMAGE, Card.Info.ESSENCE_LOSS };

        TriggerAbility triggeredAbility = new TriggerAbility(card);
        triggeredAbility.optional = false;
        triggeredAbility.performingCondition = new TriggerPerformingCondition();
        triggeredAbility.effect = new TriggerEffect();
        triggeredAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DAMAGE;
        triggeredAbility.attachOnSelfAction = true;
        // The trigger is attached only to the owner's own damage actions and is not optional.
        // Whenever the condition holds, the loss happens at no energy cost.
        triggeredAbility.attachOnOpponentAction = false;
        triggeredAbility.delayed = false;
        triggeredAbility.energyCost = 0;
        triggeredAbility.selectUFunction = new SelectAbilityUtility();
        card.triggeredAbilities.Add(triggeredAbility);

        card.cardName = "Rain Of Bullets";
        card.illustrator = "Owen Reyes";
        card.rarity = Card.Rarity.RARE;
        card.collectionNumber = 104;
        card.typeText = "Gear";
    }

    class TriggerPerformingCondition : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            DamageAction damageAction = (DamageAction)triggerAction.triggeringAction;
            // The damage action's source must belong to the opponent, and that card is left out of
            // the search. Example: with opponent units A and B in play and A as the source, the
            // trigger fires only if B is already damaged. If only A is damaged, nothing happens.
            if (damageAction.source.player == player.opponent)
            {
                foreach (Card opponentCard in player.opponent.cardsInPlay)
                {
                    if (opponentCard.type == Card.Type.UNIT && opponentCard != damageAction.source)
                    {
                        Unit unit = (Unit)opponentCard;
                        if (unit.damaged)
                            return true;
                    }
                }
            }
            return false;
        }
    }

    class TriggerEffect : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            player.opponent.loseEssenceAsEffect(2, LoseEnergyAction.NotFromHere.NONE);
            return true;
        }
    }

    class SelectAbilityUtility : UFunction
    {
        override public float getUtility(SmartPlayer player, Card source)
        {
            return 1f;
        }
    }
}
