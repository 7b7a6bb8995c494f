/*
 * Configures a neutral, indestructible gear card that restricts ground units. Its ongoing effect
 * adds conditions to the deploy and move actions of both the player and the opponent, each tagged
 * with the player's side. A ground unit may be deployed only if the deploying player has an empty
 * air unit with capacity. Deploying any unit to a ground location fails, and so does moving any
 * ground unit.
 */
using System.Collections.Generic;
using UnityEngine;

public class UnstableGround : MonoBehaviour
{
	Gear gear = null;

	public Card.Type type = Card.Type.GEAR;
	public Card.SubType subType = Card.SubType.NONE;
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

		gear = GetComponent<Gear>();


		// store some data in the gear component for standarization

		gear.type = type;
		gear.subType = subType;
		gear.faction = faction;

		gear.labels = new List<Card.Label>();
		gear.text = "Indestructible.\nPlayers cannot summon units on ground areas. Players cannot move ground units.";

		gear.printedCost = 0;
		gear.fateNumber = 6;
		
		gear.unique = false;

		gear.indestructible = true;

		gear.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.EDICT, Card.Info.UNSTABLETERRAIN });

		gear.ongoingAbility = new Ongoing();


		// set the name of this card
		gear.cardName = "Unstable Ground";
		gear.illustrator = "Pere Albiol";
		gear.rarity = Card.Rarity.COMMON;
		gear.collectionNumber = 120;
		gear.typeText = "Gear";
		gear.labelsText = "";
		gear.flavor = "Ancient One lairs are not only defended by young ones. The terrain around these key locations also fights the enemy back.";
	}

	private class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// deploy conditions and negatemodifiers

			player.deployAction.addPerformingCondition(new NegatePerformingDeployGroundUnit(), player.firstPlayer);
			// Each action gets its own new condition instance. Because both players' actions are
			// covered, the rule binds both sides.
			player.opponent.deployAction.addPerformingCondition(new NegatePerformingDeployGroundUnit(), player.firstPlayer);

			player.deployAction.addTargetCondition(new NegateTargetDeployGroundUnit(), player.firstPlayer);
			player.opponent.deployAction.addTargetCondition(new NegateTargetDeployGroundUnit(), player.firstPlayer);


			// move condition

			player.moveAction.addPerformingCondition(new NegateMovingGroundUnit(), player.firstPlayer);
			player.opponent.moveAction.addPerformingCondition(new NegateMovingGroundUnit(), player.firstPlayer);

			return true;
		}


		private class NegatePerformingDeployGroundUnit : Effect
		{
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				// Any source that is not a ground unit passes unchanged. For a ground unit, the
				// result is false unless the scan below finds a matching air unit.
				if (source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND)
				{
					foreach (Card card in player.cardsInPlay)
					{
						if (card.type == Card.Type.UNIT && card.subType == Card.SubType.AIR)
						{
							AirUnit airUnit = (AirUnit) card;

							// An air unit counts only if its capacity is above 0 and nothing is
							// aboard. For example, capacity 2 with no units aboard passes, while
							// capacity 2 with one unit aboard does not. The first match returns
							// true.
							if (airUnit.capacity > 0 && airUnit.aboardUnits.Count <= 0)
							{
								return true;
							}
						}
					}

					return false;
				}

				return true;
			}
		}


		private class NegateMovingGroundUnit : Effect
		{
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				// Every ground unit is blocked from moving, wherever it is.
				if (source.type == Card.Type.UNIT && source.subType == Card.SubType.GROUND)
				{
					return false;
				}

				return true;
			}
		}


		private class NegateTargetDeployGroundUnit : Effect
		{
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				// Rejects any unit aimed at a ground location, whatever the unit's own subtype.
				// Air locations and non-unit sources pass.
				if (source.type == Card.Type.UNIT && target.type == Card.Type.LOCATION && target.subType == Card.SubType.GROUND)
				{
					return false;
				}

				return true;
			}
		}
	}
}
