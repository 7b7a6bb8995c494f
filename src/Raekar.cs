/*
 * Defines a unique Draconian air unit that is itself printed immune to fate. Through its ongoing
 * ability, it adds the same status to each ground unit aboard it. Awake tags TypeAuxCard, and
 * Start fills the AirUnit component and sets the ongoing effect.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class Raekar : MonoBehaviour
{
	private AirUnit airUnit;
	
	public Raekar ()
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
		airUnit.labels = new List<Card.Label>(new Card.Label[] {Card.Label.ANCIENTONE,Card.Label.SORCERER});
		airUnit.cardName = "Raekar";
		airUnit.text = "Unique. Extract 1. Capacity.\nThis unit and each unit aboard it is Shielded.";
		airUnit.flavor = "One of the oldest Ancient One still alive. Rumours say that he is able to see the future and change the past";
		airUnit.illustrator = "Alex Thorne";
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Ancient One - Sorcerer";
		airUnit.rarity = Card.Rarity.RARE;
		airUnit.collectionNumber = 7;
		
		airUnit.printedCost = 5;
		airUnit.fateNumber = 1;
		
		airUnit.printedForce = 3;
		airUnit.printedSkill = 3;
		airUnit.printedArmor = 5;
		airUnit.printedExtract = 1;
		airUnit.unique = true;
		airUnit.printedCapacity = 1;
		// The unit's own immunity is printed here; the ongoing ability covers only the units it
		// carries.
		airUnit.printedImmuneToFate = true;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.CAPACITY,Card.Info.SHIELD,Card.Info.EXTRACT,Card.Info.NAME,Card.Info.UNIQUE});
		
		airUnit.ongoingAbility = new OngoingAbility();
		
	}
	
	private class OngoingAbility : Effect{
		public OngoingAbility(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			
			AirUnit self = (AirUnit) source;
			// Adds one UNIT_IMMUNETOFATE modifier to each unit in aboardUnits, tagged with the
			// owner's firstPlayer value. With nothing aboard, it changes nothing and still returns
			// true.
			foreach (GroundUnit u in self.aboardUnits){
				u.addStatModifier(true, Card.StatModifierType.UNIT_IMMUNETOFATE, player.firstPlayer);
			}
			return true;
		}
		
	}
	
}
