/*
 * Makes a player lose energy one card at a time, each card taken from the top of the main deck,
 * consumed pile or resource pile, or from the hand, and sent to the discard pile. energyToLose
 * counts the cards still owed; each resolve removes one card and decrements it, and notFromHere
 * can rule out some of the four sources. When the count reaches zero a stored followingAction is
 * pushed onto the stack, so paying energy can gate another action. The cost always passes and the
 * action cannot be cancelled.
 */
using System.Collections.Generic;
using UnityEngine;

public class LoseEnergyAction : Action
{
    public int energyToLose;
    public Action followingAction;
    /// <summary>
    /// Which sources the next card may not come from; set back to NONE once all the energy is lost.
    /// </summary>
    public LoseEnergyAction.NotFromHere notFromHere;
    public List<Card> waitingTriggers;

    public LoseEnergyAction(SmartPlayer pl)
        : base(pl)
    {
        this.name = "LoseEnergyAction";
        this.uncancelable = true;
        this.waitingTriggers = new List<Card>();
        this.addDefaultCost(new LoseEnergyAction.DefaultCost());
        this.addDefaultPerformingCondition(new LoseEnergyAction.DefaultPerformingCondition());
        this.addDefaultTargetCondition(new LoseEnergyAction.DefaultTargetCondition());
        this.addDefaultEffect(new LoseEnergyAction.DefaultEffect());
    }
	
	/// <summary>
	/// A null source means the player must pick the card; otherwise the source itself is the card
	/// lost and the action resolves at once.
	/// </summary>
	public override void perform(Card source)
    {
        base.perform(source);
        if ((Object)source == (Object)null)
        {
            this.waitingForTarget = true;
            this.player.setActionWaitingForTarget(this, string.Empty);
        }
        else
        {
            this.target = source;
            this.resolve();
        }
    }

    public override void setTarget(Card target)
    {
        this.player.writeDebug("Player: " + this.playerName + " SetTarget-> Action:" + this.name + " sets target: " + ((Object)target).name + " of " + this.getCardPlayerName(target));
        this.waitingForTarget = false;
        this.player.setActionWaitingForTarget((Action)null, string.Empty);
        this.target = target;
        this.resolve();
    }

    /// <summary>
    /// Each name lists excluded sources, which the target condition maps as HAND to the hand,
    /// RESERVE to the main deck, USED to the consumed pile and ACTIVE to the resource pile; no
    /// value excludes all four.
    /// </summary>
    public enum NotFromHere : byte
    {
	    NONE,
		HAND,
        RESERVE,
        USED,
        ACTIVE,
        HAND_RESERVE,
        HAND_USED,
        HAND_ACTIVE,
		RESERVE_USED,
		RESERVE_ACTIVE,
		USED_ACTIVE,
		HAND_RESERVE_USED,
		HAND_RESERVE_ACTIVE,
		HAND_USED_ACTIVE,
		RESERVE_USED_ACTIVE,
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            LoseEnergyAction loseEnergyAction = (LoseEnergyAction)action;
            // Nothing is done once the count is zero or negative.
            if (loseEnergyAction.energyToLose > 0)
                return true;
            return false;
        }
    }

    private class DefaultEffect : Effect
    {
        public DefaultEffect()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            bool pass = true;
            PlayerStats.discardedCard(player.firstPlayer);

            LoseEnergyAction loseEnergyAction = (LoseEnergyAction)action;
            // Removes the target from the first source it matches, checking the top of the main
            // deck, then the consumed pile, then the resource pile, then the hand; pile cards are
            // laid flat, keeping only their yaw.
            if (player.mainDeck.Count > 0 && (Object)player.mainDeck.Top() == (Object)target)
            {
                player.mainDeck.Remove(target);
                target.desiredRotation = Quaternion.Euler(0.0f, target.transform.localRotation.eulerAngles.y, 0.0f);
            }
            else if (player.consumedPile.Count > 0 && (Object)player.consumedPile.Top() == (Object)target)
            {
                player.consumedPile.Remove(target);
                target.desiredRotation = Quaternion.Euler(0.0f, target.transform.localRotation.eulerAngles.y, 0.0f);
            }
            else if (player.resourcePile.Count > 0 && (Object)player.resourcePile.Top() == (Object)target)
            {
                target.desiredRotation = Quaternion.Euler(0.0f, target.transform.localRotation.eulerAngles.y, 0.0f);
                player.resourcePile.Remove(target);
            }
            else if (player.hand.Contains(target))
            {
                // A card from the hand also has its zoom view cleared, through the card's front
                // for the first player.
                player.hand.Remove(target);
                if (player.firstPlayer)
                    target.front.zoomCard.Clear();
                else // (a hidden card's Front has not started: the zoom is found as Front.Start finds it)
                    Camera.main.GetComponent<MainCamera>().zoomCard.clearOnClient();
            }
            // Whatever the source, the card is shown and moved to the discard pile, then the
            // player waits one second.
            player.temporalShowCard.AddAndRemove(target, player.discardPile, null, 1.0f);
            player.Wait(1.0f);
            // Turns off the selection highlights on the three piles and the hand now that a card
            // has been picked.
            player.mainDeck.stopEmittingHalo(firstPlayer);
            player.resourcePile.stopEmittingHalo(firstPlayer);
            player.consumedPile.stopEmittingHalo(firstPlayer);
            foreach (Card card in player.hand)
                card.setCanBeTargeted(false, firstPlayer);
            // Example: with energyToLose at 2 the first card leaves 1, so pass stays true and
            // notFromHere is kept; the second card reaches 0 and hands over to followingAction.
            --loseEnergyAction.energyToLose;
            if (loseEnergyAction.energyToLose <= 0)
            {
                loseEnergyAction.notFromHere = NotFromHere.NONE;
                if (loseEnergyAction.followingAction != null)
                {
                    // Deploy and interrupt actions have their source card taken out of the hand
                    // before being stacked; other following actions leave it where it is.
                    if (loseEnergyAction.followingAction.GetType() == typeof(DeployAction) || loseEnergyAction.followingAction.GetType() == typeof(PlayInterruptAction))
                        player.hand.Remove(loseEnergyAction.followingAction.source);
                    player.stack.Push(loseEnergyAction.followingAction);
                    loseEnergyAction.followingAction = (Action)null;
                    // The following action is used once, and whether the player passes now follows
                    // its keepInitiative flag.
                    pass = loseEnergyAction.keepInitiative;
                }
                else
                    pass = true;
            }
            player.pass(pass);
            return true;
        }
    }

    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }

    private class DefaultTargetCondition : Effect
    {
        public DefaultTargetCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            LoseEnergyAction loseEnergyAction = (LoseEnergyAction)action;
            // The following action's source card can never be chosen, so a card cannot pay for
            // itself.
            if (loseEnergyAction.followingAction != null && (Object)target == (Object)loseEnergyAction.followingAction.source)
                return false;
            // Each top is left null when its pile is empty.
            Card mainDeckTop;
            if (player.mainDeck.Count > 0)
                mainDeckTop = player.mainDeck.Top();
            else
                mainDeckTop = null;
            Card consumedPileTop;
            Card resourcePileTop;
            if (player.resourcePile.Count > 0)
                resourcePileTop = player.resourcePile.Top();
            else
                resourcePileTop = null;
            if (player.consumedPile.Count > 0)
                consumedPileTop = player.consumedPile.Top();
            else
                consumedPileTop = null;
            // Accepts the target only from sources not excluded. Example: RESERVE_USED rules out
            // the main deck and the consumed pile, leaving the resource pile top and the hand.
            switch (loseEnergyAction.notFromHere)
            {
                case LoseEnergyAction.NotFromHere.NONE: if ((Object)mainDeckTop == (Object)target || (Object)consumedPileTop == (Object)target || (Object)resourcePileTop == (Object)target || player.hand.Contains(target))
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.HAND:if ((Object)mainDeckTop == (Object)target || (Object)consumedPileTop == (Object)target || (Object)resourcePileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.RESERVE:if (player.hand.Contains(target) || (Object)consumedPileTop == (Object)target || (Object)resourcePileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.USED:if (player.hand.Contains(target) || (Object)player.mainDeck.Top() == (Object)target || (Object)resourcePileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.ACTIVE:if ((Object)mainDeckTop == (Object)target || (Object)consumedPileTop == (Object)target || player.hand.Contains(target))
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.HAND_RESERVE:if ((Object)consumedPileTop == (Object)target || (Object)resourcePileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.HAND_USED:if ((Object)mainDeckTop == (Object)target || (Object)resourcePileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.HAND_ACTIVE:if ((Object)mainDeckTop == (Object)target || (Object)consumedPileTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.RESERVE_USED:if ((Object)resourcePileTop == (Object)target || player.hand.Contains(target))
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.RESERVE_ACTIVE:if ((Object)consumedPileTop == (Object)target || player.hand.Contains(target))
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.USED_ACTIVE:if ((Object)mainDeckTop == (Object)target || player.hand.Contains(target))
                        return true;
                    break;
				case LoseEnergyAction.NotFromHere.HAND_RESERVE_USED:if ((Object)resourcePileTop == (Object)target)
                        return true;
                    break;
				case LoseEnergyAction.NotFromHere.HAND_RESERVE_ACTIVE:if ((Object)consumedPileTop == (Object)target)
                        return true;
                    break;
				case LoseEnergyAction.NotFromHere.HAND_USED_ACTIVE:if ((Object)mainDeckTop == (Object)target)
                        return true;
                    break;
                case LoseEnergyAction.NotFromHere.RESERVE_USED_ACTIVE:if (player.hand.Contains(target))
                        return true;
                    break;
                // Any value outside the listed ones rejects every target.
                default:
                    return false;
            }
            return false;
        }
    }
}
