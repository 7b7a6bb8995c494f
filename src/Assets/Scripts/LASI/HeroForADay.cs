/*
 * Defines the Hero for a Day disrupt card, a unique Interrupt. It is playable only in a combat
 * where the player has exactly one unit at the combat location and that unit is a Commander.
 * Resolving it draws a destiny from the player's main deck and adds the drawn value to that
 * player's combat fate at the combat location.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 
 
public class HeroForADay : MonoBehaviour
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
		interrupt.text = "Unique.\nCombat: You may play this disruption only during a combat where you control a Commander and no other unit. Add @ to your combat fate.";
		interrupt.labels = new List<Card.Label>();
		interrupt.printedCost = 0;
		interrupt.fateNumber = 6;
		interrupt.performingCondition = new Performing();
		interrupt.effect = new DisruptEffect();
		interrupt.unique = true;
		interrupt.cardInfo = new List<Card.Info>{Card.Info.EVENT, Card.Info.ACTION, Card.Info.SCHEME};
		interrupt.cardName = "Hero for a day";
		interrupt.illustrator = "Henry Walsh";
		interrupt.rarity = Card.Rarity.RARE;
		interrupt.collectionNumber = 59;
		interrupt.typeText = "Disrupt (Discard)";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The count check comes first, so index 0 always exists when it is read.
			if (GameHelper.combatLocation != null && GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer).Count == 1)
			{
				return GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer)[0].labels.Contains(Card.Label.COMMANDER);
			}
			return false;
		}
	}

	private class DisruptEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			int fateStat = 0;
			// With an empty main deck no destiny is drawn, and a modifier of 0 is still added.
			if (player.mainDeck.Count > 0)
			{
				fateStat = player.drawDestinyAction.perform();
			}
			// The player's seat selects which combat-fate stat of the location receives the value.
			if (player.firstPlayer)
			{
				GameHelper.combatLocation.addStatModifier(fateStat, Card.StatModifierType.LOCATION_CC_FATEPL1, player.firstPlayer);
			}
			else
			{
				GameHelper.combatLocation.addStatModifier(fateStat, Card.StatModifierType.LOCATION_CC_FATEPL2, player.firstPlayer);
			}

	        return true;
		}
	}
}
