/*
 * Configures a neutral ground unit card. Awake copies type, subtype and faction into the
 * TypeAuxCard component, and Start fills the sibling GroundUnit with printed stats, labels, texts
 * and an ongoing effect. That ongoing effect caps this unit's Force at 0 when its controller has
 * too few units across its flank.
 */
using System.Collections.Generic;
using UnityEngine;

public class CowardTribesman : MonoBehaviour
{
	/// <summary>
	/// Filled in Start and stays null until then.
	/// </summary>
	GroundUnit groundUnit = null;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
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

		groundUnit = GetComponent<GroundUnit>();


		// store some data in the gear component for standarization

		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>(new Card.Label[] { Card.Label.NATIVE });
		groundUnit.text = "If you don't control any other unit at this flank, this unit has a maximum Force of 0.";

		groundUnit.printedCost = 1;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 3;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 2;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.NONE, Card.Info.CONFRONT });

		groundUnit.ongoingAbility = new Ongoing();


		// set the name of this card
		groundUnit.cardName = "Coward Tribesman";
		groundUnit.illustrator = "Jan Morell";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 110;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native";
		groundUnit.flavor = "They learned to survive. We'll teach them to fight. - Margueritte Ember";
	}

	private class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit myself = (GroundUnit) source;

			// This is an exact type match, so it passes only for a place whose runtime type is
			// Ground itself. Any other place, or no place at all, leaves Force unchanged.
			if (myself.place != null && myself.place.GetType() == typeof(Ground))
			{
				Ground myLocation = (Ground) myself.place;

				// Adds the player's units at this ground area to the player's units at the air
				// area of the same flank. A total of 0 or 1 applies the cap. For example, 1 ground
				// unit plus 0 air units gives 1 and caps Force, while 1 ground unit plus 1 air
				// unit gives 2 and leaves Force as printed.
				if (myLocation.getUnitsPlayer(player.firstPlayer).Count +
					myLocation.getAirLocationInThisFlank().getUnitsPlayer(player.firstPlayer).Count <= 1)
				{
					// The value 0 together with the UNIT_FORCE_LIMIT type sets the cap, tagged
					// with this player's side.
					myself.addStatModifier(0, Card.StatModifierType.UNIT_FORCE_LIMIT, player.firstPlayer);
				}
			}

			return true;
		}
	}
}
