/*
 * Defines a unique gear card with two abilities. Its ongoing effect raises the owner's
 * resourceActivationBonus by one each time it resolves, matching the "produce 1 more" text. An
 * optional trigger, attached to destroy actions of either player, checks that the destroyed card
 * is one of the owner's Electric units and then adds a token to the owner's pool. Its utility
 * scores 1 in every state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class Condenser : MonoBehaviour
{
    private Gear gear;
    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    class TriggeredPerforming : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            // The trigger hangs on destroy actions, so the action is a TriggerAbilityAction whose
            // triggeringAction source is the destroyed card. All three tests must hold: it is a
            // unit, it has the Electric label, and it belongs to this player.
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            if (triggerAction.triggeringAction.source.type == Card.Type.UNIT &&
                triggerAction.triggeringAction.source.labels.Contains(Card.Label.ELECTRIC) &&
                triggerAction.triggeringAction.source.player == player)
                return true;
            return false;
        }
    }

    class TriggeredEffect : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            player.addPoolToken();
            return false;
        }
    }

    class Ongoing : Effect
    {
        public override Boolean resolve(SmartPlayer player, Card source, Card target, Action action, Boolean checking)
        {
            player.activationAction.resourceActivationBonus++;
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
        gear.labels = new List<Card.Label>() { Card.Label.FACTORY, Card.Label.ELECTRIC };
        gear.text = "Unique.\nYou may produce 1 more.\nAfter one of your electric units is destroyed you may add one token to your pool";
        gear.printedCost = 0;
        gear.fateNumber = 3;
        gear.unique = true;
        gear.cardInfo = new List<Card.Info>() { Card.Info.GEAR, Card.Info.RESOURCE, Card.Info.POOL_TOKEN };
        gear.ongoingAbility = new Ongoing();

        TriggerAbility triggeredAbility = new TriggerAbility(gear);
        triggeredAbility.optional = true;
        triggeredAbility.performingCondition = new TriggeredPerforming();
        triggeredAbility.effect = new TriggeredEffect();
        triggeredAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;
        // Attaching to both self and opponent destroy actions lets the trigger fire whoever
        // performs the destroy. The ownership test in TriggeredPerforming narrows it to the
        // owner's units.
        triggeredAbility.attachOnSelfAction = true;
        triggeredAbility.attachOnOpponentAction = true;
        triggeredAbility.delayed = false;
        triggeredAbility.triggerOnSelfDestroy = false;
        triggeredAbility.selectUFunction = new SelectAbilityUtility();
        gear.triggeredAbilities.Add(triggeredAbility);

        gear.cardName = "Condenser";
        gear.illustrator = "Ivy Lambert";
        gear.rarity = Card.Rarity.UNCOMMON;
        gear.collectionNumber = 101;
        gear.typeText = "Gear";
        gear.labelsText = "Factory - Electric";
    }
}
