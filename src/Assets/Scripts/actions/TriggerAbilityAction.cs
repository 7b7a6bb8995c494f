/*
 * Runs a card's triggered ability. perform picks the enter-play trigger for a card that just
 * entered play, and otherwise the first entry in triggeredAbilities. It then lowers the player's
 * trigger counters and clones the template into a child. The child waits for a target, resolves at
 * once for self-destroy triggers and the late combat steps, or pays its costs and goes onto the
 * stack. Resolving marks one trigger of the triggering action as handled and then runs the
 * ability's effect. Costs combine an energy cost with the ability's own cost effect.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/** TriggerAbilityAction implements the triggering of a card ability,
 * and its effects.
 */
public class TriggerAbilityAction : Action {

	/// <summary>
	/// Set by perform and copied into each child; the default cost, effect and target condition all
	/// read it.
	/// </summary>
	public TriggerAbility ability;
	/// <summary>
	/// The action whose trigger is being answered; the effect calls resolveOneTrigger on it.
	/// </summary>
	public Action triggeringAction;

	public TriggerAbilityAction(SmartPlayer pl) : base(pl) { 
		name = "TriggerAbilityAction";
		
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new Effect()); // instant effect does always work
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

	/// <summary>
	/// Copies the lists and the chosen ability into a child for one trigger. A mandatory ability
	/// makes the child uncancelable.
	/// </summary>
	public TriggerAbilityAction(TriggerAbilityAction defaultAction) : base(defaultAction.player) {
		name = "ChildrenTriggerAbilityAction";
		
		costs = new LinkedList<Effect>(defaultAction.costs);
		performingConditions = new LinkedList<Effect>(defaultAction.performingConditions);
		targetConditions = new LinkedList<Effect>(defaultAction.targetConditions);
		effects = new LinkedList<Effect>(defaultAction.effects);
		
		source = defaultAction.source;
		ability = defaultAction.ability;
		triggeringAction = defaultAction.triggeringAction;
		
		if(!ability.optional) {
			uncancelable = true;
		}
	}

    public override void perform(Card source)
    {
        base.perform(source);
        this.source = source;

        // When the card did not just enter play, triggeredAbilities must hold at least one entry,
        // or the indexing throws.
        if (!source.justEnteredPlay)
        {
            ability = source.triggeredAbilities[0];
            triggeringAction = source.triggeredAbilities[0].triggeringAction;
        }
        else
        {
            ability = source.enterPlayTrigger;
            triggeringAction = source.enterPlayTrigger.triggeringAction;
        }

        // The counters drop as soon as the trigger starts, before any cost is paid.
        // payCostsAndPushInStack reads obligatoryTriggersLeft to decide whether to keep the
        // initiative.
        player.triggersLeft--;
		
		if(!ability.optional) {
            player.obligatoryTriggersLeft--;
        }

        bool cond = false;

        if (ability.targetCondition != null)
        {
            cond = true;
        }

        if (cond)
        {
			TriggerAbilityAction tra = new TriggerAbilityAction(this);
            tra.waitingForTarget = true;
            player.setActionWaitingForTarget(tra, ability.chooseTargetMessage);
        }
        else if (ability.triggerOnSelfDestroy || TurnHelper.combatStep == TurnHelper.CombatStep.ATTRITIONSTEP
            || TurnHelper.combatStep == TurnHelper.CombatStep.COMBATFATESTEP || TurnHelper.combatStep == TurnHelper.CombatStep.FORCESTEP
            || TurnHelper.combatStep == TurnHelper.CombatStep.LOSSSTEP || TurnHelper.combatStep == TurnHelper.CombatStep.REGROUPSTEP)
        {
            // In these cases the ability is paid for and resolved immediately without using the
            // stack, and the player keeps the initiative.
            TriggerAbilityAction tra = new TriggerAbilityAction(this);
            tra.payCosts();
            tra.resolve();
            player.pass(true);
        }
        else
        {
            TriggerAbilityAction tra = new TriggerAbilityAction(this);
            tra.payCostsAndPushInStack();
        }
    }

	/// <summary>
	/// Runs the same resumable cost loop as payCosts. Once all costs are paid, it pushes the child
	/// onto the stack and keeps the initiative while keepInitiative is set or mandatory triggers
	/// remain. For example, after two obligatory triggers have counted down to 1, the player keeps
	/// the initiative to start the next one.
	/// </summary>
	protected override void payCostsAndPushInStack() {
        if (target != null)
        {
            player.writeDebug("Player: " + playerName + " PayCostsAndPushInStack-> Action:" + name + " source: " + source.name + " of "
                + getCardPlayerName(source) + " with target: " + target.name + " of " + getCardPlayerName(target));
        }
        else
        {
            player.writeDebug("Player: " + playerName + " PayCostsAndPushInStack-> Action:" + name + " source: " + source.name + " of "
                + getCardPlayerName(source) + " without target");
        }

		// this int index lets us come back at the same point after
		// being fired with a new choosing action.
		int index = 0;

		foreach (Effect effect in costs)
		{
		    if (index >= indexOfEffectToResolveAfterChoosing)
		    {
		        effect.resolve(player, source, target, this, false);
		    }
		    if (waitingForChoosing)
		    {
		        // we set the index of the effect we want to resolve after the player has finished choosing

		        indexOfEffectToResolveAfterChoosing = index;
		        break;
		    }
		    index++;
		}

        if(waitingForChoosing)
        {
            player.pass(true);
        }
        else
        {
            // if the actions requires no more user input, we reset the index
            indexOfEffectToResolveAfterChoosing = 0;
            source.pendingAction = this;
            player.stack.Push(this);
            if(keepInitiative || player.obligatoryTriggersLeft > 0) {
                player.pass(true);
            } else {
				player.pass(false);
			}
        }
	}



    /// <summary>
    /// Pays the costs without stacking, for the immediate path in perform. A cost that waits for a
    /// choice stores its index so the next call resumes there, and the index resets to zero once
    /// every cost is paid.
    /// </summary>
    protected void payCosts()
    {
        if (target != null)
        {
            player.writeDebug("Player: " + playerName + " PayCosts-> Action:" + name + " source: " + source.name + " of "
+ getCardPlayerName(source) + " with target: " + target.name + " of " + getCardPlayerName(target));
        }
        else
        {
            player.writeDebug("Player: " + playerName + " PayCosts-> Action:" + name + " source: " + source.name + " of "
                + getCardPlayerName(source) + " without target");
        }

        // this int index lets us come back at the same point after
        // being fired with a new choosing action.
        int index = 0;

        foreach (Effect effect in costs)
        {
            if (index >= indexOfEffectToResolveAfterChoosing)
            {
                effect.resolve(player, source, target, this, false);
            }
            if (waitingForChoosing)
            {
                // we set the index of the effect we want to resolve after the player has finished choosing
                indexOfEffectToResolveAfterChoosing = index;
                break;
            }
            index++;
        }

        if (!waitingForChoosing)
        {
            indexOfEffectToResolveAfterChoosing = 0;
        }
    }

    /// <summary>
    /// Only a cancel by the player marks the source as able to be triggered again for this player;
    /// a forced cancel does not.
    /// </summary>
    public override void cancel(bool byPlayer)
    {
		base.cancel(byPlayer);

		if(byPlayer) {
			source.setCanBeTriggered(true, player.firstPlayer);
		}
    }

    /// <summary>
    /// Marks one pending trigger of the triggering action as handled before running the ability's
    /// effect, and returns that effect's result.
    /// </summary>
    class DefaultEffect : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            TriggerAbilityAction taa = (TriggerAbilityAction) action;

            taa.triggeringAction.resolveOneTrigger();

            return taa.ability.effect.resolve(player, source, target, action, checking);
        }
    }

    /// <summary>
    /// In check mode, needs both enough resources for energyCost and a passing ability cost; an
    /// energyCost of 2 with 1 resource fails. When paying, energy is paid first and then the
    /// ability cost, whose result is ignored.
    /// </summary>
    class DefaultCost : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            TriggerAbilityAction taa = (TriggerAbilityAction)action;

            if (checking)
            {
                return(player.resourcePile.Count >= taa.ability.energyCost 
                    && taa.ability.cost.resolve(player, source, target, action, checking));
            }
            player.payEnergy(taa.ability.energyCost);
            
            taa.ability.cost.resolve(player, source, target, action, false);

            return true;
        }
    }

    /// <summary>
    /// Delegates to the ability's own target condition, and accepts any target when the ability has
    /// none.
    /// </summary>
    class DefaultTargetCondition : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            TriggerAbilityAction taa = (TriggerAbilityAction)action;
			if(taa.ability.targetCondition != null) {
				return(taa.ability.targetCondition.resolve(player, source, target, action, checking));
			}

			return true;
        }
    }
}
