/*
 * Lets the active player activate the top card of their main deck during the production phase, in
 * two stages. perform with a card records the card and opens the activate window; perform with an
 * essence amount stores the amount and resolves at once, without the stack. The effect passes the
 * amount to player.Activate, records it in PlayerStats and sets activationActionPerformed. The
 * condition tests that flag, so the action fails while the flag stays set.
 */
using System;
using UnityEngine;
public class ActivationAction : Action {
	public int resourceActivationBonus;
	public int resourceActivationAmount;

	public ActivationAction(SmartPlayer pl): base(pl) {
		name = "ActivationAction";

		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}

	public override void perform(Card card) {
		performing = true;
		source = card;
		// Does not call base.perform; only the window opened here leads on to perform(int).
		player.gui.setActivateWindow(player, true);
	} 

	public void perform(int essence) {
		performing = true;
		player.writeDebug("Activation with essence");
		waitingForTarget = false;
		resourceActivationAmount = essence;
		resolve();
	}

	public override void reset() {
		base.reset();
		resourceActivationBonus = 0;
		player.gui.setActivateWindow(player, false);
	}

	private class DefaultPerformingCondition : Effect {

		public DefaultPerformingCondition() {}

		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

			// The source must be the deck's top card. The Count test comes first, so an empty deck
			// fails before Top is read.
			if(TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && player.mainDeck.Count > 0 && player.mainDeck.Top() == source && !player.activationActionPerformed && player.stack.Count == 0) {
				if(TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.FIRSTPLAYERTURN : TurnHelper.Turn.SECONDPLAYERTURN)) {
					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)) {
						// The halo starts whenever this condition passes, even during a check;
						// only DefaultEffect stops it.
						player.mainDeck.startEmittingHalo(player.firstPlayer);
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
			ActivationAction aAction = (ActivationAction)action;
			player.Activate(aAction.resourceActivationAmount);

			PlayerStats.producedResource(aAction.resourceActivationAmount, player.firstPlayer);

			player.activationActionPerformed = true;
			player.mainDeck.stopEmittingHalo(player.firstPlayer);

			player.pass(false);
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
