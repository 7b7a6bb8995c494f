/*
 * Builds the Mercenary Crew ground unit as pure data. Awake copies its classification into
 * TypeAuxCard, and Start sets the printed stats on GroundUnit. It has no ability objects, so the
 * only rule-bearing value is its printed air combat.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryCrew : MonoBehaviour {
	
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
				Card.Label.MERCENARY,
				Card.Label.WARRIOR
			};
		
		groundUnit.text = "Aircombat 2.";
		
		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		// This value backs the "Aircombat 2" rules text above; the text string itself is display
		// only.
		groundUnit.printedAirCombat = 2;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.AIRSHIPS
		};
		
		groundUnit.cardName = "Mercenary Crew";
		groundUnit.illustrator = "Robin Hale";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 50;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Mercenary - Warrior";
		groundUnit.flavor = "I don't care about your motivations only about your money.";
	}
}
