using UnityEngine;
using System.Collections.Generic;

public class EasternSeaPirate : MonoBehaviour
{
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	/// <summary>
	/// Public so the values can be edited in the inspector. Start hands this same list object to
	/// the unit, so the two share one list.
	/// </summary>
	public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] {
		Card.Label.PIRATE,
	});

	public string text = "Aircombat 2.\nAfter this unit enters play, you may put the top card of your used pile into your hand.";
	public int cost = 3;
	public int fateNumber = 4;
	/// <summary>
	/// The Power, Tactics and Defense values become printedForce, printedSkill and printedArmor in
	/// Start.
	/// </summary>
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

		groundUnit.labels = labels;

		groundUnit.text = text;
		groundUnit.fateNumber = fateNumber;
		groundUnit.printedCost = cost;
		groundUnit.printedForce = printedPower;
		groundUnit.printedArmor = printedDefense;
		groundUnit.printedSkill = printedTactics;
		// Aircombat 2 from the card text is set here directly, not through an inspector field.
		groundUnit.printedAirCombat = 2;

		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.NONE, Card.Info.AMBUSH });

		// and fill the ability for this gear card
		TriggerAbility enter = new TriggerAbility(groundUnit);

		// Optional, so the player may decline the return to hand.
		enter.optional = true;
		enter.performingCondition = new EnterPlayPerforming();
		enter.effect = new EnterPlayEffect();

		groundUnit.enterPlayTrigger = enter;

		// set the name of this card
		groundUnit.cardName = "Eastern Sea Pirate";
		groundUnit.illustrator = "Jan Morell";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 111;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Pirate";
	}

	private class EnterPlayPerforming : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The trigger is offered only when the used pile has at least one card.
			return player.consumedPile.Count > 0;
		}
	}

	private class EnterPlayEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// just return the last consumed card to hand
			if (player.consumedPile.Count > 0)
			{
				// Top() is read before the removal both times, so the same card goes to hand and
				// leaves the pile. The count guard is repeated in case the effect runs on an empty
				// pile.
				player.hand.Add(player.consumedPile.Top());
				player.consumedPile.Remove(player.consumedPile.Top());
			}

			return true;
		}
	}
}
