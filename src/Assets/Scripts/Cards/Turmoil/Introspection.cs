/*
 * Defines a disrupt spell that lets its controller search the main deck for one card and put it
 * onto the resource pile. The performing condition gates play on a non-empty main deck and a
 * Sorcerer in play. The effect runs in two passes: first it asks for a card, then, once a choice
 * is recorded on the action, it moves that card and reorganizes the deck.
 */
using UnityEngine;
using System.Collections.Generic;

public class Introspection : MonoBehaviour
{
	public Card.Faction faction;
	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
	
	private void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	private void Start()
	{
		interrupt = GetComponent<Interrupt>();
		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;
		interrupt.text = "Any Phase: You can't play this disrupt unless you control a Sorcerer. Look your main deck for any card. Put that card on top of your resource pile. Then shuffle your main deck.";
		// labels is replaced again at the end of Start with a list holding SPELL.
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 1;
		interrupt.fateNumber = 2;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new InterruptEffect();
		interrupt.cardInfo = new List<Card.Info>() {Card.Info.ECLIPSE};
		interrupt.cardName = "Introspection";
		interrupt.illustrator = "Marta Olsen";
		interrupt.rarity = Card.Rarity.RARE;
		interrupt.collectionNumber = 118;
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.labelsText = "Spell";
		interrupt.labels =  new List<Card.Label>(){Card.Label.SPELL};
	}
	
	private class Performing : Effect
	{		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			if (player.mainDeck.Count > 0)
			{
				// Any of the player's cards in play carrying the SORCERER label is enough, and the
				// search stops at the first match.
				foreach (Card card in player.cardsInPlay)
				{
					foreach (Card.Label l in card.labels)
					{
						if (l == Card.Label.SORCERER)			
						{
							return true;
						}
					}
				}
			}					
			return false;
		}
	}
	
	private class InterruptEffect : Effect
	{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// First pass: nothing is chosen yet, so one card from the whole main deck is
			// requested. chooseCard records the pick on the action, and the else branch handles a
			// later resolution that carries it.
			if (action.choosenCards.Count == 0  && player.mainDeck.Count > 0)
			{
				string s = "Introspection";
				action.chooseCard(player.mainDeck.cards, 1, s);
			}
			else if (action.choosenCards.Count > 0)
			{
				foreach (Card card in action.choosenCards)
				{
					player.mainDeck.Remove(card);
				}
				foreach (Card card in action.choosenCards)
				{
					player.resourcePile.Add(card);
				}

				// Called only after the chosen card has left the deck.
				player.mainDeck.enforceOrganize();
				
			}
			
			return true;
		}
	}	
}
