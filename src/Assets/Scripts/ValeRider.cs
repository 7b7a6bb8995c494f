/*
 * Builds the Vale Rider ground unit as pure data. Awake copies its classification into
 * TypeAuxCard, and Start sets its printed stats on GroundUnit. It installs no ability objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class ValeRider : MonoBehaviour {
	
	private GroundUnit groundUnit;
	
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	void Awake () {
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start () {
		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>{
				Card.Label.GODLESS,
				Card.Label.WARRIOR
			};
		
		groundUnit.text = "Aircombat 1";
		
		groundUnit.printedCost = 1;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		// This value backs the "Aircombat 1" rules text; the text string is display only.
		groundUnit.printedAirCombat = 1;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.AIRSHIPS
		};
		
		groundUnit.cardName = "Vale Rider";
		groundUnit.illustrator = "Taylor Reed";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 54;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native - Warrior";
		groundUnit.flavor = "Who wants to walk when we can fly?";
	}
}
