/*
 * Defines a unique air unit card. Awake tags the TypeAuxCard component. Start fills the AirUnit
 * component with printed stats and text and installs the Ongoing effect. Ongoing reads the unit's
 * aboard list and its location to add stat modifiers for the owning player.
 */
using UnityEngine;
using System.Collections.Generic;

public class Belladona : MonoBehaviour {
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
		airUnit.labels = new List<Card.Label>() {Card.Label.MERCENARY};
		airUnit.text = "Unique. Capacity.\nIf Elisabetta Varone is aboard, this unit is Shielded.\nThis unit is Force +1 for each of your other air units here.";
		airUnit.printedCost = 4;
		airUnit.fateNumber = 2;
		airUnit.printedForce = 4;
		airUnit.printedSkill = 3;
		airUnit.printedArmor = 5;
		airUnit.printedExtract = 0;
		airUnit.unique = true;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.CAN_TRANSPORT, Card.Info.UNIQUE, Card.Info.CAPACITY, Card.Info.SHIELD};

		// The Ongoing effect has no constructor arguments, and its resolve always returns true
		// whatever it finds.
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Belladona";
		airUnit.illustrator = "Tomas Whitby";
		airUnit.rarity = Card.Rarity.RARE;
		airUnit.collectionNumber = 34;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Mercenary";
	}

	private class Ongoing : Effect {
		public Ongoing() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitSource = (AirUnit)source;
			// Scans the aboard units by Unity object name. The first match adds the immunity
			// modifier once and breaks out of the loop, so a second matching unit cannot add it
			// again.
			foreach(Unit unit in airUnitSource.aboardUnits)
			{
				if(unit.name == "ElisabettaVarone")
				{
					airUnitSource.addStatModifier(true,Card.StatModifierType.UNIT_IMMUNETOFATE,player.firstPlayer);
					break;
				}
			}
			// Counts every unit this player has at the unit's location, minus one so this unit is
			// left out of its own count. Three units there give +2, and a lone unit gives a +0
			// modifier, which is still added.
			int forcePlus = airUnitSource.place.getUnitsPlayer(player.firstPlayer).Count - 1;
			airUnitSource.addStatModifier(forcePlus,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
			return true;
		}
	}
}
