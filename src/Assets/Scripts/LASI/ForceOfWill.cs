/*
 * Defines the Force of Will disrupt card, which undamages a targeted damaged unit. Start wires
 * four pieces: a performing condition that needs one of the player's own units in play to be
 * damaged; a target condition that accepts any damaged unit; the undamage effect; and two AI
 * scorers. Both scorers look only at the player's damaged units costing more than 2 in the current
 * combat.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class ForceOfWill : MonoBehaviour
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
		interrupt.text = "Any Phase: Undamage your target damaged unit.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 1;
		interrupt.performingCondition = new Performing();
		interrupt.targetCondition = new Target();
		interrupt.effect = new DisruptEffect();
		interrupt.selectUFunction = new SelectAbilityUtility();
		interrupt.targetUFunction = new TargetAbilityUtility();
		interrupt.chooseTargetMessage = "TargetDamagedUnit";
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT, Card.Info.HEAL};
		interrupt.cardName = "Force of will";
		interrupt.illustrator = "Simon Hale";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.collectionNumber = 58;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.flavor = "The mind is stronger than the body. The force of will can heal the most grievous wounds.";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Only the player's own cardsInPlay are scanned, so an opponent's damaged unit on its
			// own does not enable the card.
			foreach (Card card in player.cardsInPlay)
			{
				if (card.type == Card.Type.UNIT)
				{
					Unit unit = (Unit)card;
					if (unit.damaged) return true;
				}
			}
			return false;
		}
	}
	private class Target : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (target.type == Card.Type.UNIT)
			{
				Unit unit = (Unit)target;
				return unit.damaged;
			}
			return false;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Unit unit = (Unit)target;
			target.undamage();
	        return true;
		}
	}
	private class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			// Outside combat the selection score is 0. Inside combat it is 1 only for a damaged
			// own combat unit costing 3 or more.
			if (GameHelper.combatLocation == null) return 0.0f;
			foreach (Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer))
			{
				if (unit.damaged && unit.cost > 2) return 1.0f;
			}
			return 0.0f;
		}
	}

	private class TargetAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			if (GameHelper.combatLocation == null) return 0.5f;
			foreach (Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer))
			{
				if (unit.damaged && unit.cost > 2)
				{
					int cost = 0;
					foreach (Card card in unit.attachments)
					{
						cost += card.cost;
					}
					// The score is built from the first matching combat unit, and the source
					// argument is not read. Example: a unit costing 4 with attachments costing 1
					// and 2 gives 1 + 4 + 3 = 8. With no match the flat 0.5 is returned.
					return 1.0f + unit.cost + cost;
				}
			}
			return 0.5f;
		}
	}
}
