/*
 * Lets the player with initiative, during the regroup step of combat, either end a battle at a
 * location or destroy one of their own damaged units. The performing condition is evaluated on a
 * defensive-shield location and, while checking, may itself end the battle and pass; it only lets
 * the action go ahead when one of the player's units is damaged. perform then waits for a target
 * under the BattleDestroy prompt, setTarget stores the chosen unit and resolves, and the effect
 * destroys it and passes.
 */
using UnityEngine;

public class EndBattleAction : Action
{
    public EndBattleAction(SmartPlayer pl)
        : base(pl)
    {
        this.name = "EndBattleAction";
        this.uncancelable = true;
        this.addDefaultCost(new EndBattleAction.DefaultCost());
        this.addDefaultPerformingCondition(new EndBattleAction.DefaultPerformingCondition());
        this.addDefaultTargetCondition(new EndBattleAction.DefaultTargetCondition());
        this.addDefaultEffect(new EndBattleAction.DefaultEffect());
    }
    
    /// <summary>
    /// Uses the location as source and hands control to the player, who must pick the unit to
    /// destroy; resolution happens later in setTarget.
    /// </summary>
    public override void perform(Card source)
    {
        base.perform(source);
        this.source = source;
        this.waitingForTarget = true;
        this.player.setActionWaitingForTarget(this, "BattleDestroy");
    }
    
    public override void setTarget(Card target)
    {
        this.player.writeDebug("Player: " + this.playerName + " SetTarget-> Action:" + this.name + " source: " + ((Object)this.source).name + " of " + this.getCardPlayerName(this.source) + " sets target: " + ((Object)target).name + " of " + this.getCardPlayerName(target));
        // Clears the waiting state and the player's pending action before resolve runs.
        this.waitingForTarget = false;
        this.player.setActionWaitingForTarget((Action)null, string.Empty);
        this.target = target;
        this.resolve();
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // Applies only to a defensive-shield card during the regroup step of the combat phase;
            // the cast below relies on that type check.
            if (source.type == Card.Type.DEFENSIVE_SHIELD && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep == TurnHelper.CombatStep.REGROUPSTEP)
            {
                Location location = (Location)source;
                // Further requires an empty stack, this player holding initiative and a battle at
                // this location.
                if (player.stack.Count == 0 && TurnHelper.initiative == (!player.firstPlayer ? TurnHelper.Player.SECOND : TurnHelper.Player.FIRST) && location.battleHere)
                {
                    bool noUnitOfMineDamaged = true;
                    bool noUnitDamaged = true;
                    // A damaged unit of this player's clears both flags, since it also means some
                    // unit is damaged.
                    foreach (Card card in player.cardsInPlay)
                    {
                        if (card.type == Card.Type.UNIT)
                        {
                            Unit unit = (Unit)card;
                            if (unit.damaged)
                            {
                                noUnitOfMineDamaged = false;
                                noUnitDamaged = false;
                                break;
                            }
                        }
                    }
                    foreach (Card card in player.opponent.cardsInPlay)
                    {
                        if (card.type == Card.Type.UNIT)
                        {
                            Unit unit = (Unit)card;
                            if (unit.damaged)
                            {
                                noUnitDamaged = false;
                                break;
                            }
                        }
                    }
                    // With no damaged unit on either side and the opponent's turn, the battle here
                    // ends: its markers, discard counters and both sides' combat modifiers are
                    // cleared and the global combat location is emptied. This happens whenever the
                    // condition is evaluated, including with checking set.
                    if (noUnitDamaged && TurnHelper.turn == (player.firstPlayer ? TurnHelper.Player.SECOND : TurnHelper.Player.FIRST))
                    {
                        location.stopEmitRune();
                        location.battleHere = false;
                        location.cardsDiscardedForDamagePl1 = 0;
                        location.cardsDiscardedForDamagePl2 = 0;
                        location.battledThisTurn = true;
                        location.removeCurrentCombatModifiers(true);
                        location.removeCurrentCombatModifiers(false);
                        GameHelper.combatLocation = null;
                    }
                    // If none of this player's units is damaged there is nothing to destroy: their
                    // units at the location stop contributing force, the player passes and the
                    // action is refused. Example: the opponent has a damaged unit and this player
                    // has none, so the battle stays on but this player passes.
                    if (noUnitOfMineDamaged)
                    {
                        foreach (Unit unit in location.getUnitsPlayer(player.firstPlayer))
                            unit.contributeForce = false;
                        player.pass(false);
                    }
                    else
                        return true;
                }
            }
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
            EndBattleAction endBattleAction = (EndBattleAction)action;
            // Destroys the chosen unit, then passes with true, unlike the pass(false) made when
            // nothing could be destroyed.
            player.destroyAction.perform(target);
            bool noUnitOfMineDamaged = true;
            bool noUnitOfTheirsDamaged = true;
            foreach (Card card in player.cardsInPlay)
            {
                if (card.type == Card.Type.UNIT)
                {
                    Unit unit = (Unit)card;
                    if (unit.damaged)
                    {
                        noUnitOfMineDamaged = false;
                        break;
                    }
                }
            }
            foreach (Card card in player.opponent.cardsInPlay)
            {
                if (card.type == Card.Type.UNIT)
                {
                    Unit unit = (Unit)card;
                    if (unit.damaged)
                    {
                        noUnitOfTheirsDamaged = false;
                        break;
                    }
                }
            }
            player.pass(true);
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
            // Only a damaged unit owned by this player, and one the destroy action accepts, can be
            // chosen.
            if (target.player == player && target.type == Card.Type.UNIT)
            {
                Unit unit = (Unit)target;
                if (unit.damaged && player.destroyAction.check(unit))
                    return true;
            }
            return false;
        }
    }
}
