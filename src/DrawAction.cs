/// <summary>
/// Draws a card from the player's active pile during the draw phase and resolves at once. The
/// performing condition accepts only the top card of the resource pile and starts the pile's halo
/// when it passes. The effect records the stat, draws, stops the halo and passes with true.
/// </summary>
public class DrawAction : Action
{
    public DrawAction(SmartPlayer pl) : base(pl)
    {
        name = "DrawAction";

        addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

    public override void perform(Card card)
    {
        base.perform(card);
        resolve();
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        /// <summary>
        /// Count is checked first so that Top is never read from an empty pile. A passing check
        /// also starts the halo, which the effect stops after the draw.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (player.resourcePile.Count>0 && player.resourcePile.Top().Equals(source) && TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && player.stack.Count == 0)
            {
                if (TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO))
                {
                    if (TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO))
                    {
                        player.resourcePile.startEmittingHalo(player.firstPlayer);
                        return true;
                    }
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
            //adding drawed card stat
            PlayerStats.drawnCard(player.firstPlayer);

            player.DrawCardFromActive();
            player.resourcePile.stopEmittingHalo(player.firstPlayer);

            player.pass(true);

            return true;
        }
    }

    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        /// <summary>
        /// Drawing costs nothing and needs no target.
        /// </summary>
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
            return true;
        }
    }
}
