/// <summary>
/// Drains energy from the opponent through one of the player's locations during the extraction
/// phase. perform takes the amount from the location, marks the location extracted, and sends the
/// action to payment and the stack. On resolution the opponent loses that amount, and a running
/// total for the phase feeds the player statistics.
/// </summary>
public class DrainAction : Action
{
    /// <summary>
    /// Amount computed in perform for the location being drained; reset sets it back to 0.
    /// </summary>
    public int energyAmount;

    /// <summary>
    /// Sum of the drains made during the current extraction phase.
    /// </summary>
    public int thisTurnExtractedAmount;

    public DrainAction(SmartPlayer pl) : base(pl)
    {
        name = "DrainAction";

        addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());

        energyAmount = 0;
    }

    public override void perform(Card source)
    {
        base.perform(source);

        this.source = source;

        Location location = (Location)source;

        energyAmount = location.getEssenceToExtract(player.firstPlayer);
        // Marked before payment, so the performing condition refuses a second drain from the same
        // location.
        location.extracted = true;

        payCostsAndPushInStack();
    }

    public override void reset()
    {
        base.reset();

        energyAmount = 0;

        // The total survives a reset during the extraction phase, so drains of 2 and then 3 report
        // 5 as this turn's maximum; a reset outside that phase starts it again from 0.
        if (TurnHelper.phase != TurnHelper.Phase.EXTRACTIONPHASE)
            thisTurnExtractedAmount = 0;
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        /// <summary>
        /// Allowed only on the player's own turn with the initiative, in the extraction phase, with
        /// an empty stack, on a location that is not yet extracted and that canExtract for this
        /// player.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO))
            {
                if (TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO))
                {
                    if (TurnHelper.phase == TurnHelper.Phase.EXTRACTIONPHASE && source.type == Card.Type.LOCATION)
                    {
                        Location location = (Location)source;

                        if (player.stack.Count == 0 && !location.extracted && location.canExtract(player.firstPlayer))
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
            DrainAction drainAction = (DrainAction)action;
            Location location = (Location)source;

            // The opponent loses the amount fixed in perform, not a fresh value from the location.
            player.opponent.loseEssenceAsEffect(drainAction.energyAmount, LoseEnergyAction.NotFromHere.NONE);

            //adding extracted stat
            PlayerStats.extractedCard(drainAction.energyAmount, player.firstPlayer);

            drainAction.thisTurnExtractedAmount += drainAction.energyAmount;
            PlayerStats.maxExtractedCardThisTurn(drainAction.thisTurnExtractedAmount, player.firstPlayer);

            return true;
        }
    }

    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        /// <summary>
        /// The price is the base action's resourceCostModifier, counted against the cards in
        /// resourcePile.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (checking)
                return player.resourcePile.Count >= action.resourceCostModifier;
            else
            {
                player.payEnergy(action.resourceCostModifier);
                return true;
            }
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
