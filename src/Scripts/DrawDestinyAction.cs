/*
 * Draws a destiny: with no source card it reveals the top card of the main deck into the destiny
 * space and takes that card's fate number, while a given source card just supplies its own fate
 * number. Both perform overloads record the source, run the shared action steps, resolve and
 * return destinyValue. The revealed card stays in the main deck until reset moves it to the
 * consumed pile.
 */
using UnityEngine;

public class DrawDestinyAction : Action
{
    public int destinyValue;
    public Card destinyCard;

    public bool battleDestiny;

    public DrawDestinyAction(SmartPlayer pl)
        : base(pl)
    {
        this.name = "DrawDestinyAction";
        this.addDefaultCost(new DrawDestinyAction.DefaultCost());
        this.addDefaultPerformingCondition(new DrawDestinyAction.DefaultPerformingCondition());
        this.addDefaultTargetCondition(new DrawDestinyAction.DefaultTargetCondition());
        this.addDefaultEffect(new DrawDestinyAction.DefaultEffect());
    }

    /// <summary>
    /// Draws from the deck: the null source sends DefaultEffect down the path that reveals the top
    /// card, and the result is read back from destinyValue after resolve.
    /// </summary>
    public int perform()
    {
        this.source = null;
        base.perform(this.source);
        this.resolve();
        return this.destinyValue;
    }
	
	public int perform(Card source)
    {
        this.source = source;
        base.perform(this.source);
        this.resolve();
        return this.destinyValue;
    }

    public override void reset()
    {
        // Returns when no card was revealed, as after drawing with a source card; the cast to
        // UnityEngine.Object uses Unity's null check, which also treats destroyed objects as null.
        if (!((Object)this.destinyCard != (Object)null))
            return;
        this.player.destinySpace.Clear();
        this.player.mainDeck.Remove(this.destinyCard);
        this.player.consumedPile.Add(this.destinyCard);
        this.destinyCard = null;
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // Passes only when the deck is non-empty and the source is the deck's top card.
            if (player.mainDeck.Count > 0 && player.mainDeck.Top().Equals((object)source))
                return true;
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
            DrawDestinyAction drawDestinyAction = (DrawDestinyAction)action;
            // A given source card short-cuts the draw: its fate number is used and no card is
            // moved. With an empty deck and no source, the destiny is 0.
            if ((Object)source != (Object)null)
                drawDestinyAction.destinyValue = source.fateNumber;
            else if (player.mainDeck.Count > 0)
            {
                Card card = player.mainDeck.Top();
                drawDestinyAction.source = card;
                drawDestinyAction.destinyCard = card;
                drawDestinyAction.destinyValue = card.fateNumber;
                player.destinySpace.Add(card);
                card.playElectricSound();
                player.Wait(3f);
            }
            else
                drawDestinyAction.destinyValue = 0;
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
            return true;
        }
    }
}
