/*
 * Configures a neutral weather gear card whose ongoing effect does one of two things each time it
 * resolves. During its controller's production phase it destroys itself. Otherwise it sets, on
 * every table location of the player, the no-fate modifiers for both player 1 and player 2. Awake
 * fills TypeAuxCard and Start fills the Gear component.
 */
using System.Collections.Generic;
using UnityEngine;

public class Eclipse : MonoBehaviour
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
		
		gear.labels = new List<Card.Label>(new Card.Label[] { Card.Label.WEATHER });
		gear.text = "At the begining of your turn, if this card is in play, destroy it.\nPlayers cannot draw combat fate in combat.";

		gear.printedCost = 0;
		gear.fateNumber = 6;
		
		gear.unique = false;

		gear.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.EDICT, Card.Info.CURSED });

		gear.ongoingAbility = new Ongoing();


		// set the name of this card
		gear.cardName = "Eclipse";
		gear.illustrator = "Jan Morell";
		gear.rarity = Card.Rarity.RARE;
		gear.collectionNumber = 113;
		gear.typeText = "Gear";
		gear.labelsText = "Weather";
		gear.flavor = "In their profecies, the ancient tribes of Hyperborea foretell that a mighty army will come under the dark light of an eclipse.";
	}

	private class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE)
			{
				// Picks the turn value that belongs to this player: FIRSTPLAYERTURN for a first
				// player, SECONDPLAYERTURN otherwise. As a result, the card is destroyed only
				// during its controller's own production phase.
				if (TurnHelper.turn == (player.firstPlayer ? TurnHelper.Turn.FIRSTPLAYERTURN : TurnHelper.Turn.SECONDPLAYERTURN))
				{
					player.destroyAction.perform(source);

					// Returns before the loop, so a resolve that destroys the card adds no
					// location modifiers.
					return true;
				}
			}

			foreach (Location location in player.tableLocations)
			{
				// Both flags, one for each player, are set to false on every location and tagged
				// with this player's side.
				location.addStatModifier(false, Card.StatModifierType.LOCATION_NOFATEPL1, player.firstPlayer);
				location.addStatModifier(false, Card.StatModifierType.LOCATION_NOFATEPL2, player.firstPlayer);
			}

			return true;
		}

		private class NegateDrawDestiny : Effect
		{
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				return false;
			}
		}
	}
}
