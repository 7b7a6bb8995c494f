/*
 * Makes a player absorb combat casualties at a battle location during the loss step, one card at a
 * time. The performing condition stores the location's casualty count, or passes without
 * initiative when none remain. perform then waits for the player to pick a card. A unit that can
 * be damaged takes damage and is added to damagedCards. Any other chosen card is lost as energy
 * and counted for that player on the location. After each choice, the count is read again from the
 * location and the player keeps the initiative.
 */
using System.Collections.Generic;


public class SufferCasualtiesAction : Action {

    /// <summary>
    /// Units damaged through this action, in the order they were chosen.
    /// </summary>
    public List<Card> damagedCards;
	public int casualtiesLeft;

	public SufferCasualtiesAction(SmartPlayer pl) : base(pl) { 
		name = "SufferCasualtiesAction";
		uncancelable = true;
		
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
        damagedCards = new List<Card>();
	}

    public override void perform(Card source)
    {
        base.perform(source);
        this.source = source;
        waitingForTarget = true;
        player.setActionWaitingForTarget(this, "Casualties");
    }

    public override void reset()
    {
        base.reset();
        TurnHelper.updated = true;
    }

    public override void setTarget(Card target)
    {
        player.writeDebug("Player: " + playerName + " SetTarget-> Action:" + name + " source: " + source.name + " of "
+ getCardPlayerName(source) + " sets target: " + target.name + " of " + getCardPlayerName(target));
        waitingForTarget = false;
        player.setActionWaitingForTarget(null, string.Empty);
        this.target = target;
        resolve();
    }

    class DefaultPerformingCondition : Effect
    {
		
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
			if (source.type == Card.Type.LOCATION
				&& TurnHelper.phase == TurnHelper.Phase.COMBATPHASE 
				&& TurnHelper.combatStep == TurnHelper.CombatStep.LOSSSTEP)
            {
				Location loc = (Location) source;
				
				// The check needs a battle at the location, an empty stack, and this action not
				// already performing.
				if(loc.battleHere && player.stack.Count == 0 && !((SufferCasualtiesAction) action).performing) {
					if(TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)) {
						int casLeft = 0;
						if(player.firstPlayer) {
							casLeft = loc.getCasualties(player.firstPlayer);
						} else {
							casLeft = loc.getCasualties(player.firstPlayer);
						}
						
						if(casLeft > 0) {
							SufferCasualtiesAction saa = (SufferCasualtiesAction) action;
							saa.casualtiesLeft = casLeft;
							return true;
						} else {
							player.pass(false);
						}
					}
				}				
			}
            return false;
        }
    }

    class DefaultEffect : Effect
    {

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
			SufferCasualtiesAction saa = (SufferCasualtiesAction) action;
			Location loc = (Location) source;
			
			// A card that cannot be damaged is lost as energy instead, and the location counts it
			// separately for each player.
			if(player.damageAction.check(target)) {
				player.damageAction.perform(target);
                saa.damagedCards.Add(target);
			} else {
				player.loseEnergyAction.perform(target);
				if(player.firstPlayer) {
					loc.cardsDiscardedForDamagePl1++;
				} else {
					loc.cardsDiscardedForDamagePl2++;
				}
			}
			
			// Read again from the location rather than counted down, and clamped at zero, so a
			// location that now reports -1 leaves casualtiesLeft at 0.
			saa.casualtiesLeft = loc.getCasualties(player.firstPlayer);
			if(saa.casualtiesLeft < 0) {
				saa.casualtiesLeft = 0;
			}
			
			// Initiative is kept even when the count reaches zero; a later performing check that
			// finds no casualties passes without it.
			player.pass(true);
			
			return true;
        }
    }

    class DefaultCost : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }

    class DefaultTargetCondition : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
			// Eligible targets are the player's own cards in hand, the top card of the main deck,
			// resource pile or consumed pile, or a unit at the source location that can be
			// damaged. Air units must be placed there; ground units must be placed there or be
			// aboard a unit placed there. Empty piles are skipped, so Top is never called on them.
			if(target.player == player) {
				Card top = null;
				Card top2 = null;
				Card top3 = null;
				
				if(player.mainDeck.Count > 0) {
					top = player.mainDeck.Top();
				}
				if(player.consumedPile.Count > 0) {
					top3 = player.consumedPile.Top();
				}
				if(player.resourcePile.Count > 0) {
					top2 = player.resourcePile.Top();
				}
				if(player.hand.Contains(target)
					|| top == target
					|| top3 == target
					|| top2 == target) {
					return true;
				} else if(target.type == Card.Type.UNIT) {
					Unit unit = (Unit) target;
					if(player.damageAction.check(unit)) {
						if(unit.subType == Card.SubType.AIR && unit.place == source) {
							return true;
						} else if(unit.subType == Card.SubType.GROUND) {
							GroundUnit gu = (GroundUnit) unit;
							if(gu.place != null && gu.place == source) {
								return true;
							} else if(gu.aboard != null && gu.aboard.place == source) {
								return true;
							}
						}
					}
				}
            }
            return false;
        }
    }
}
