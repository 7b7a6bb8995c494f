/*
 * Sets up a disrupt card that, in the move phase, destroys an enemy unit standing where the player
 * has a unit of strictly greater Force. The constructor stores type, labels, text, cost and fate
 * number in public fields. Awake copies the type data onto TypeAuxCard, and Start pushes these
 * fields plus the remaining card data into the Interrupt. BurnCondition checks whether such a
 * matchup exists in any area, BurnTarget checks one chosen unit, and BurnEffect destroys it. The
 * two utility classes give the card's select and target scores.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class BurnItToTheGround : MonoBehaviour
{
	public Card.Type type;
	public Card.SubType subType;
	public Card.Faction faction;
	public List<Card.Label> labels;
	public string text;
	public int cost;
	public int fateNumber;
	private Interrupt interrupt;
	
	/// <summary>
	/// Unity serializes public fields on a MonoBehaviour, so values stored on the component can
	/// replace these constructor defaults before Start reads them.
	/// </summary>
	public BurnItToTheGround ()
	{
		this.type = Card.Type.DISRUPT;
		this.subType = Card.SubType.DISCARD;
		this.labels = new List<Card.Label> (new Card.Label[] {Card.Label.FIRE});
		this.text = "Move: Destroy target enemy unit at an area where you control a unit with higher Force present.";
		cost = 4;
		fateNumber = 5;
	}
	
	void Awake(){
		
		GetComponent<TypeAuxCard> ().type = type;
		GetComponent<TypeAuxCard> ().subType = subType;
		GetComponent<TypeAuxCard> ().faction = faction;
	}
	
	void Start ()
	{
		interrupt = GetComponent<Interrupt> ();
		
		interrupt.type = this.type;
		interrupt.subType = this.subType;
		interrupt.faction = this.faction;
		interrupt.text = this.text;
		interrupt.fateNumber = this.fateNumber;
		interrupt.printedCost = this.cost;
		interrupt.cardName = "Burn it to the ground";
		interrupt.flavor = "Burn them all, Raekar! Show the humans who the Draconians are!";
		interrupt.rarity = Card.Rarity.COMMON;
		interrupt.illustrator = "Sam Keller";
		interrupt.collectionNumber = 19;
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.labelsText = "Fire";
		interrupt.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.MOVE,Card.Info.FIRE});
		
		interrupt.performingCondition = new BurnCondition ();
		interrupt.targetCondition = new BurnTarget ();
		interrupt.effect = new BurnEffect ();
		interrupt.chooseTargetMessage = "TargetEnemyUnit";
		interrupt.selectUFunction = new SelectAbilityUtility ();
		interrupt.targetUFunction = new TargetAbilityUtility ();
		
	}
	
	private class BurnCondition : Effect{
		public BurnCondition(){}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE){
				foreach (Location l in player.tableLocations){
					// maxForce starts at 0 and minForce at 1000, so an area with no enemy units
					// keeps minForce at 1000 and never passes.
					int maxForce = 0;
					int minForce = 1000;
					foreach (Unit u in l.getUnitsPlayer(player.firstPlayer)) {
						if (u.force > maxForce){
							maxForce = u.force;
						}
					}
					foreach (Unit u in l.getUnitsPlayer(!player.firstPlayer)){
						if (u.force < minForce)
							minForce = u.force;
						// Units aboard an enemy air unit also count toward the minimum. Example:
						// own forces 3 and 5 give max 5, and an enemy air unit of 6 carrying a
						// unit of 2 gives min 2, so 5 > 2 returns true.
						if (u.subType == Card.SubType.AIR){
							AirUnit a = (AirUnit) u;
							foreach (Unit u2 in a.aboardUnits){
								if (u2.force < minForce)
									minForce = u2.force;
							}
						}
					}
					if (maxForce > minForce)
						return true;
				}
			}
			return false;
		}
		
	}
	
	private class BurnTarget : Effect{
		
		public BurnTarget(){}
		
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			if (target.isInPlay && target.player != player && target.type == Card.Type.UNIT){
				Unit unit = (Unit) target;
				// For a unit with no place, a ground unit's area is taken from the air unit it is
				// aboard. If neither route gives a location, the target fails.
				Location loc = null;
				if (unit.place != null)
					loc = unit.place;
				else if (unit.subType == Card.SubType.GROUND){
					GroundUnit gu = (GroundUnit) unit;
					if (gu.aboard != null)
						loc = gu.aboard.place;
				}
				if (loc != null){
					foreach (Unit u in loc.getUnitsPlayer(player.firstPlayer)){
						// The comparison is strict, so an own unit of equal Force does not
						// qualify.
						if (u.force > unit.force){
							return true;
						}
					}
				}
			}
			return false;
		}
	}
	
	private class BurnEffect : Effect{
		public BurnEffect(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			player.destroyAction.perform(target);
			return true;
		}
	}
	
	private class SelectAbilityUtility : UFunction{
		public SelectAbilityUtility(){}
		
		public override float getUtility(SmartPlayer player, Card source){
			int forceToOutdo = 4;
			Location thatLocation = null;
			int maxForce = 0;
			foreach (Location l in player.tableLocations){
				List<Unit> units = l.getUnitsPlayer(player.firstPlayer);
				foreach (Unit u in units) {
					// The strict comparison keeps the first area found on a Force tie.
					if (maxForce < u.force){
						maxForce = u.force;
						thatLocation = l;
					}
				}
			}
			
			// Returns 0.8 if any enemy unit of Force 4 or more shares the area of the player's
			// strongest unit, otherwise 0. If no own unit is above Force 0, the area stays null
			// and the score is 0.
			if (thatLocation != null) {
				List<Unit> units = thatLocation.getUnitsPlayer(!player.firstPlayer);
				foreach (Unit u in units) {
					if (u.force >= forceToOutdo)
						return 0.8f;
				}
			}
			
			return 0f;
		}
		
	}
	
	private class TargetAbilityUtility : UFunction{
		public TargetAbilityUtility(){}
		
		public override float getUtility (SmartPlayer player, Card source)
		{
			Unit thatUnit = (Unit) source;
			foreach (Unit u in GameHelper.combatLocation.getUnitsPlayer(!player.firstPlayer)) {
				// Compares sums of Force, Skill and Armor. If any of the other player's units at
				// GameHelper.combatLocation sums higher than the candidate, such as 10 against
				// 3+2+4=9, the score is 0.6. Otherwise a candidate with attachments scores 1 and
				// one without scores 0.8.
				if (u.force+u.skill+u.armor > thatUnit.force+thatUnit.skill+thatUnit.armor)
					return 0.6f;
			}
			if (thatUnit.attachments.Count > 0)
				return 1f;
			else
				return 0.8f;
			
			
		}
		
	}
	
}
