/**
 * Utility, from 0 to 1, of a card's action for a player: the negotiation AI plays the card with the highest
 * utility and passes when the best is 0.5 or less. Card scripts override getUtility; the plain one rates a
 * card by whether its player can pay for it.
 */
public class UFunction
{
    public virtual float getUtility(SmartPlayer player, Card source)
    {
        return player.resourcePile.Count >= source.cost ? 1f : 0f;
    }
}
