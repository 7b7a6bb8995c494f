/*
 * Sets up a disrupt card that, in its owner's move phase, destroys the enemy units in an area
 * where that player has at least three Ancient One units. Awake copies type, subtype and faction
 * onto the TypeAuxCard component. Start then fills the Interrupt component with card data and
 * plugs in three nested Effect objects. GatheringPerforming is the play condition, GatheringTarget
 * tests a chosen area, and GatheringEffect applies the destruction. The first two run the same
 * Ancient One count, once over all of the player's areas and once over the chosen area.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

public class AncientOneGathering : MonoBehaviour
{
	/// <summary>
	/// Has no initializer, so the faction comes from the value stored on the component; Awake and
	/// Start copy whatever it holds.
	/// </summary>
	public Card.Faction faction;
	private Interrupt interrupt;
	public Card.Type type = Card.Type.DISRUPT;
	public Card.SubType subType = Card.SubType.DISCARD;
	
	public AncientOneGathering ()
	{
	}
	
	/// <summary>
	/// Runs before Start, so TypeAuxCard has type, subtype and faction before the Interrupt is
	/// filled in.
	/// </summary>
	void Awake(){
		
		GetComponent<TypeAuxCard> ().type = type;
		GetComponent<TypeAuxCard> ().subType = subType;
		GetComponent<TypeAuxCard> ().faction = faction;
	}
	
	void Start ()
	{
		// Every assignment below writes into the Interrupt on the same GameObject.
		interrupt = GetComponent<Interrupt> ();
		
		interrupt.type = type;
		interrupt.subType = subType;
		interrupt.faction = faction;
		interrupt.cardName = "Ancient One Gathering";
		interrupt.text = "Move: Play this disruption only during your turn. If you control three or more Ancient Ones in target area, destroy all enemy units in that area.";
		interrupt.flavor = "Look at the blackened stars, there are the Ancient Ones - Native lullaby";
		interrupt.typeText = "Disrupt (Discard)";
		interrupt.labelsText = "Spell";
		interrupt.illustrator = "Alex Thorne";
		interrupt.rarity = Card.Rarity.RARE;
		interrupt.collectionNumber = 18;
		interrupt.labels = new List<Card.Label> (new Card.Label[] {Card.Label.SPELL});		
		interrupt.printedCost = 4;
		interrupt.fateNumber = 3;
		interrupt.cardInfo = new List<Card.Info>(new Card.Info[] {Card.Info.MOVE});
		
		interrupt.performingCondition = new GatheringPerforming ();
		interrupt.targetCondition = new GatheringTarget ();
		interrupt.effect = new GatheringEffect ();
		interrupt.chooseTargetMessage = "TargetAirArea";
		interrupt.selectUFunction = new UFunction();
		
	}
	
	private class GatheringPerforming : Effect{
		
		public GatheringPerforming(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// True only in the move phase of the player's own turn: TurnHelper.turn cast to int
			// must be 1 for the first player and 2 for the second.
			if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE) {
				if ((int)TurnHelper.turn == (player.firstPlayer ? 1 : 2)) {
					foreach (Location l in player.tableLocations) {
						// The count restarts at zero for each area, so Ancient Ones in different
						// areas never add up: two in one area and one in another gives false.
						int count = 0;
						if (player.firstPlayer) {
							foreach (Unit u in l.unitsHerePlayer1) {
								if (u.labels.Contains (Card.Label.ANCIENTONE)) {
									count++;
									if (count >= 3)
										return true;
								}
							}
						} else {
							foreach (Unit u in l.unitsHerePlayer2) {
								if (u.labels.Contains (Card.Label.ANCIENTONE)) {
									count++;
									if (count >= 3)
										return true;
								}
							}
						}
					}
				}
			}
			return false;
		}
		
	}
	
	private class GatheringTarget : Effect{
		
		public GatheringTarget(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Uses the same count as the play condition but only for the chosen area, and any
			// non-location target fails at once. Returning at the third match skips the rest of
			// the list.
			if (target.type == Card.Type.LOCATION) {
				Location l = (Location) target;
				int count = 0;
				if (player.firstPlayer) {
					foreach (Unit u in l.unitsHerePlayer1) {
						if (u.labels.Contains (Card.Label.ANCIENTONE)) {
							count++;
							if (count >= 3)
								return true;
						}
					}
				} else {
					foreach (Unit u in l.unitsHerePlayer2) {
						if (u.labels.Contains (Card.Label.ANCIENTONE)) {
							count++;
							if (count >= 3)
								return true;
						}
					}
				}
			}
			return false;
		}
		
	}
	
	private class GatheringEffect : Effect{
		
		public GatheringEffect(){}
		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Casts the target straight to Location. The player's own units there are left alone,
			// and only the other side's list is passed, unit by unit, to destroyAction.
			Location loc = (Location) target;
			if (player.firstPlayer) {
				foreach (Unit u in loc.unitsHerePlayer2)
					player.destroyAction.perform(u);
			}
			else {
				foreach (Unit u in loc.unitsHerePlayer1)
					player.destroyAction.perform(u);
			}
            return true;
		}
		
	}
	
	private class Utility : UFunction{
		
		public Utility(){}
		
		public override float getUtility(SmartPlayer player, Card source){
			return 1f;
		}
		
	}
	
	
}
