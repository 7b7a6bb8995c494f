/*
 * Configures a neutral disrupt card that cancels another pending disrupt costing 0. Awake fills
 * TypeAuxCard and Start fills the Interrupt component. Performing decides whether the card can be
 * played at all, Target filters each candidate card, and DisruptEffect cancels the chosen target's
 * pending action.
 */
using System.Collections.Generic;
using UnityEngine;

public class Disoriented : MonoBehaviour
{
	Interrupt interrupt = null;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	// Use this so it is possible to enable/disable the script in the editor
	void Awake()
	{
		// just to say which ability is this card

		TypeAuxCard cardTypeFeedback = GetComponent<TypeAuxCard>();

		cardTypeFeedback.type = type;
		cardTypeFeedback.subType = subType;
		cardTypeFeedback.faction = faction;		
	}

	void Start()
	{
		// this is just a shortcut for GetComponent<Gear()>.

		interrupt = GetComponent<Interrupt>();


		// store some data in the gear component for standarization

		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;

		interrupt.text = "Combat: Cancel target pending disrupt with printed cost of 0.";
		interrupt.labels = new List<Card.Label>();

		interrupt.printedCost = 2;
		interrupt.fateNumber = 3;

		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();

		interrupt.effect = new DisruptEffect();

		interrupt.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.STRATEGY, Card.Info.DISRUPT });

		// set the name of this card
		interrupt.cardName = "Disoriented";
		interrupt.illustrator = "Jan Morell";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 112;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.flavor = "Many men and beasts have lost their lifes in the sulfurous and treacherous swamps of the Mictlan Jungle.";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The card is playable as soon as any action on the player's stack is a
			// PlayInterruptAction from a source costing 0. An empty stack returns false.
			foreach (Action pendingAction in player.stack.actions)
			{
				if (pendingAction.GetType() == typeof(PlayInterruptAction) &&
					pendingAction.source.cost == 0)
				{
					return true;
				}
			}

			return false;
		}
	}

	private class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Applies the same test as Performing to a single card. The card needs a pending
			// action of exactly type PlayInterruptAction and a cost of 0, so a cost of 1 or a
			// pending action of a derived type is rejected.
			return target.pendingAction != null &&
				target.pendingAction.GetType() == typeof(PlayInterruptAction) &&
				target.cost == 0;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Relies on Target having already confirmed that pendingAction is set.
			target.pendingAction.cancel(false);

			return true;
		}
	}
}
