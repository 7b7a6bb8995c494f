/*
 * Sets up a common air unit whose mandatory enter-play trigger moves the controller's entire
 * resource pile onto the consumed pile. Awake copies the fixed type data to TypeAuxCard, and Start
 * fills in the AirUnit's printed values and assigns the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class DeviousBrood : MonoBehaviour 
{
	private AirUnit airUnit;
	
	// Use this for initialization
	private void Awake() 
	{
		GetComponent<TypeAuxCard>().type = Card.Type.UNIT;
		GetComponent<TypeAuxCard>().subType = Card.SubType.AIR;
		GetComponent<TypeAuxCard>().faction = Card.Faction.DRACONIAN;
	}
	
	private void Start()
	{
		airUnit = GetComponent<AirUnit>();
		airUnit.type = Card.Type.UNIT;
		airUnit.subType = Card.SubType.AIR;
		airUnit.faction = Card.Faction.DRACONIAN;
		airUnit.labels =  new List<Card.Label>(){Card.Label.YOUNGONE, Card.Label.FIRE};
		airUnit.text = "After this unit enters play, put all cards from your resource pile on top of your consumed pile.";
		airUnit.printedCost = 1;
		airUnit.fateNumber = 5;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 2;
		airUnit.printedArmor = 3;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 0;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.ORIGINS};

		// Enter Play Trigger
		TriggerAbility enterplayTrigger = new TriggerAbility(airUnit);
		// The trigger is mandatory, so the player gets no choice to skip the move.
		enterplayTrigger.optional = false;
		enterplayTrigger.effect = new EnterPlayEffect();
		airUnit.enterPlayTrigger = enterplayTrigger;

		airUnit.cardName = "Devious Brood";
		airUnit.illustrator = "Marta Olsen";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 114;
		airUnit.typeText = "Air Unit";	
		airUnit.labelsText = "Young One - Fire";
		airUnit.flavor = "Only a few have seen their nests. That was the last thing they saw.";
	}
	
	
	private class EnterPlayEffect : Effect
	{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// Takes cards from the front of the resource pile one at a time, so they are appended
			// to the consumed pile in their original order. An empty pile leaves both piles
			// unchanged.
			while (player.resourcePile.Count > 0)
			{
				player.consumedPile.Add(player.resourcePile[0]);
				player.resourcePile.Remove(player.resourcePile[0]);
			}
			return true;
		}
	}	
}
