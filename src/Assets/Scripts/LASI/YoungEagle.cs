/*
 * Defines the Young Eagle air unit as plain data. Start copies its printed stats, labels and card
 * info onto the AirUnit component and attaches no ongoing or triggered ability. Its Extract 1
 * comes from printedExtract being set to 1.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class YoungEagle : MonoBehaviour
{
	private AirUnit airUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	/// <summary>
	/// Awake sets the TypeAuxCard classification before Start runs, so it is in place before the
	/// AirUnit fields are filled.
	/// </summary>
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>{Card.Label.NATIVE, Card.Label.EAGLE};
		airUnit.text = "Extract 1";
		airUnit.printedCost = 1;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 1;
		airUnit.printedSkill = 0;
		airUnit.printedArmor = 2;
		airUnit.printedExtract = 1;
		airUnit.unique = false;
		airUnit.printedCapacity = 0;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.ASSAULT, Card.Info.RECON};
		airUnit.cardName = "Young Eagle";
		airUnit.illustrator = "Peter Olsen";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 43;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "Look at the big bird, flying high up in the air, with its wings spread out, moving around gracefully with so little effort.";
	}
}
