/*
 * Trades a card from the player's hand for a pool token: the card goes to the discard pile, and
 * the action resolves at once without the stack. The effect sets cardAdded and the performing
 * condition tests it, so after one card the action no longer passes. Nothing in this class clears
 * the flag.
 */
using System;
public class AddPoolCardAction : Action {
	public bool cardAdded;


	public AddPoolCardAction(SmartPlayer pl): base(pl) {
		name = "AddPoolCardAction";
		
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}

	public override void perform(Card card) {
		base.perform(source);
		source = card;
		// No target step and no real cost: the cost and target pieces always return true.
		resolve();
	}
	
	private class DefaultPerformingCondition : Effect {
		
		public DefaultPerformingCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AddPoolCardAction a = (AddPoolCardAction)action;
			// The card must be in this player's hand, in the pool phase with an empty stack, on
			// the player's own turn and with initiative.
			if(player.hand.Count() > 0 && player.hand.Contains(source) && TurnHelper.phase == TurnHelper.Phase.POOLPHASE && player.stack.Count == 0) {
				if(TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.FIRSTPLAYERTURN : TurnHelper.Turn.SECONDPLAYERTURN)) {
					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2) && !a.cardAdded) {
						return true;
					}
				}
			}
			return false;
		}
	}
	
	private class DefaultEffect : Effect {
		
		public DefaultEffect() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			PlayerStats.pooledCard();

			AddPoolCardAction a = (AddPoolCardAction)action;
			a.cardAdded = true;
			player.addPoolToken();
			player.discardPile.Add(source);
			player.hand.Remove(source);
			player.pass(true);
			return true;
		}
	}
	
	private class DefaultCost : Effect {
		
		public DefaultCost() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
	}
	
	private class DefaultTargetCondition : Effect {
		
		public DefaultTargetCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
	}
}
