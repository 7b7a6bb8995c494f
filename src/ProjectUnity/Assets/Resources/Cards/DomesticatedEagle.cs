/*
 * Defines a non-unique eagle air unit with capacity 1. Awake tags TypeAuxCard before Start runs.
 * Start fills the AirUnit component with printed values and installs an Ongoing effect, which
 * gives each unit aboard an aircombat modifier for the owning player.
 */
using UnityEngine;
using System.Collections.Generic;

public class DomesticatedEagle : MonoBehaviour {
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
		airUnit.text = "Capacity.\nUnits aboard have Aircombat 2.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 4;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.CAN_TRANSPORT, Card.Info.CAPACITY, Card.Info.AIRCOMBAT};
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Domesticated Eagle";
		airUnit.illustrator = "Piet Harlan";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 35;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "They may be domesticated, but I've seen an entire squad killed by one of these animals - Unkown Musketeer";
	}
	
	private class Ongoing : Effect {
		public Ongoing() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitSource = (AirUnit)source;
			// The foreach casts each aboard entry to GroundUnit. With nothing aboard, no modifier
			// is added and resolve still returns true.
			foreach(GroundUnit groundUnit in airUnitSource.aboardUnits)
			{
				// Each unit aboard gets its own +2 call: two passengers receive two separate +2
				// modifiers, not one shared total.
				groundUnit.addStatModifier(2,Card.StatModifierType.GROUNDUNIT_AIRCOMBAT,player.firstPlayer);
			}
			return true;
		}
	}

}
