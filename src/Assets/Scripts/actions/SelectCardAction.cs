/*
 * Lets a player pick one card from a shown list. perform stores the list, has the player's logic
 * class display it and parks the action until a target is set. The target condition accepts only
 * cards in that stored list, while the cost, performing condition and effect are no-ops that
 * return true.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/** SelectCardAction implements a players choice of a card from
 * a list of shown cards.
 */
public class SelectCardAction : Action {
    /// <summary>
    /// Set by perform. While it is null, every target is rejected.
    /// </summary>
    List<Card> cardList;
	
	public SelectCardAction(SmartPlayer pl) : base(pl) { 
		name = "SelectCardAction";
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}
	
	public void perform(Card source, List<Card> cards)
	{
        base.perform(source);
        this.source = source;
        cardList = cards;

        // player is cast to the logic class that matches firstPlayer; if the object is of another
        // type, the cast throws InvalidCastException.
        if (player.firstPlayer)
        {
            ((FirstPlayerLogic)player).showCardsToSelect(cards);
        }
        else
        {
            ((SecondPlayerLogic)player).showCardsToSelect(cards);
        }
		waitingForTarget = true;
		player.setActionWaitingForTarget(this, "SelectCard");
	}

    class DefaultPerformingCondition : Effect 
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
    }

    class DefaultEffect : Effect 
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) 
        {
			return true;
		}
    }

    class DefaultCost : Effect 
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) 
        {
			return true;
		}
    }

    class DefaultTargetCondition : Effect 
    {
        public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking) {
			SelectCardAction sca = (SelectCardAction) action;
            if (sca.cardList != null && sca.cardList.Contains(target)) { 
                return true;
            }
            return false;
		}
    }
}
