/*
 * Sets up a non-unique ground unit whose rule text is an ongoing ability. Awake tags TypeAuxCard
 * with the card's classification. Start fills the sibling GroundUnit with stats, labels and text,
 * and installs Ongoing. Each time Ongoing resolves, it looks at the unit's current location for
 * another unit of the same player that carries the AUTOMATON label. If it finds one, it adds Force
 * +2 and Extract +1 to this unit.
 */
using UnityEngine;
using System.Collections.Generic;

public class DinamoAutomaton : MonoBehaviour
{
	//3/1/3
	//Automaton-Electric
	//If you have an automaton here, this unit is Force +2 and 
	//gains Extract 1.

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
		{
			Card.Label.AUTOMATON, Card.Label.ELECTRIC};
		
		groundUnit.text = "While this unit is at a ground area " +
			"and your other Automaton is here, this unit is Force +2 and gains Extract 1.";

		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 3;

		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;

		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.ENFORCE_CONDITION, Card.Info.ABILITY_CHANGE};

		groundUnit.ongoingAbility = new Ongoing();

		groundUnit.cardName = "Dinamo Automaton";
		groundUnit.illustrator = "Jens Brandholt";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 82;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Automaton - Electric";
		groundUnit.flavor = "Electric beams jump from one to each other.";
	}

	class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// A null place means the unit is not at any location, so no bonus is applied.
			Unit myUnit = (Unit) source;
			
			if(myUnit.place != null)
			{
				foreach(Unit unit in myUnit.place.getUnitsPlayer(player.firstPlayer))
				{
					// The unit != myUnit test keeps the card's own AUTOMATON label from counting
					// toward the bonus.
					if(unit != myUnit && unit.labels.Contains(Card.Label.AUTOMATON))
					{
						myUnit.addStatModifier(2, Card.StatModifierType.UNIT_FORCE, player.firstPlayer);
						myUnit.addStatModifier(1, Card.StatModifierType.UNIT_EXTRACT, player.firstPlayer);
						// The break means the bonus is added only once per resolve. With three
						// other automatons present, the unit still gets +2 Force and +1 Extract.
						break;
					}
				}
			}
			return true;
		}
	}
}
