/*
 * Defines the Brilliant Plan disrupt card. Awake classifies the TypeAuxCard, and Start fills the
 * Interrupt with printed data, a performing condition and an effect. The card is playable only
 * during a combat in which the player has a Commander, either directly at the combat location or
 * carried aboard one of their air units. Resolving it adds 3 to that player's combat fate at the
 * combat location.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 
 
public class BrilliantPlan : MonoBehaviour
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
		interrupt.text = "Combat: You may only play this disrupt if you control a Commander in the current combat, your combat fate is +3.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new DisruptEffect();
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT, Card.Info.SCHEME};
		interrupt.cardName = "Brilliant Plan";
		interrupt.illustrator = "Henry Walsh";
		interrupt.rarity = Card.Rarity.UNCOMMON;
		interrupt.collectionNumber = 56;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.flavor = "This land's future will be decided in the skies";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (GameHelper.combatLocation != null)
			{
				// A Commander counts whether it stands at the location itself or is aboard one of
				// the player's air units; only one level of aboard units is searched.
				foreach (Unit unit in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer))
				{
					if (unit.labels.Contains(Card.Label.COMMANDER)) return true;
					if (unit.subType == Card.SubType.AIR)
					{
						AirUnit airUnit = (AirUnit)unit;
						foreach (Unit aboardUnit in airUnit.aboardUnits)
						{
							if (aboardUnit.labels.Contains(Card.Label.COMMANDER)) return true;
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
			// The player's seat picks the modifier type: player one's combat fate or player two's.
			if (player.firstPlayer)
			{
				GameHelper.combatLocation.addStatModifier(3, Card.StatModifierType.LOCATION_CC_FATEPL1, player.firstPlayer);
			}
			else
			{
				GameHelper.combatLocation.addStatModifier(3, Card.StatModifierType.LOCATION_CC_FATEPL2, player.firstPlayer);
			}

	        return true;
		}
	}
}
