/*
 * Defines a native air unit whose Ongoing effect raises its Force by 2 for each opposing unit at
 * its location with extract above zero. Awake tags TypeAuxCard. Start fills AirUnit with printed
 * stats, zero capacity and the effect, which is resolved for the owning player.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiantBats : MonoBehaviour {
	private AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		airUnit = this.GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>() {Card.Label.NATIVE};
		airUnit.text = "This unit is Force +2 for each enemy air unit here with Extract.";
		airUnit.printedCost = 2;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 2;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 0;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.CAN_TRANSPORT, Card.Info.FORCE};
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Giant Bats";
		airUnit.illustrator = "Tomas Whitby";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 37;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native";
		airUnit.flavor = "These animals have some sort of intelligence. They know that if they do not support us in this war we will kill them - Xahlotet";
	}
	
	private class Ongoing : Effect {
		public Ongoing() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitSource = (AirUnit)source;
			int forcePlus = 0;
			// Passing the negated firstPlayer flag selects the opponent's units at this place, so
			// this player's own units are never counted.
			foreach(Unit unit in airUnitSource.place.getUnitsPlayer(!player.firstPlayer))
			{
				// Worked example: opposing units with extract 0, 1 and 3 give forcePlus 4, because
				// only the last two pass the test.
				if(unit.extract > 0)
				{
					forcePlus += 2;
				}
			}
			// When no enemy unit qualifies, no modifier is added at all, instead of adding a +0
			// entry.
			if(forcePlus>0)
			{
				airUnitSource.addStatModifier(forcePlus,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
			}
			return true;
		}
	}
}
