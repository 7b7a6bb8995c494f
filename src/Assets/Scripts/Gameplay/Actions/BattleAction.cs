/*
 * Starts a battle at a location where both players have units. perform marks the location as
 * battled this turn and clears its discard counters before paying and pushing on the stack, so the
 * same location fails the condition while the action waits. On resolution the effect makes it the
 * combat location and moves the combat step to PLAYINTERRUPTSSTEP1. It also zeroes both sides'
 * fate, damage and force and their modifier-applied flags; BattlePowerAction adds force on top of
 * this state.
 */
using System;
using UnityEngine;
public class BattleAction : Action {
	
	public BattleAction(SmartPlayer pl): base(pl) {
		name = "BattleAction";

		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}
	
	public override void perform(Card source) {
		base.perform(source);

		// The cast needs a Location; the performing condition checks the card type first.
		Location l = (Location)source;
		l.battledThisTurn = true;
		l.cardsDiscardedForDamagePl1 = 0;
		l.cardsDiscardedForDamagePl2 = 0;

		this.source = source;
		waitingForTarget = false;
		payCostsAndPushInStack();
	}
	
	private class DefaultPerformingCondition : Effect {
		
		public DefaultPerformingCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			TurnHelper.Phase phase = TurnHelper.phase;
			
			// A new battle needs combatStep NONE and an empty stack, on the player's own turn and
			// with initiative.
			if(phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep == TurnHelper.CombatStep.NONE && player.stack.Count == 0) {
				if(TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.FIRSTPLAYERTURN : TurnHelper.Turn.SECONDPLAYERTURN)) {
					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)) {
						if(source.type == Card.Type.LOCATION) {
							Location l = (Location)source;
							if(l.unitsHerePlayer1.Count > 0 && l.unitsHerePlayer2.Count > 0 && !l.battledThisTurn) {
								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}
	
	private class DefaultEffect : Effect {
		
		public DefaultEffect() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

			BattleAction a = (BattleAction)action;
			Location l = (Location)source;
			l.battleHere = true;
			l.startEmitRune(false);
			GameHelper.combatLocation = l;

			TurnHelper.combatStep = TurnHelper.CombatStep.PLAYINTERRUPTSSTEP1;

			l.fatePlayer1 = 0;
			l.damagePlayer1 = 0;
			l.forcePlayer1 = 0;
			l.forceModifiersPlayer1Applied = false;
			l.damageModifiersPlayer1Applied = false;
			
			l.fatePlayer2 = 0;
			l.damagePlayer2 = 0;
			l.forcePlayer2 = 0;
			l.forceModifiersPlayer2Applied = false;
			l.damageModifiersPlayer2Applied = false;

			return true;
		}
	}
	
	private class DefaultCost : Effect {
		
		public DefaultCost() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			if(checking) {
				// The cost is one resource plus resourceCostModifier. With a modifier of 1 the
				// pile needs more than 1 card, so 2, and 2 are paid.
				return (player.resourcePile.Count > 0 + action.resourceCostModifier);
			} else {
				player.payEnergy(1 + action.resourceCostModifier);

				return true;
			}
		}
	}
	
	private class DefaultTargetCondition : Effect {
		
		public DefaultTargetCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			return true;
		}
	}
}
