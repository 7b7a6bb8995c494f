/*
 * Configures a neutral ground unit with a combat ability, costing 0 energy, that moves a unit card
 * from hand into the main deck. Start copies the public fields into GroundUnit and registers the
 * ability. ActivatedPerforming gates the ability to combat with a unit in hand. ActivatedEffect
 * first asks for a card, and on a later resolve moves the chosen card.
 */
using UnityEngine;
using System.Collections.Generic;

public class HumanHunter : MonoBehaviour
{
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] {
		Card.Label.VILLAIN,
	});

	/// <summary>
	/// Public fields are serialized by Unity, so values set in the inspector replace these defaults
	/// before Start copies them.
	/// </summary>
	public string text = "Combat: Spend 0 £ Reveal a unit card from your hand and put it on top of your main deck.";
	public int cost = 2;
	public int fateNumber = 4;
	public int printedPower = 2;
	public int printedTactics = 2;
	public int printedDefense = 2;

	GroundUnit groundUnit = null;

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

		groundUnit = GetComponent<GroundUnit>();


		// store some data in the gear component for standarization

		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;

		// Assigns the same list object, not a copy, so later edits through either field show in
		// both.
		groundUnit.labels = labels;

		groundUnit.text = text;
		groundUnit.fateNumber = fateNumber;
		groundUnit.printedCost = cost;
		// The names differ from their targets: printedPower feeds Force, printedDefense feeds
		// Armor and printedTactics feeds Skill.
		groundUnit.printedForce = printedPower;
		groundUnit.printedArmor = printedDefense;
		groundUnit.printedSkill = printedTactics;
		
		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.NONE });
		// and fill the ability for this gear card

		ActivatedAbility activated = new ActivatedAbility(groundUnit);

		activated.printedDots = 1;
		activated.energyCost = 0;
		activated.performingCondition = new ActivatedPerforming();
		activated.effect = new ActivatedEffect();
		activated.paragraphNumber = 2;
		activated.paragraphStart = 0;
		activated.fontSize = 10.5f;

		groundUnit.addActivatedAbility(activated);


		// set the name of this card
		groundUnit.cardName = "Human Hunter";
		groundUnit.illustrator = "Jan Morell";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 115;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Scout";
		groundUnit.flavor = "";
	}

	private class ActivatedPerforming : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Requires the combat phase with a combat step other than NONE, plus at least one card
			// of type UNIT in hand. The first such card returns true, and an empty hand returns
			// false.
			if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE &&
				TurnHelper.combatStep != TurnHelper.CombatStep.NONE)
			{
				foreach (Card card in player.hand)
				{
					if (card.type == Card.Type.UNIT)
					{
						return true;
					}
				}
			}

			return false;
		}
	}
		

	private class ActivatedTarget : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit myself = (GroundUnit) source;

			foreach (Card card in player.hand)
			{
				if (card == target && target.type == Card.Type.UNIT)
				{
					return true;
				}
			}

			return false;
		}
	}

	private class ActivatedEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// just return the extracted card to main deck

			if (action.choosenCards.Count == 0 && player.hand.Count() > 0)
			{
				List<Card> cardsToExtract = new List<Card>();

				foreach (Card card in player.hand)
				{
					if (card.type == Card.Type.UNIT)
					{
						cardsToExtract.Add(card);
					}
				}

				action.chooseCard(cardsToExtract, 1, "HumanHunter");
			}
			else
			{
				// Once a card has been chosen, the first chosen card leaves the hand and is added
				// to the main deck, and then enforceOrganize runs on the deck.
				player.hand.Remove(action.choosenCards[0]);
				player.mainDeck.Add(action.choosenCards[0]);
				player.mainDeck.enforceOrganize();
			}

			return true;

		}
	}
}
