/*
 * Lets each player commit their units' force to the battle at the combat location during
 * FORCESTEP, resolving at once without the stack. Picking a unit that has not contributed marks
 * it, and the effect adds its force. A side's first contribution also adds that side's fate and
 * modifiers and applies its limits. Picking a unit that has already contributed acts as finishing:
 * once all of that player's units there have contributed, the runes stop. On the opponent's turn
 * the forces are then compared, and winCombatAction runs for a stronger side.
 */
using System;
using System.Collections.Generic;
public class BattlePowerAction : Action {
	/// <summary>
	/// Cleared each time a unit's force is added and set after the winner check, so the comparison
	/// runs once until more force arrives.
	/// </summary>
	public bool battleResolved;

	public BattlePowerAction(SmartPlayer pl): base(pl) {
		name = "BattlePowerAction";
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
		addDefaultTargetCondition(new DefaultTargetCondition());
		addDefaultEffect(new DefaultEffect());
	}
	
	public override void perform(Card source) {
		base.perform(source);
		
		this.source = source;

		resolve();
	}

	public override void reset() {
		base.reset();
		TurnHelper.updated = true;
	}

	private class DefaultPerformingCondition : Effect {
		
		public DefaultPerformingCondition() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

			if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep == TurnHelper.CombatStep.FORCESTEP && player.stack.Count == 0) {

					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2) && source.player == player && player.cardsInPlay.Contains(source) && source.type == Card.Type.UNIT) {
						Unit u = (Unit)source;
						Location l = u.place;
						if(u.place != null && u.place.battleHere) {
							// contributeForce is set inside the condition itself, so a check that
							// passes has already marked the unit.
							if(!u.contributeForce) {
								u.contributeForce = true;
								return true;
							} else {
								bool noContribution = false;
								// noContribution turns true if any of this player's units here has
								// not contributed yet.
								foreach(Unit u2 in l.getUnitsPlayer(player.firstPlayer)) {
									if(!u2.contributeForce) {
										noContribution = true;
									}
								}
								
								if(noContribution) {
									player.pass(true);
								} else {
						
									foreach(Unit u4 in l.getUnitsPlayer(player.firstPlayer)) {
										u4.stopEmitRune();
									}

									// The forces are compared only when the player acting is not
									// the player whose turn it is.
									if((TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && !player.firstPlayer) || (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && player.firstPlayer)) {
										BattlePowerAction a1 = (BattlePowerAction)action;
										if(!a1.battleResolved) {
											// Higher force wins: 5 against 3 records a win for
											// player 1. Equal force records no winner and calls no
											// win action.
											if(l.forcePlayer1 > l.forcePlayer2) {
												PlayerStats.wonCombat(true);
												player.winCombatAction.perform();
											} else if(l.forcePlayer2 > l.forcePlayer1) {
												PlayerStats.wonCombat(false);
												player.winCombatAction.perform();
											}
										}
										a1.battleResolved = true;
									}
									
									player.pass(false);
								}

							}

						}
					}
			}

			// Every branch other than a first contribution ends here with false, so the effect
			// never runs for a unit that has already contributed.
			return false;
		}
	}
	
	private class DefaultEffect : Effect {
		
		public DefaultEffect() {}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			BattlePowerAction a = (BattlePowerAction)action;
			a.battleResolved = false;

			Location l = null;

			Unit u = (Unit)source;
			l = u.place;
			// Force goes to the side of the unit's owner, and the condition requires that owner to
			// be this player.
			if(source.player.firstPlayer) {
				l.forcePlayer1 += u.force;
			} else {
				l.forcePlayer2 += u.force;
			}
			
			// Runs once per side per battle, because BattleAction's effect clears the applied
			// flags.
			if(!l.forceModifiersPlayer1Applied && player.firstPlayer) {
				l.forceModifiersPlayer1Applied = true;
				l.forcePlayer1 += l.fatePlayer1;
				
				foreach(Card.StatModifier modifier in l.getModifiers(new List<Card.StatModifierType>() {Card.StatModifierType.LOCATION_FORCEPL1, Card.StatModifierType.LOCATION_UEOT_FORCEPL1, Card.StatModifierType.LOCATION_CC_FORCEPL1})) {
					l.forcePlayer1 += modifier.intModifier;
				}
				
				// Each limit lowers the total if it is exceeded, so the lowest limit holds. Force
				// from later units is added after this and is not capped. For example, force 3,
				// fate 1 and a +2 modifier give 6; a limit of 4 cuts that to 4, and a later unit
				// with force 2 brings it to 6.
				foreach(Card.StatModifier modifier in l.getModifiers(new List<Card.StatModifierType>() {Card.StatModifierType.LOCATION_FORCEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_FORCEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_FORCEPL1_LIMIT})) {
					if(l.forcePlayer1 > modifier.intModifier) {
						l.forcePlayer1 = modifier.intModifier;
					}
				}

				// Negative modifiers cannot push force below 0.
				if(l.forcePlayer1 < 0) {
					l.forcePlayer1 = 0;
				}

			}
			
			if(!l.forceModifiersPlayer2Applied && !player.firstPlayer) {
				l.forceModifiersPlayer2Applied = true;
				l.forcePlayer2 += l.fatePlayer2;
				
				foreach(Card.StatModifier modifier in l.getModifiers(new List<Card.StatModifierType>() {Card.StatModifierType.LOCATION_FORCEPL2, Card.StatModifierType.LOCATION_UEOT_FORCEPL2, Card.StatModifierType.LOCATION_CC_FORCEPL2})) {
					l.forcePlayer2 += modifier.intModifier;
				}
				
				foreach(Card.StatModifier modifier in l.getModifiers(new List<Card.StatModifierType>() {Card.StatModifierType.LOCATION_FORCEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_FORCEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_FORCEPL2_LIMIT})) {
					if(l.forcePlayer2 > modifier.intModifier) {
						l.forcePlayer2 = modifier.intModifier;
					}
				}

				if(l.forcePlayer2 < 0) {
					l.forcePlayer2 = 0;
				}

			}

			source.startEmitRune(true);

			player.pass(true);
			
			player.Wait(2.0f);
			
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
