/**
 * An ability printed on a card in play that its player activates (ActivateAbilityAction), up to "dots" times
 * a turn, paying energyCost and cost.
 */
public class ActivatedAbility
{
    public Card card;
    public int timesPerformed;

    // dots = printedDots + the modifiers of both players (Card.CardUpdate)
    public int dots;
    public int printedDots;
    public int dotsModifierPl1;
    public int dotsModifierPl2;
    public int UEOTdotsModifierPl1;
    public int UEOTdotsModifierPl2;

    public Effect effect;
    public Effect cost;
    public Effect performingCondition;
    public Effect targetCondition;
    public int energyCost;
    public string chooseTargetMessage = string.Empty;
    public UFunction selectUFunction;
    public UFunction targetUFunction;

    // where the ability is in the card text
    public int paragraphStart;
    public int paragraphNumber;
    public float fontSize;

    public ActivatedAbility(Card card)
    {
        this.card = card;
    }
}
