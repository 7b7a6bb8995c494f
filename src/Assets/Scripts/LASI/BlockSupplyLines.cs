/*
 * Defines the Block Supply Lines disrupt card. Awake copies its type, subtype and faction onto the
 * TypeAuxCard component, and Start fills the Interrupt component with printed data and three
 * Effect objects. The performing condition allows the card only when some table location has more
 * than two opponent units summoned this turn. The target condition accepts only such a location.
 * The effect registers a condition on the opponent's battle action that forbids combat there until
 * end of turn. A nested utility scorer rates a location by how far the opponent's battle-panel
 * force exceeds the player's.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class BlockSupplyLines : MonoBehaviour
{
	private Interrupt interrupt;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.CONSUME;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	/// <summary>
	/// Unity calls Awake before Start, so the TypeAuxCard fields are set by the time Start methods
	/// execute.
	/// </summary>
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
		interrupt.text = "Any Phase: Until end of turn, your opponent can't initiate a combat at a target area where more than two of his units have been summoned this turn.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 4;
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new DisruptEffect();
		interrupt.chooseTargetMessage = "TargetArea";
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT, Card.Info.CONSUME};
		interrupt.cardName = "Block Supply Lines";
		interrupt.illustrator = "Daniel Ross";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 55;
		interrupt.typeText = "Disrupt (Consume)";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			foreach (Location location in player.tableLocations)
			{
				// The first player's opponent is player two, so the player-two counter is read;
				// otherwise the player-one counter is read.
				if (player.firstPlayer)
				{
					if (location.unitsSummonedThisTurnPlayer2 > 2) return true;
				}
				else
				{
					if (location.unitsSummonedThisTurnPlayer1 > 2) return true;
				}
			}
			return false;
		}
	}
	private class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Targets that are not locations are rejected before the cast, so the cast only runs
			// on a location.
			if (target.type == Card.Type.LOCATION)
			{
				Location location = (Location)target;
				if (player.firstPlayer)
				{
					return location.unitsSummonedThisTurnPlayer2 > 2;
				}
				else
				{
					return location.unitsSummonedThisTurnPlayer1 > 2;
				}
			}
			return false;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The condition captures the target location and is flagged to expire at end of turn.
			AdditionalEffect additionalCondition = new AdditionalEffect(source, target);
			additionalCondition.untilEndOfTurn = true;
			player.opponent.battleAction.addPerformingCondition(additionalCondition, player.firstPlayer);
			return true;
		}

		private class AdditionalEffect : Effect
		{
			private Location noCombatLocation;

			public AdditionalEffect(Card creator, Card target)
			{
				this.creator = creator;
				noCombatLocation = (Location)target;
				untilEndOfTurn = true;
			}

			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				// Returns false, which blocks the opponent's combat, only when the combat's source
				// is the stored location; any other location passes.
				if (noCombatLocation == source) return false;
				return true;
			}
		}
		
	}

	private class Utility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			Location targetLocation = null;
			// Every location with at least two opponent summons overwrites targetLocation, so the
			// last such location in tableLocations is the one scored.
			foreach (Location location in player.tableLocations)
			{
				int unitsSummoned = 0;
				if (player.firstPlayer)
				{
					unitsSummoned = location.unitsSummonedThisTurnPlayer2;
				}
				else
				{
					unitsSummoned = location.unitsSummonedThisTurnPlayer1;
				}
				if (unitsSummoned >= 2)
				{
					targetLocation = location;
				}
			}
			if (targetLocation != null)
			{
				int opponentFate = targetLocation.getBattlePanelFate(!player.firstPlayer);
				int opponentForce = targetLocation.getBattlePanelForce(!player.firstPlayer, opponentFate);
				int playerFate = targetLocation.getBattlePanelFate(player.firstPlayer);
				int playerForce = targetLocation.getBattlePanelForce(player.firstPlayer, playerFate);
				// The score drops by 0.1 for each point less of force the opponent has over the
				// player. For example, player force 3 against opponent force 6 fails the +5 and +4
				// checks and returns 0.8. A player force above the opponent's falls through to 0.
				if (playerForce + 5 <= opponentForce) return 1.0f;
				if (playerForce + 4 <= opponentForce) return 0.9f;
				if (playerForce + 3 <= opponentForce) return 0.8f;
				if (playerForce + 2 <= opponentForce) return 0.7f;
				if (playerForce + 1 <= opponentForce) return 0.6f;
				if (playerForce == opponentForce) return 0.5f;
			}
			
			return 0.0f;
		}
	}
}
