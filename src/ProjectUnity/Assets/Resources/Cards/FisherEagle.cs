/*
 * Defines an eagle air unit whose Ongoing effect grants Force +2 and Armor +1 only at two specific
 * table locations. Awake tags TypeAuxCard. Start loads printed stats into AirUnit and installs the
 * effect, which is resolved for the owning player.
 */
using UnityEngine;
using System.Collections.Generic;

public class FisherEagle : MonoBehaviour {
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
		airUnit.labels = new List<Card.Label>() {Card.Label.NATIVE, Card.Label.EAGLE};
		airUnit.text = "Capacity.\nWhile this unit is at your right or left flank, this unit is Force +2 and Armor +1.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 3;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.CAN_TRANSPORT, Card.Info.CAPACITY, Card.Info.SPOTTER};
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Fisher Eagle";
		airUnit.illustrator = "Nora Lindqvist";
		airUnit.rarity = Card.Rarity.RARE;
		airUnit.collectionNumber = 36;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "A good advice while swimming in Hyperborea: Mind the sky";
	}
	
	private class Ongoing : Effect {
		public Ongoing() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitSource = (AirUnit)source;
			// Compares the place by reference against entries 3 and 4 of the acting player's
			// tableLocations. At any other place, or with a null place, nothing is added. Both
			// entries must exist, or the indexing throws.
			if(airUnitSource.place == player.tableLocations[3] || airUnitSource.place == player.tableLocations[4])
			{
				// The two modifiers are added together, so this effect never grants one bonus
				// without the other.
				airUnitSource.addStatModifier(2,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
				airUnitSource.addStatModifier(1,Card.StatModifierType.UNIT_ARMOR,player.firstPlayer);
			}
			return true;
		}
	}
	
}
