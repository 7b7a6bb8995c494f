/*
 * Activates a card's ActivatedAbility through the action's four default pieces (cost, performing
 * condition, target condition and effect); each piece casts the action back to
 * ActivateAbilityAction and hands off to the matching optional part of the ability. The instance
 * the player holds acts as a template. perform counts the use, then builds a child copy that
 * either waits for a target or pays its costs and goes on the stack. A cancel by the player gives
 * the use back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ActivateAbilityAction : Action {

	public ActivatedAbility ability;

	public ActivateAbilityAction(SmartPlayer pl): base(pl) {
		name = "ActivateAbilityAction";
		if(pl.activateAbilityAction != null) // made anew for each ability checked: the triggers attached to the player's abilities carry over
			triggeredAbilities = pl.activateAbilityAction.triggeredAbilities;

		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}

	/// <summary>
	/// Builds one activation from the template. The lists are copied into new collections, so the
	/// child can change its entries without touching the template. The source, the ability and the
	/// listed objects themselves stay shared.
	/// </summary>
	public ActivateAbilityAction(ActivateAbilityAction defaultAction): base(defaultAction.player) {
		name = "ChildrenActivateAbilityAction";
		costs = new LinkedList<Effect>(defaultAction.costs);
		performingConditions = new LinkedList<Effect>(defaultAction.performingConditions);
		targetConditions = new LinkedList<Effect>(defaultAction.targetConditions);
		effects = new LinkedList<Effect>(defaultAction.effects);
		source = defaultAction.source;
		ability = defaultAction.ability;
		keepInitiative = defaultAction.keepInitiative;
		triggeredAbilities = new List<TriggerAbility>(defaultAction.triggeredAbilities);
	}

	public void setAbility(ActivatedAbility ability) {
		this.ability = ability;
	}

	public override void perform(Card source) {
		base.perform(source);

		this.source = ability.card;

		// The use is counted before any cost is paid. The performing condition compares this count
		// with dots, and cancel undoes it only when the player cancels.
		ability.timesPerformed++;

		bool hasTarget = false;

		if(ability.targetCondition != null) {
			hasTarget = true;
		}

		// Only a non-null targetCondition makes the child wait for a target; otherwise it pays and
		// goes on the stack at once.
		if(hasTarget) {
			ActivateAbilityAction child = new ActivateAbilityAction(this);
			child.waitingForTarget = true;

			player.setActionWaitingForTarget(child, ability.chooseTargetMessage);
		} else {
			ActivateAbilityAction child = new ActivateAbilityAction(this);
			child.payCostsAndPushInStack();
		}
	}

	public override void cancel(bool byPlayer) {
		base.cancel(byPlayer);

		if(byPlayer) {
			ability.timesPerformed--;
		}
	}

	private class DefaultPerformingCondition : Effect {

		public DefaultPerformingCondition() {}

		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			TurnHelper.Phase phase = TurnHelper.phase;

			// Relies on enum order: any phase after PREPARATIONPHASE and before ENDPHASE passes,
			// and then five combat steps are ruled out.
			if(phase > TurnHelper.Phase.PREPARATIONPHASE && phase < TurnHelper.Phase.ENDPHASE) {
				if(TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP &&
				   TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP &&
				   TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP &&
				   TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP &&
				   TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP) {

					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)) {
						if(player.cardsInPlay.Contains(source) && player.triggersLeft <= 0 && player.showCards.Count() <= 0) {
						ActivateAbilityAction abilityAction = (ActivateAbilityAction)action;

							// dots caps the uses: with dots 2 the check passes at timesPerformed 0
							// and 1 and fails at 2. After that, the ability's own
							// performingCondition decides, or the check passes if there is none.
							if(abilityAction.ability.timesPerformed < abilityAction.ability.dots) {
								if(abilityAction.ability.performingCondition != null) {
									return abilityAction.ability.performingCondition.resolve(player, source, target, action, checking);
								} else {
									return true;
								}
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
			ActivateAbilityAction abilityAction = (ActivateAbilityAction)action;
			// Expects ability.effect to be set, since it is read without a null check.
			return abilityAction.ability.effect.resolve(player, source, target, action, checking);
		}
	}

	private class DefaultCost : Effect {

		public DefaultCost() {}

		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			ActivateAbilityAction abilityAction = (ActivateAbilityAction)action;

			// When checking, nothing is paid. The pile must hold at least energyCost cards before
			// any extra cost is checked: a cost of 2 passes with 2 cards and fails with 1.
			if(checking) {
				if(player.resourcePile.Count >= abilityAction.ability.energyCost) {
					if(abilityAction.ability.cost != null) {
						return abilityAction.ability.cost.resolve(player, source, target, action, checking);
					} else {
						return true;
					}
				} else {
					return false;
				}
			} else {
				// Energy is paid before the extra cost resolves, so it is already spent when that
				// cost's result comes back.
				player.payEnergy(abilityAction.ability.energyCost);

				if(abilityAction.ability.cost != null) {
					return abilityAction.ability.cost.resolve(player, source, target, action, checking);
				} else {
					return true;
				}
			}
		}
	}

	private class DefaultTargetCondition : Effect {

		public DefaultTargetCondition() {}

		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			ActivateAbilityAction abilityAction = (ActivateAbilityAction)action;

			if(abilityAction.ability.targetCondition != null) {
				return abilityAction.ability.targetCondition.resolve(player, source, target, action, checking);
			} else {
				return true;
			}
		}
	}
}
