/*
 * Defines the Storm Bringer air unit, which has an optional enter-play trigger costing 1 energy
 * that searches the main deck for a Weather gear. The trigger's effect resolves in two passes over
 * the same action. With no chosen cards, it collects matching gear and asks for a choice of one.
 * Once cards are chosen, it moves them from the deck to the hand, then shuffles and reorganizes
 * the deck.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine; 
 
public class StormBringer : MonoBehaviour
{
	private AirUnit airUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>{Card.Label.NATIVE, Card.Label.EAGLE};
		airUnit.text = "Capacity.\nAfter this unit enters play, you may spend 1. If you do, search a Weather gear.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 4;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 2;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.ASSAULT, Card.Info.AIR, Card.Info.AMMO};
		//trigger
		TriggerAbility ability = new TriggerAbility(airUnit);
		ability.optional = true;
		ability.performingCondition = new Performing();
		ability.effect = new TriggerEffect();
		ability.energyCost = 1;

		airUnit.enterPlayTrigger = ability;
		airUnit.cardName = "Storm Bringer";
		airUnit.illustrator = "Tom Brandt";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 41;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "They bring the rain and the thunder.";
	}
	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The trigger is offered only while the main deck has cards; the gear search itself
			// happens in the effect.
			return player.mainDeck.Count > 0;
		}
	}
	private class TriggerEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (player.mainDeck.Count > 0 && action.choosenCards.Count == 0)
			{
				List<Card> searchableGear = new List<Card>();
				foreach (Card card in player.mainDeck)
				{
					if (card.type == Card.Type.GEAR && card.labels.Contains(Card.Label.WEATHER))
					{
						searchableGear.Add(card);
					}
				}
				// With no Weather gear in the deck, no choice is requested, so nothing moves to
				// the hand and the deck is not shuffled.
				if (searchableGear.Count > 0)
				{
					string message = "StormBringer";	
					action.chooseCard(searchableGear, 1, message);
				}
			}
			else
			{
				// This branch also runs with an empty deck and no chosen cards; then both loops do
				// nothing and only the shuffle and reorganize run.
				foreach (Card card in action.choosenCards)
				{
					player.mainDeck.Remove(card);
				}
				foreach (Card card in action.choosenCards)
				{
					player.hand.Add(card);
				}
				player.mainDeck.shuffle();
				player.mainDeck.enforceOrganize();
			}
			return true;
		}
	}
}
