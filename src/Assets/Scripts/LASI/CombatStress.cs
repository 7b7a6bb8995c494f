/*
 * Defines the Combat Stress disrupt card. Its Interrupt becomes playable when the opponent holds
 * more than eleven cards, and its effect moves random cards from the opponent's hand to their
 * consumed pile until eight remain.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 
 
public class CombatStress : MonoBehaviour
{
	private Interrupt interrupt;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{
		interrupt = GetComponent<Interrupt>();

		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;
		interrupt.text = "Any Phase: If your opponent has more than eleven cards in his hand, put all but eight at random on top of his consumed pile.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 4;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new DisruptEffect();
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT};
		interrupt.cardName = "Combat Stress";
		interrupt.illustrator = "Oliver Grant";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 57;
		interrupt.typeText = "Disrupt (Consume)";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Twelve or more cards are needed; exactly eleven does not qualify.
			return player.opponent.hand.Count() > 11;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Each pass picks an index with UnityEngine Random.Range, whose integer upper bound is
			// exclusive, so pos always falls inside the hand. The card is added to the consumed
			// pile before it is removed from the hand. Example: a hand of 13 loses 5 cards.
			while (player.opponent.hand.Count() > 8)
			{
				int pos = Random.Range(0, player.opponent.hand.Count());
				player.opponent.consumedPile.Add(player.opponent.hand[pos]);
				player.opponent.hand.Remove(player.opponent.hand[pos]);
			}
	        return true;
		}
	}
}
