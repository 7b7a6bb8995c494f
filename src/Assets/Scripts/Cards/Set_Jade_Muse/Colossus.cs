/*
 * Sets up a unique ground unit card. Awake fills TypeAuxCard; Start fills GroundUnit with stats,
 * labels and text and installs the nested Ongoing effect. Each time Ongoing is resolved, it adds a
 * fate-limit modifier of 0 to the location the unit occupies, for its controller's side.
 */
using UnityEngine;
using System.Collections.Generic;

public class Colossus : MonoBehaviour {
	GroundUnit groundUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		groundUnit = GetComponent<GroundUnit>();
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.AUTOMATON});
		
		groundUnit.text = "Unique.\nYour combat fate is 0 in combats here.";
		groundUnit.printedCost = 4;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce= 9;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 6;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = true;
		groundUnit.immuneToFate = false;
		
		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.GROUND,Card.Info.ENTER_PLAY});
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Colossus";
		groundUnit.illustrator = "-";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 666;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Automaton";
		groundUnit.flavor = "The biggest automaton ever created by the Technocrat engineers. The sky darkens with smoke and the ground trembles under its feet.";
		
	}
	/// <summary>
	/// Picks LOCATION_FATEPL1_LIMIT or LOCATION_FATEPL2_LIMIT from player.firstPlayer and adds it
	/// with value 0 to the unit's place. A unit with no place adds nothing, and the method returns
	/// true either way.
	/// </summary>
	class Ongoing : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{		
			// source must be a GroundUnit or the cast throws.
			GroundUnit u = (GroundUnit)source;
			if(u.place != null)
			{
				if(player.firstPlayer)
					u.place.addStatModifier(0, Card.StatModifierType.LOCATION_FATEPL1_LIMIT, player.firstPlayer);
				else
					u.place.addStatModifier(0, Card.StatModifierType.LOCATION_FATEPL2_LIMIT, player.firstPlayer);
			}
			return true;
		}
	}
}
