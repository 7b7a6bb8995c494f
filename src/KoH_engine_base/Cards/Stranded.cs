/*
 * Configures a neutral disrupt card, costing 0, that caps a pending unit's Force at 0 until the
 * end of the turn. It applies only when that unit is being deployed to a location where this
 * card's player already has a unit with Skill above 2. Performing searches the whole stack for
 * such a deploy, Target checks one candidate card with the same rules, and DisruptEffect adds the
 * modifier.
 */
using System.Collections.Generic;
using UnityEngine;

public class Stranded : MonoBehaviour
{
	Interrupt interrupt = null;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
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

		interrupt.text = "Any Phase: Target pending unit being summoned at an area where you control a unit with Skill > 2 has a maximum Force of 0 until end of turn.";
		interrupt.labels = new List<Card.Label>();

		interrupt.printedCost = 0;
		interrupt.fateNumber = 5;

		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();

		interrupt.effect = new DisruptEffect();

		interrupt.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.STRATEGY, Card.Info.DISRUPT });

		// set the name of this card
		interrupt.cardName = "Stranded";
		interrupt.illustrator = "-";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 666;
		interrupt.typeText = "Disrupt (Consume)";
		interrupt.flavor = "Te beauty of this land is only beaten by its treachery.";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			foreach (Action pendingAction in player.stack.actions)
			{
				// Counts only a DeployAction of exact type, from a unit source, aimed at a
				// location target. Any other pending action is skipped, and the search goes on to
				// the next one.
				if (pendingAction.GetType() == typeof(DeployAction) &&
					pendingAction.source.type == Card.Type.UNIT &&
					pendingAction.target != null && pendingAction.target.type == Card.Type.LOCATION)
				{
					Location theLocation = (Location) pendingAction.target;

					// The player's side picks which of the location's unit lists is scanned, so
					// only this player's own units count.
					if (player.firstPlayer)
					{
						foreach (Unit unit in theLocation.unitsHerePlayer1)
						{
							// The test is strictly greater: a unit with Skill 3 qualifies, while
							// one with Skill 2 does not.
							if (unit.skill > 2)
							{
								return true;
							}
						}
					}
					else
					{
						foreach (Unit unit in theLocation.unitsHerePlayer2)
						{
							if (unit.skill > 2)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}
	}

	private class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Mirrors Performing for a single card. The card itself must be a unit whose own
			// pending action is a deploy to a location.
			if (target.pendingAction != null &&
				target.pendingAction.GetType() == typeof(DeployAction) &&
				target.type == Card.Type.UNIT &&
				target.pendingAction.target != null && target.pendingAction.target.type == Card.Type.LOCATION)
			{
				Location theLocation = (Location) target.pendingAction.target;

				if (player.firstPlayer)
				{
					foreach (Unit unit in theLocation.unitsHerePlayer1)
					{
						if (unit.skill > 2)
						{
							return true;
						}
					}
				}
				else
				{
					foreach (Unit unit in theLocation.unitsHerePlayer2)
					{
						if (unit.skill > 2)
						{
							return true;
						}
					}
				}
			}

			return false;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The value 0 with the UEOT force-limit type sets the cap, and the modifier is tagged
			// with this player's side.
			target.addStatModifier(0, Card.StatModifierType.UNIT_UEOT_FORCE_LIMIT, player.firstPlayer);

			return true;
		}
	}
}
