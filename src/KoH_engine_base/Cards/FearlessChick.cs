using System.Collections.Generic;
using UnityEngine;

public class FearlessChick : MonoBehaviour
{
	AirUnit airUnit = null;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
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

		airUnit = GetComponent<AirUnit>();


		// store some data in the gear component for standarization

		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;

		airUnit.labels = new List<Card.Label>(new Card.Label[] { Card.Label.NATIVE, Card.Label.EAGLE });
		airUnit.text = "When this unit is destroyed, put it on top of its owner's main deck.";

		airUnit.fateNumber = 1;
		airUnit.printedCost = 1;
		airUnit.printedForce = 0;
		airUnit.printedSkill = 0;
		airUnit.printedArmor = 4;

		airUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.MENACE });

		// and fill the ability for this gear card

		TriggerAbility dies = new TriggerAbility(airUnit);

		dies.optional = false;
		dies.performingCondition = new TriggerPerformingCondition();
		dies.effect = new TriggerEffect();

		// The trigger is attached to DESTROY actions from both players, so it fires whichever side
		// does the destroying.
		dies.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;
		dies.attachOnSelfAction = true;
		dies.attachOnOpponentAction = true;

		dies.delayed = false;

		dies.triggerOnSelfDestroy = true;

		airUnit.triggeredAbilities.Add(dies);


		// set the name of this card
		airUnit.cardName = "Fearless Chick";
		airUnit.illustrator = "-";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 666;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "Life is a hard lesson in Hyperborea";
	}

	/// <summary>
	/// Destroy actions can involve any card, so this fires only when the triggering action's source
	/// is this card.
	/// </summary>
	private class TriggerPerformingCondition : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			TriggerAbilityAction theAction = (TriggerAbilityAction) action;

			if (source == theAction.triggeringAction.source)
			{
				return true;
			}

			return false;
		}
	}

	private class TriggerEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// just return the extracted card to main deck
			player.discardPile.Remove(source);
			player.mainDeck.Add(source);

			return true;
		}
	}
}
