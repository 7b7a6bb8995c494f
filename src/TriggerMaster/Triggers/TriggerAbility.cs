/**
 * An ability of a card that triggers after an action resolves: the card attaches it to its own or to its
 * opponent's action (Card.attachTriggers, Action.addTriggerAbility), or it triggers when the card enters play
 * (Card.enterPlayTrigger). The player then triggers it (TriggerAbilityAction), paying energyCost and cost.
 */
public class TriggerAbility
{
    public Card card;
    public bool optional;
    public Effect effect;
    public Effect performingCondition;
    public Effect targetCondition;
    public Effect cost = new Effect();
    public int energyCost;
    public string chooseTargetMessage = string.Empty;
    public bool triggerOnSelfDestroy;
    public bool delayed;
    public Action triggeringAction;
    public UFunction selectUFunction;

    public bool attachOnSelfAction;
    public bool attachOnOpponentAction;
    public SmartPlayer.ActionIndex indexActionAttachedTo;
    public bool firstPlayer; // the player that attached it to an action

    public TriggerAbility(Card card)
    {
        this.card = card;
    }
}
