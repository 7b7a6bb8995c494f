/*
 * Defines a Draconian air unit that gets Force +2 while its owner has an Ancient One at the same
 * area. Awake tags TypeAuxCard and Start fills the AirUnit component. The nested OngoingAbility
 * scans the owner's side of the unit's area and adds the bonus to the unit itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class RaekarOffspring : MonoBehaviour
{
	private AirUnit airUnit;
	
	public RaekarOffspring ()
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
		airUnit.labels = new List<Card.Label> (new Card.Label[] { Card.Label.YOUNGONE, Card.Label.SORCERER });
		airUnit.cardName = "Raekar Offspring";
		airUnit.text = "Capacity.\nAs long as you control an Ancient One here this unit is Force +2.";
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Young One - Sorcerer";
		airUnit.flavor = "Thay overfly the lands crying for their ancestors";
		airUnit.illustrator = "Alex Thorne";
		airUnit.collectionNumber = 8;
		airUnit.rarity = Card.Rarity.UNCOMMON;
		
		airUnit.printedCost = 3;
		airUnit.fateNumber = 4;
		
		airUnit.printedForce = 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 5;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		// Sets immuneToFate directly, where Raekar sets printedImmuneToFate.
		airUnit.immuneToFate = false;
		airUnit.printedCapacity = 1;
		
		airUnit.cardInfo = new List<Card.Info> (new Card.Info[] {Card.Info.CAPACITY,Card.Info.NAME});
		
		airUnit.ongoingAbility = new OngoingAbility();
		
	}
	
	private class OngoingAbility : Effect{
		public OngoingAbility(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			
			AirUnit self = (AirUnit) source;
			// The break stops at the first Ancient One, so the bonus stays +2 whether one or three
			// are present, taking printed Force 3 to 5. This unit's own labels lack ANCIENTONE, so
			// it never counts itself.
			if (player.firstPlayer) {
				foreach (AirUnit u in self.place.unitsHerePlayer1) {
					if (u.labels.Contains(Card.Label.ANCIENTONE)){
						self.addStatModifier(2,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
						break;
					}
				}
			}
			else {
				foreach (AirUnit u in self.place.unitsHerePlayer2) {
					if (u.labels.Contains(Card.Label.ANCIENTONE)){
						self.addStatModifier(2,Card.StatModifierType.UNIT_FORCE,player.firstPlayer);
						break;
					}
				}
			}
			return true;
		}
		
	}
	
}
