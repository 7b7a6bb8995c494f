/*
 * Drives one action through its life on behalf of its player: perform records the source,
 * setTarget or a subclass calls payCostsAndPushInStack, which pays the costs and pushes the action
 * onto the shared stack, and resolve later runs the effects and marks the triggered abilities. A
 * cost or effect that needs a choice calls chooseCard, and the loop stops at its index.
 * addChoosenCard then resumes the costs or the effects from that same index, so the choice state
 * and indexOfEffectToResolveAfterChoosing must survive between these calls. In the checking
 * methods the last argument of Effect.resolve is true; when costs are paid or effects run it is
 * false.
 */
using System.Collections.Generic;

/**
 * Base of every game action (deploy, drain, move, battle...). A player performs an action on a source card;
 * the action may wait for a target or for a choice, pays its costs and goes to the stack (or resolves at once),
 * and when it resolves it runs its effects and triggers the abilities attached to it.
 * Each action has default costs, conditions and effects; cards in play add more (ongoing effects), which are
 * removed on each logic update by resetEffects and added again by the cards.
 */
public class Action
{
    public string name;
    public SmartPlayer player;
    public string playerName;
    public Card source;
    public Card target;

    public bool waitingForTarget;
    public bool waitingForChoosing;
    /// <summary>
    /// Handed to player.pass after the push, or to loseEnergyAction when energy must be lost first.
    /// </summary>
    public bool keepInitiative;
    public bool uncancelable;
    /// <summary>
    /// True only inside resolve, so checkTarget does not ask again for costs that were already
    /// paid.
    /// </summary>
    public bool resolving;
    public bool performing;

    public int resourceCostModifier; // extra resources to pay, set by the cost modifiers
    public int indexOfEffectToResolveAfterChoosing; // the cost or effect that asked for a choice resumes here
    /// <summary>
    /// Counts the abilities marked by resolveTriggeredAbilities; resolveOneTrigger counts it down
    /// and never below zero.
    /// </summary>
    public int abilitiesTriggered;

    public LinkedList<Effect> costs = new LinkedList<Effect>();
    public LinkedList<Effect> performingConditions = new LinkedList<Effect>();
    public LinkedList<Effect> targetConditions = new LinkedList<Effect>();
    public LinkedList<Effect> effects = new LinkedList<Effect>();
    public LinkedList<Effect> costModifiers = new LinkedList<Effect>();

    public List<TriggerAbility> triggeredAbilities = new List<TriggerAbility>();
    /// <summary>
    /// Builds up over successive choices and is cleared only by reset; chooseCard never offers a
    /// card already in it.
    /// </summary>
    public List<Card> choosenCards = new List<Card>();

    /// <summary>
    /// Keeps the cards marked as choosable, so that stopChoosing unmarks exactly those.
    /// </summary>
    private List<Card> cardsToChoose = new List<Card>();
    private bool choosingForEffects; // the choice was asked while resolving the effects, not while paying the costs

    public Action(SmartPlayer pl)
    {
        player = pl;
        playerName = pl.firstPlayer ? "Player 1" : "Player 2";
    }

    /// <summary>
    /// The effect is added as it is, without touching isDefault or firstPlayer, so resetEffects
    /// keeps it only if its own isDefault is already true.
    /// </summary>
    public void addDefaultCost(Effect cost)
    {
        costs.AddLast(cost);
    }

    public void addDefaultPerformingCondition(Effect performingCondition)
    {
        performingConditions.AddLast(performingCondition);
    }

    public void addDefaultTargetCondition(Effect targetCondition)
    {
        targetConditions.AddLast(targetCondition);
    }

    public void addDefaultEffect(Effect effect)
    {
        effects.AddLast(effect);
    }

    public void addEffect(Effect effect, bool firstPlayer)
    {
        addPlayerEffect(effects, effect, firstPlayer);
    }

    public void addPerformingCondition(Effect performingCondition, bool firstPlayer)
    {
        addPlayerEffect(performingConditions, performingCondition, firstPlayer);
    }

    public void addTargetCondition(Effect targetCondition, bool firstPlayer)
    {
        addPlayerEffect(targetConditions, targetCondition, firstPlayer);
    }

    public void addCostModifierEffect(Effect costModifier, bool firstPlayer)
    {
        addPlayerEffect(costModifiers, costModifier, firstPlayer);
    }

    /// <summary>
    /// Marks the effect as non-default and records its owner, so that resetEffects of that player
    /// removes it.
    /// </summary>
    private void addPlayerEffect(LinkedList<Effect> list, Effect effect, bool firstPlayer)
    {
        effect.isDefault = false;
        effect.firstPlayer = firstPlayer;
        list.AddLast(effect);
    }

    public void addTriggerAbility(TriggerAbility ability, bool firstPlayer)
    {
        // A second add of the same ability is ignored, and the ability keeps the owner it was
        // first given.
        if (!triggeredAbilities.Contains(ability))
        {
            ability.firstPlayer = firstPlayer;
            triggeredAbilities.Add(ability);
        }
    }

    // removes what the cards of a player added; what lasts until end of turn only at the end of the turn
    public void resetEffects(bool firstPlayer, bool endOfTurn)
    {
        removePlayerEffects(costs, firstPlayer, endOfTurn);
        removePlayerEffects(performingConditions, firstPlayer, endOfTurn);
        removePlayerEffects(targetConditions, firstPlayer, endOfTurn);
        removePlayerEffects(effects, firstPlayer, endOfTurn);
        removePlayerEffects(costModifiers, firstPlayer, endOfTurn);
        // Trigger abilities go whether or not it is the end of the turn.
        triggeredAbilities.RemoveAll(ability => ability.firstPlayer == firstPlayer);
    }

    private void removePlayerEffects(LinkedList<Effect> list, bool firstPlayer, bool endOfTurn)
    {
        LinkedListNode<Effect> node = list.First;
        while (node != null)
        {
            // Next is read before Remove, because removing a node unlinks it and its Next becomes
            // null.
            LinkedListNode<Effect> next = node.Next;
            // Example: an added effect with untilEndOfTurn set survives the per-update resets
            // (endOfTurn false) and goes only when endOfTurn is true.
            if (!node.Value.isDefault && node.Value.firstPlayer == firstPlayer && (endOfTurn || !node.Value.untilEndOfTurn))
                list.Remove(node);
            node = next;
        }
    }

    /// <summary>
    /// Checks without a target; when a condition fails, the costs are not checked.
    /// </summary>
    public bool check(Card card)
    {
        return checkPerformingConditions(card) && checkCosts(card, null);
    }

    internal virtual bool checkPerformingConditions(Card source)
    {
        foreach (Effect performingCondition in performingConditions)
        {
            if (!performingCondition.resolve(player, source, null, this, true))
                return false;
        }

        return true;
    }

    internal virtual bool checkCosts(Card source, Card target)
    {
        // Zeroed first so that repeated checks do not add the modifiers twice. The modifiers'
        // results are ignored, and they run before the costs so that each cost sees the final
        // extra amount.
        resourceCostModifier = 0;
        foreach (Effect costModifier in costModifiers)
            costModifier.resolve(player, source, target, this, true);

        foreach (Effect cost in costs)
        {
            if (!cost.resolve(player, source, target, this, true))
                return false;
        }

        return true;
    }

    internal virtual bool checkTarget(Card target)
    {
        foreach (Effect targetCondition in targetConditions)
        {
            if (!targetCondition.resolve(player, source, target, this, true))
                return false;
        }

        // Only outside resolve: a target picked before paying must still leave the costs payable.
        if (!resolving)
            return checkCosts(source, target);

        return true;
    }

    public void perform()
    {
        perform(null);
    }

    /// <summary>
    /// The base only marks the action as started and forgets any earlier target; subclasses carry
    /// on from here.
    /// </summary>
    public virtual void perform(Card source)
    {
        performing = true;
        this.source = source;
        target = null;
    }

    public virtual void setTarget(Card target)
    {
        this.target = target;
        waitingForTarget = false;
        player.setActionWaitingForTarget(null, string.Empty);
        payCostsAndPushInStack();
    }

    protected virtual void payCostsAndPushInStack()
    {
        int i = 0;

        // Recomputed here as in checkCosts, since the target may change the modifiers.
        resourceCostModifier = 0;
        foreach (Effect costModifier in costModifiers)
            costModifier.resolve(player, source, target, this, true);

        foreach (Effect cost in costs)
        {
            // Costs before the saved index were paid before the choice. Example: with costs A, B,
            // C where B asks for a card, the index becomes 1. After the choice the loop skips A
            // and runs B again, now with the chosen card, then C.
            if (i >= indexOfEffectToResolveAfterChoosing)
                cost.resolve(player, source, target, this, false);

            if (waitingForChoosing)
            {
                indexOfEffectToResolveAfterChoosing = i;
                break;
            }

            i++;
        }

        // The chooser keeps the initiative until a card is picked.
        if (waitingForChoosing)
            player.pass(true);
        else
        {
            indexOfEffectToResolveAfterChoosing = 0;

            player.showCards.Clear();

            // With energy still to lose, the action is not pushed here, and loseEnergyAction
            // carries keepInitiative instead.
            if (player.loseEnergyAction.energyToLose <= 0)
            {
                player.stack.Push(this);
                player.pass(keepInitiative);
            }
            else
            {
                player.loseEnergyAction.keepInitiative = keepInitiative;
                player.pass(true);
            }
        }
    }

    public virtual void resolve()
    {
        bool ok = true;
        int i = 0;

        resolving = true;
        // The action has left the stack, so its source no longer points at it.
        if (source != null)
            source.pendingAction = null;

        if (target != null && !checkTarget(target)) // the target is no longer legal
        {
            resolving = false;
            cancel(false);
            return;
        }

        // Resumes from the saved index as the costs do. An effect that fails resets the whole
        // action and skips the rest, and ok stays false so no triggers follow.
        foreach (Effect effect in effects)
        {
            if (i >= indexOfEffectToResolveAfterChoosing)
                ok = effect.resolve(player, source, target, this, false);

            if (waitingForChoosing)
            {
                indexOfEffectToResolveAfterChoosing = i;
                break;
            }

            if (!ok)
            {
                reset();
                break;
            }

            i++;
        }

        // Cleared before passing, so later target checks go back to checking costs.
        resolving = false;

        if (waitingForChoosing)
            player.pass(true);
        else
        {
            indexOfEffectToResolveAfterChoosing = 0;
            performing = false;

            if (ok)
                resolveTriggeredAbilities();
        }
    }

    public virtual void cancel(bool byPlayer)
    {
        // Unmarks the choosable cards first, while cardsToChoose still holds them.
        if (waitingForChoosing)
            stopChoosing();

        waitingForTarget = false;
        performing = false;
        indexOfEffectToResolveAfterChoosing = 0;

        if (player.actionWaitingForTarget == this)
            player.setActionWaitingForTarget(null, string.Empty);

        // Does nothing if the action was never pushed, since Stack.Remove changes the count only
        // when the action is found.
        player.stack.Remove(this);
        if (source != null)
            source.pendingAction = null;

        player.pass(true);
    }

    /// <summary>
    /// Clears the run state only; the cost, condition and effect lists, the trigger abilities and
    /// abilitiesTriggered stay.
    /// </summary>
    public virtual void reset()
    {
        source = null;
        target = null;
        waitingForTarget = false;
        waitingForChoosing = false;
        keepInitiative = false;
        performing = false;
        resolving = false;
        resourceCostModifier = 0;
        indexOfEffectToResolveAfterChoosing = 0;
        choosenCards.Clear();
    }

    // n: 0 when a cost asks for the choice, 1 when an effect does; the choice resumes the costs or the effects
    public void chooseCard(List<Card> cards, int n, string message)
    {
        // Cards already chosen are not offered. A card that is neither in play nor in the player's
        // hand is put among showCards so the player can see it.
        choosingForEffects = n > 0;
        waitingForChoosing = true;
        player.actionWaitingForChoosing = this;

        player.showCards.Clear();
        cardsToChoose.Clear();
        foreach (Card card in cards)
        {
            if (!choosenCards.Contains(card))
            {
                if (!card.isInPlay && !player.hand.Contains(card))
                    player.showCards.Add(card);

                card.setCanBeChoosen(true, player.firstPlayer);
                cardsToChoose.Add(card);
            }
        }

        player.chat.AddSystemChatEntry(message, player.firstPlayer, -1);
    }

    public void addChoosenCard(Card card)
    {
        choosenCards.Add(card);
        stopChoosing();
        player.actionWaitingForChoosing = null;

        // resolve resumes at the saved effect; it passes only when it stops for another choice, so
        // the pass is made here when it finished.
        if (choosingForEffects)
        {
            resolve();
            if (!waitingForChoosing)
                player.pass(true);
        }
        else
            payCostsAndPushInStack();
    }

    private void stopChoosing()
    {
        foreach (Card card in cardsToChoose)
            card.setCanBeChoosen(false, player.firstPlayer);

        cardsToChoose.Clear();
        player.showCards.Clear();
        waitingForChoosing = false;
    }

    // marks the cards whose abilities attached to this action trigger now, as Deploy does for enter play triggers
    public void resolveTriggeredAbilities()
    {
        // Each ability is checked for its card's owner, who may be the other player, through a new
        // TriggerAbilityAction linked to this action. The owner's counters grow only when its
        // condition and cost both pass, and an ability that is not optional also adds to the
        // obligatory ones.
        foreach (TriggerAbility ability in triggeredAbilities)
        {
            SmartPlayer owner = ability.card.player;
            TriggerAbilityAction trigger = new TriggerAbilityAction(owner);
            trigger.triggeringAction = this;
            trigger.ability = ability;
            ability.triggeringAction = this;

            if (ability.performingCondition == null || ability.performingCondition.resolve(owner, ability.card, null, trigger, true))
                if (ability.cost == null || ability.cost.resolve(owner, ability.card, null, trigger, true))
                {
                    if (!ability.optional)
                        owner.obligatoryTriggersLeft++;

                    ability.card.setCanBeTriggered(true, owner.firstPlayer);

                    owner.triggersLeft++;
                    abilitiesTriggered++;
                }
        }
    }

    public void resolveOneTrigger()
    {
        if (abilitiesTriggered > 0)
            abilitiesTriggered--;
    }

    public void resetTriggerCounter()
    {
        abilitiesTriggered = 0;
    }

    public bool hasTriggeredSomething()
    {
        return abilitiesTriggered > 0;
    }

    public bool isStacked()
    {
        // The stack is shared, so this is true whichever player's stack is asked.
        return player.stack.actions.Contains(this);
    }

    public bool isPerforming()
    {
        return performing;
    }

    public bool isResolving()
    {
        return resolving;
    }

    public string getCardPlayerName(Card card)
    {
        // Names the card's player, who may differ from this action's player.
        return card.player.firstPlayer ? "Player 1" : "Player 2";
    }
}
