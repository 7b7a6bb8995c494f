/*
 * Defines a gear card that attaches to an air location and carries one optional trigger on destroy
 * actions. The performing condition accepts only the destruction of one of the owner's Glider air
 * units from the very location the workshop is attached to. The effect, paid with 2 energy, moves
 * that glider from the discard pile to the consumed pile. Type, subtype and faction are written as
 * literals in both Awake and Start instead of being kept in fields.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GliderWorkshop : MonoBehaviour
{
    private Gear card;

    void Awake()
    {
        this.GetComponent<TypeAuxCard>().type = Card.Type.GEAR;
        this.GetComponent<TypeAuxCard>().subType = Card.SubType.NONE;
        this.GetComponent<TypeAuxCard>().faction = Card.Faction.TECHNOCRAT;
    }

    // Use this for initialization
    void Start()
    {
        card = this.GetComponent<Gear>();
        card.type = Card.Type.GEAR;
        card.subType = Card.SubType.NONE;
        card.faction = Card.Faction.TECHNOCRAT;
        card.labels = new List<Card.Label>() { Card.Label.FACTORY };
        card.text = "After your glider here is destroyed, you may spend 2. If you do, remove that glider from your discard pile and put it on top of your consumed pile.";
        card.printedCost = 2;
        card.fateNumber = 4;
        card.unique = false;
        // These attach rules restrict the gear to air locations, which is what makes
        // gear.attachedTo comparable with destroyedFrom in the performing condition.
        card.typeAttachesTo = Card.Type.LOCATION;
        card.subtypeAttachesTo = Card.SubType.AIR;
        card.cardInfo = new List<Card.Info>() { Card.Info.GEAR };
     
        TriggerAbility triggeredAbility = new TriggerAbility(card);
        triggeredAbility.optional = true;
        triggeredAbility.performingCondition = new TriggerPerformingCondition();
        triggeredAbility.effect = new TriggerEffect();

        triggeredAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;

        triggeredAbility.attachOnSelfAction = true;
        triggeredAbility.attachOnOpponentAction = true;
        triggeredAbility.delayed = false;
        triggeredAbility.energyCost = 2;
        triggeredAbility.selectUFunction = new SelectAbilityUtility();

        card.triggeredAbilities.Add(triggeredAbility);

        card.cardName = "Glider Workshop";
        card.illustrator = "Ivy Lambert";
        card.rarity = Card.Rarity.UNCOMMON;
        card.collectionNumber = 102;
        card.typeText = "Gear (Air Area)";
        card.labelsText = "Factory";
    }

    class TriggerPerformingCondition : Effect
    {

        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            DestroyAction destroyAction = (DestroyAction)triggerAction.triggeringAction;
            Gear gear = (Gear)source;
            // destroyedFrom is the place the unit was destroyed at. Comparing it with attachedTo
            // ties the trigger to gliders lost at this workshop's own area.
            if (gear.attachedTo == destroyAction.destroyedFrom &&
                destroyAction.source.player == player &&
                destroyAction.source.type == Card.Type.UNIT && destroyAction.source.subType == Card.SubType.AIR &&
                destroyAction.source.labels.Contains(Card.Label.GLIDER))
                return true;

            return false;
        }
    }
    class TriggerEffect : Effect
    {

        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            // If the glider has already left the discard pile when this resolves, nothing moves
            // and the effect returns false.
            if (player.discardPile.Contains(triggerAction.triggeringAction.source))
            {
                DestroyAction destroyAction = (DestroyAction)triggerAction.triggeringAction;
                player.discardPile.Remove(destroyAction.source);
                player.consumedPile.Add(destroyAction.source);

                return true;
            }

            return false;
        }
    }
    class SelectAbilityUtility : UFunction
    {

        override public float getUtility(SmartPlayer player, Card source)
        {
            // This scores 1 in every state, so the AI's utility never argues against paying the 2.
            return 1f;
        }
    }
}
