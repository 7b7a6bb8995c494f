/*
 * Sets up a unique ground unit with one ongoing ability that limits the opponent's combat fate.
 * Awake copies the card's classification onto TypeAuxCard. Start fills the sibling GroundUnit with
 * stats, labels and text, and installs Ongoing. Whenever Ongoing resolves and the opponent has at
 * most two units at this unit's location, it adds a no-fate modifier to that location. The
 * modifier names the opponent's player slot.
 */
using UnityEngine;
using System.Collections.Generic;

public class FinleyBrothers : MonoBehaviour
{
	//3/3/2/5
	//INVENTOR - TECHNOCRAT
	//While this unit is at a ground area and your opponent controls 
	//fewer than 3 units here, he cannot reveal a card for combat fate in
	//combat here. 

	GroundUnit groundUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake () 
	{
		gameObject.GetComponent<TypeAuxCard>().type = type;
		gameObject.GetComponent<TypeAuxCard>().subType = subType;
		gameObject.GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{

		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		//Labels
		groundUnit.labels = new List<Card.Label> 
		{Card.Label.INVENTOR, Card.Label.COMMANDER};
		
		groundUnit.text = "Unique.\nWhile this unit is at a ground area and your opponents controls fewer than three units here, " +
			"he cannot reveal a card for combat fate in combat here.";
		
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 3;
		groundUnit.printedForce = 3;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 5;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = true;
		groundUnit.immuneToFate = false;

		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.ENFORCE_CONDITION};

		groundUnit.ongoingAbility = new Ongoing();

		groundUnit.cardName = "Finley Brothers";
		groundUnit.illustrator = "Pere Tomasson";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 83;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Inventor - Commander";
	}
	
	class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			Unit myUnit = (Unit) source;

			// The opponent is picked with !player.firstPlayer. The test Count <= 2 means fewer
			// than three: with two enemy units here the modifier is added, and with three it is
			// not. A null place skips the check before the location is used.
			if(myUnit.place != null && myUnit.place.getUnitsPlayer(!player.firstPlayer).Count <= 2)
			{
				// The flag names the opponent. If the owner is the first player, fate is blocked
				// for player 2 (NOFATEPL2); otherwise it is blocked for player 1 (NOFATEPL1).
				if(player.firstPlayer)
				{
					myUnit.place.addStatModifier(false, Card.StatModifierType.LOCATION_NOFATEPL2, player.firstPlayer);
				}
				else
				{
					myUnit.place.addStatModifier(false, Card.StatModifierType.LOCATION_NOFATEPL1, player.firstPlayer);
				}
			}
			return true;
		}
	}
}
