/*
 * Defines the Pillage disrupt card, which destroys a gear in play. The performing condition first
 * needs some table location where the player can extract, and then any gear among either player's
 * cards in play. The target condition accepts only a gear that is in play, and the effect hands it
 * to the player's destroy action. The AI gives a flat selection score and scores targets by card
 * cost.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class Pillage : MonoBehaviour
{
	private Interrupt interrupt;

	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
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
		interrupt.text = "Any Phase: You can't play this disruption unless you dominate an area. Destroy target gear.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 1;
		interrupt.fateNumber = 5;
		interrupt.chooseTargetMessage = "TargetGear";
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new DisruptEffect();
		interrupt.selectUFunction = new SelectAbilityUtility();
		interrupt.targetUFunction = new TargetAbilityUtility();
		interrupt.unique = false;
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT, Card.Info.DISCARD};
		interrupt.cardName = "Pillage";
		interrupt.illustrator = "Peter Olsen";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 60;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.flavor = "Take as much gold and weapons as you can carry. These fools won't know what attacked them. - Elisabetta Varone";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The extraction check stops at the first qualifying location. Gear is searched only
			// when such a location exists, the player's own cards before the opponent's.
			bool canExtract = false;
			foreach (Location location in player.tableLocations)
			{
				if (location.canExtract(player.firstPlayer))
				{
					canExtract = true;
					break;
				}
			}
			if (canExtract)
			{
				foreach (Card card in player.cardsInPlay)
				{
					if (card.type == Card.Type.GEAR) return true;
				}
				foreach (Card card in player.opponent.cardsInPlay)
				{
					if (card.type == Card.Type.GEAR) return true;
				}
			}
			return false;
		}
	}
	private class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// isInPlay excludes gear cards that are not in play, even though their type matches.
			return target.isInPlay && target.type == Card.Type.GEAR;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			player.destroyAction.perform(target);
	        return true;
		}
	}
	private class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			return 0.7f;
		}
	}

	private class TargetAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			// Costlier cards rank higher: a cost-2 card scores 2.5 and a cost-0 card scores 0.5.
			return 0.5f + source.cost;
		}
	}
}
