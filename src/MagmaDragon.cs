/*
 * Defines a plain Draconian air unit with no abilities. Awake tags the TypeAuxCard component with
 * unit type, air subtype and faction, and Start writes the printed stats and card text into the
 * AirUnit component.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class MagmaDragon : MonoBehaviour
{
	private AirUnit airUnit;
	
	public MagmaDragon ()
	{
	}
	
	void Awake(){
		
		GetComponent<TypeAuxCard> ().type = Card.Type.UNIT;
		GetComponent<TypeAuxCard> ().subType = Card.SubType.AIR;
		GetComponent<TypeAuxCard> ().faction = Card.Faction.DRACONIAN;
	}
	
	void Start ()
	{
		airUnit = GetComponent<AirUnit> ();
		
		airUnit.type = Card.Type.UNIT;
		airUnit.subType = Card.SubType.AIR;
		airUnit.faction = Card.Faction.DRACONIAN;
		// The ANCIENTONE label is what AncientOneGathering counts and what KuotheGuard and
		// RaekarOffspring look for, so this unit takes part in those checks.
		airUnit.labels = new List<Card.Label>(new Card.Label[] {Card.Label.ANCIENTONE,Card.Label.FIRE});
		airUnit.cardName = "Magma Dragon";
		airUnit.text = "Capacity.";
		airUnit.flavor = "A horrific mixture of flesh, stone and lava";
		airUnit.illustrator = "Casey Morrow";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 5;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Ancient One - Fire";
		
		airUnit.printedCost = 4;
		airUnit.fateNumber = 5;
		
		airUnit.printedForce = 5;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 6;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.CAPACITY,Card.Info.NAME});
	}
	
}
