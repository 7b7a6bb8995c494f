/*
 * Plays a DISRUPT card from the hand and resolves its effects. perform clones this template into a
 * child action. The child either waits for the player to pick a target or pays its costs and goes
 * onto the player's stack at once. Each child copies the template's cost, condition and effect
 * lists and adds the card's own cost, performing condition, target condition and effect. Before
 * any cost is checked or paid, source.cost is recomputed from printedCost plus the cost modifiers.
 * Cost payment can pause for a player choice and later resume at a saved index. Once costs are
 * done, the card leaves the hand, unique names are recorded and the initiative is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/** PlayInterruptAction implements the playing of a card, and its
 * effects.
 */
public class PlayInterruptAction : Action {

	/// <summary>
	/// The template action registers the generic rules: energy equal to the card's cost, play only
	/// in a valid phase with initiative, any target accepted, and on resolution the card moves to
	/// the discard or consumed pile.
	/// </summary>
	public PlayInterruptAction(SmartPlayer pl) : base(pl) { 
		name = "PlayInterruptAction";
		addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
	}

	/// <summary>
	/// Builds a child for one play of the card. The lists are copied so the card's own effects can
	/// be added without touching the template, which is reused for every later play. The source
	/// must be an Interrupt, or the cast throws InvalidCastException.
	/// </summary>
	public PlayInterruptAction(PlayInterruptAction defaultAction) : base(defaultAction.player) {
		name = "ChildrenPlayInterruptAction";

		costs = new LinkedList<Effect>(defaultAction.costs);
		performingConditions = new LinkedList<Effect>(defaultAction.performingConditions);
		targetConditions = new LinkedList<Effect>(defaultAction.targetConditions);
		effects = new LinkedList<Effect>(defaultAction.effects);
		
		source = defaultAction.source;
		Interrupt it = (Interrupt)source;

        if (it.costEffect != null)
        {
			addDefaultCost(it.costEffect);
		}
		if (it.performingCondition != null) {
			addDefaultPerformingCondition(it.performingCondition);
		}
		if (it.targetCondition != null) {
			addDefaultTargetCondition(it.targetCondition);
		}
		if (it.effect != null) {
			addDefaultEffect(it.effect);
		}
		
		// Carried over so payCostsAndPushInStack passes with the template's initiative setting.
		keepInitiative = defaultAction.keepInitiative;
	}

    /// <summary>
    /// Recomputes the card's current cost before checking it. costModifier starts at zero and the
    /// modifier effects run in check mode; if they leave it at -1, a printed cost of 3 becomes 2.
    /// The base checks then run. If they pass, a card with its own cost effect must also pass that
    /// effect in check mode, while a card without one passes on the base checks alone.
    /// </summary>
    internal override bool checkCosts(Card source, Card target)
    {
        // Without this reset, a modifier value left from an earlier calculation would carry into
        // this one.
        source.costModifier = 0;
        if (source.costModifierEffect != null)
        {
            source.costModifierEffect.resolve(player, source, target, this, true);
        }
        foreach (Effect effect in costModifiers)
        {
            effect.resolve(player, source, target, this, true);
        }
        source.cost = source.printedCost + source.costModifier;

        if (base.checkCosts(source, target))
        {
            Interrupt interrupt = (Interrupt)source;
            if (interrupt.costEffect != null)
            {
                if (interrupt.costEffect.resolve(player, source, target, this, true))
                {
                    if (target != null)
                    {
                        player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of "
                            + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
                    }
                    else
                    {
                        player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of "
                                    + getCardPlayerName(source) + " passed without target");
                    }
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                if (target != null)
                {
                    player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of "
                        + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
                }
                else
                {
                    player.writeDebug("Player: " + playerName + " checkCosts-> Action:" + name + " source: " + source.name + " of "
                                + getCardPlayerName(source) + " passed without target");
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Passes only when the base conditions pass and, if the card has its own performing condition,
    /// that condition passes too. That condition gets a null target because no target has been
    /// chosen at this point.
    /// </summary>
    internal override bool checkPerformingConditions(Card source)
    {
        if (base.checkPerformingConditions(source))
        {
            Interrupt interrupt = (Interrupt)source;
            if (interrupt.performingCondition != null)
            {
                if (interrupt.performingCondition.resolve(player, source, null, this, true))
                {
                    player.writeDebug("Player: " + playerName + " checkPerformingConditions-> Action:" + name + " source: " + source.name + " of "
                        + getCardPlayerName(source) + " passed");
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                player.writeDebug("Player: " + playerName + " checkPerformingConditions-> Action:" + name + " source: " + source.name + " of "
                        + getCardPlayerName(source) + " passed");
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Checks a proposed target against every target condition of this action and then the card's
    /// own, failing on the first false. Outside resolution, the costs must also be payable for that
    /// target, because the cost modifiers are given the target and the computed cost can depend on
    /// it. While resolving is set, the condition checks alone decide.
    /// </summary>
    internal override bool checkTarget(Card target)
    {
        foreach(Effect effect in targetConditions)
        {
            bool condition = effect.resolve(player, source, target, this, true);
            if(!condition)
            {
                return false;
            }
        }
        if(source.targetCondition != null)
        {
            bool condition = source.targetCondition.resolve(player, source, target, this, true);
            if (!condition)
            {
                return false;
            }
        }
        if (!resolving)
        {
            if (checkCosts(source, target))
            {
                player.writeDebug("Player: " + playerName + " CheckTarget-> Action:" + name + " source: " + source.name + " of "
                    + getCardPlayerName(source) + " passed with target: " + target.name + " of " + getCardPlayerName(target));
                return true;
            }
            return false;
        }
        else
        {
            return true;
        } 
    }

    /// <summary>
    /// Every play works on a fresh child, so the template's lists stay unchanged. A card with a
    /// target condition parks the child with the player, showing the card's choose-target message,
    /// until a target is chosen. Otherwise the child pays its costs and goes onto the stack
    /// immediately.
    /// </summary>
    public override void perform (Card source)
	{
		base.perform(source);
		this.source = source;
		
		bool cond = false;
		Interrupt inter = (Interrupt)source;
 		
		if(inter.targetCondition != null)
		{
			cond = true;
		}
		
		if(cond) {
			PlayInterruptAction pia = new PlayInterruptAction(this);
			pia.waitingForTarget = true;
			player.setActionWaitingForTarget(pia, inter.chooseTargetMessage);
		} else {
			PlayInterruptAction pia = new PlayInterruptAction(this);
			pia.payCostsAndPushInStack();
		}
	}

	/// <summary>
	/// Recomputes the cost as checkCosts does, then resolves the cost effects in order, starting
	/// from indexOfEffectToResolveAfterChoosing. If a cost sets waitingForChoosing, the loop stops
	/// and stores that index, so the next call resumes at the same effect instead of paying earlier
	/// costs twice. For example, with three costs where the second asks for a choice, the next call
	/// skips index 0 and starts at 1.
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
        source.costModifier = 0;
        if (source.costModifierEffect != null)
        {
            source.costModifierEffect.resolve(player, source, target, this, true);
        }
        foreach (Effect effect in costModifiers)
        {
            effect.resolve(player, source, target, this, true);
        }
        source.cost = source.printedCost + source.costModifier;
		foreach(Effect effect in costs)
		{
			if(index >= indexOfEffectToResolveAfterChoosing) {
				effect.resolve(player, source, target, this, false);
			}
			if(this.waitingForChoosing) {
                // we set the index of the effect we want to resolve after
                // the player has finished choosing
                indexOfEffectToResolveAfterChoosing = index;
				break;
			}
            index++;
		}
		
		if(this.waitingForChoosing)
		{
			// if the action is waiting for the player to choose of have to confirm something, we do not trigger any abilities, because the action is not yet resolved.
            indexOfEffectToResolveAfterChoosing = index;
            // Passing true keeps the initiative, as pass(keepInitiative) does below, so this
            // player stays the one to act while the choice is pending.
            player.pass(true);
		}
		else
		{
            // if the actions requires no more user input, we reset the index
            indexOfEffectToResolveAfterChoosing = 0;
            player.showCards.Clear();
			// If energy is still left to lose after paying, the card is not played yet. The
			// energy-loss action takes over with this action's initiative setting, and the card
			// stays in hand.
			if(player.loseEnergyAction.energyToLose <= 0) {
				// Removing the card from the hand also makes DefaultPerformingCondition reject
				// another play of the same card. pendingAction links the card to the action now on
				// the stack.
				player.hand.Remove(source);
				source.pendingAction = this;
				player.stack.Push(this);
                if(source.unique)
                {
                    // Recorded by name, so any copy of the same unique card is refused by
                    // DefaultPerformingCondition while the name stays in this list.
                    player.uniqueInterruptsPlayedThisTurn.Add(source.name);
                }
                player.pass(keepInitiative);
			} else {
				player.loseEnergyAction.keepInitiative = keepInitiative;
				player.pass(true);
			}
		}
	}

    /// <summary>
    /// A cancel not made by the player puts the card in the discard pile; a cancel by the player
    /// leaves the card where it is.
    /// </summary>
    public override void cancel(bool byPlayer)
    {
        if(!byPlayer)
        {
            player.discardPile.Add(source);
        }
        base.cancel(byPlayer);
    }

    /// <summary>
    /// Playing is allowed only after the ready phase and before turn end. The combat step must not
    /// be attrition, combat fate, force, loss or regroup, and no choice may be pending. The card
    /// must be typed DISRUPT, and a unique card must not have its name in the played list.
    /// </summary>
    class DefaultPerformingCondition : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Standard condition is you can play the card it if you have the initiative 
			// and if its an interrupt in your hand.
			if(TurnHelper.phase > TurnHelper.Phase.READYPHASE
				&& TurnHelper.phase < TurnHelper.Phase.TURNEND
				&& TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP
				&& TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP
				&& TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP
				&& TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP
				&& TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP
				&& TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)
				&& player.hand.Contains(source) 
				&& player.actionWaitingForChoosing == null)
			{
				if(source.type == Card.Type.DISRUPT) {

                    if(source.unique && player.uniqueInterruptsPlayedThisTurn.Contains(source.name))
                    {
                        return false;
                    }
					return true;
				}
			}
            return false;
        }
    }

    /// <summary>
    /// Runs when the action resolves from the stack. It records the play in the statistics, then
    /// moves the card to the discard pile if its subtype is DISCARD, and otherwise to the consumed
    /// pile.
    /// </summary>
    class DefaultEffect : Effect
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			PlayerStats.playedDisrupt(player.firstPlayer);
			
			player.hand.Remove(source);
			if(source.subType == Card.SubType.DISCARD) {
				player.discardPile.Add(source);
			} else {
				player.consumedPile.Add(source);
			}
			
			return true;
		}
    }

    /// <summary>
    /// In check mode, only compares the resource pile size with the current cost; for example, 3
    /// resources against a cost of 4 fails. Otherwise it pays that much energy. The cost used is
    /// the one just recomputed from the printed cost and the modifiers.
    /// </summary>
    class DefaultCost : Effect
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (checking) {
				return(player.resourcePile.Count >= source.cost);
			}
			
			player.payEnergy(source.cost);
			
			return true;
		}
    }

    /// <summary>
    /// Accepts any target; the only narrowing comes from the card's own target condition.
    /// </summary>
    class DefaultTargetCondition : Effect
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }
}
