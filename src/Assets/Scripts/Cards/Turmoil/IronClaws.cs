/*
 * Defines a melee weapon for Ancient One air units that shields its bearer. During combat it lets
 * the controller pay to reveal up to two top cards of the main deck and damage an enemy air unit
 * at the bearer's place when the highest fate number beats the target's armor. Start builds the
 * activated ability from performing, target and effect conditions plus two AI utility functions,
 * and sets the ongoing effect. The effect has a direct path for an AI-controlled second player and
 * an interactive path that collects picks across repeated resolutions.
 */
using UnityEngine;
using System.Collections.Generic;

public class IronClaws : MonoBehaviour
{
	public Card.Faction faction;
	private Weapon weapon;
	public Card.Type type = Card.Type.WEAPON;
	public Card.SubType subType = Card.SubType.NONE;	
	
	private void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	
	private void Start()
	{
		weapon = GetComponent<Weapon>();
		weapon.type = type;
		weapon.subType = subType;
		weapon.faction = faction;
		weapon.labels =  new List<Card.Label>(){Card.Label.MELEE};
		// Attachment is restricted to units of subtype AIR carrying the ANCIENTONE label.
		weapon.typeAttachesTo = Card.Type.UNIT;
		weapon.subtypeAttachesTo = Card.SubType.AIR;			
		weapon.labelAttachesTo = Card.Label.ANCIENTONE;			
		weapon.text = "This unit is shielded.\nCombat: Spend 1 £ Choose target enemy air unit in combat here. Reveal the top two cards of your main deck and note the highest @, then put them on top of your consumed pile in any order. If noted @ > target's Armor, damage target.";
		weapon.printedCost = 1;
		weapon.fateNumber = 2;
		weapon.unique = false;
		weapon.cardInfo = new List<Card.Info>() {Card.Info.TURMOIL, Card.Info.MESE_WORLD, Card.Info.ARROW_LAND, Card.Info.CLAW_LAND};
		
		// Activated ability
		ActivatedAbility activatedAbility = new ActivatedAbility(weapon);
		activatedAbility.printedDots = 1;
		activatedAbility.energyCost = 1;

		activatedAbility.performingCondition = new ActivatedPerforming();
		activatedAbility.targetCondition = new ActivatedTarget();
		activatedAbility.effect = new ActivatedEffect();
		activatedAbility.chooseTargetMessage = "TargetEnemyAirUnit";
		activatedAbility.paragraphNumber = 5;
		activatedAbility.paragraphStart = 1;
		activatedAbility.fontSize = 10;
		activatedAbility.selectUFunction = new SelectAbilityUtility();
		activatedAbility.targetUFunction = new TargetAbilityUtility();
		weapon.addActivatedAbility(activatedAbility);		
		
		// Ongoing Ability
		weapon.ongoingAbility = new ClawOngoing();

		weapon.cardName = "Iron Claws";
		weapon.illustrator = "Tomas Brenner";
		weapon.rarity = Card.Rarity.RARE;
		weapon.collectionNumber = 27;
		weapon.typeText = "Weapon (Ancient One)";	
		weapon.labelsText = "Melee";
		
	}
	
	private class ActivatedPerforming : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Weapon weapon = (Weapon)source;
			
			// The bearer is cast to AirUnit; the ability is usable only while a combat step is
			// running and a battle is at the bearer's place.
			AirUnit defendingUnit = (AirUnit)weapon.attachedTo;
			if (defendingUnit.place != null && TurnHelper.combatStep != TurnHelper.CombatStep.NONE)
			{
				return defendingUnit.place.battleHere;
			}			
			
			return false;
		}
	}
	
	private class ActivatedTarget : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Weapon weapon = (Weapon)source;
			
			AirUnit defendingUnit = (AirUnit)weapon.attachedTo;			

			// The target must be an in-play enemy air unit standing at the same place as the
			// bearer.
			if (player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR)
			{
				AirUnit airUnit = (AirUnit)target;
				return (defendingUnit.place == airUnit.place);			
			}
			return false;
		}
	}
	
	private class ActivatedEffect : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
						
			// When the AI plays as the second player, no choices are asked and the top cards are
			// resolved at once.
			if (GameHelper.usingAI && !player.firstPlayer)
			{
				int numberOfCards = player.mainDeck.Count;
				if (numberOfCards > 2)
					numberOfCards = 2;
				
				List<Card> toDestroy = new List<Card>();
				
				// The top of the deck is the end of the cards list, so GetRange takes the last one
				// or two entries. With an empty deck the range is empty and maxValue stays 0.
				toDestroy.AddRange(player.mainDeck.cards.GetRange(player.mainDeck.Count - numberOfCards, numberOfCards));
					
				int maxValue = 0;
				foreach (Card tt in toDestroy)
				{
					if (tt.fateNumber > maxValue)
						maxValue = tt.fateNumber;				
				}
				
				foreach (Card tt in toDestroy)
				{
					player.mainDeck.Remove(tt);								
					player.consumedPile.Add(tt);
				}	
				
				Unit unit = (Unit)target;
				if (maxValue > unit.armor)
					player.damageAction.perform(unit);					
				
			}
			else
			{
				// Interactive path: while fewer than two cards are chosen and the deck still has
				// more cards than have been chosen, each resolution offers the top cards and asks
				// for one more pick, using a different message key for the first and second pick.
				if (action.choosenCards.Count >= 0 && action.choosenCards.Count < 2 && player.mainDeck.Count > action.choosenCards.Count)
				{								
					int numberOfCards = player.mainDeck.Count;
					if (numberOfCards > 2)
						numberOfCards = 2;
					
					List<Card> toDestroy = new List<Card>();
					
					toDestroy.AddRange(player.mainDeck.cards.GetRange(player.mainDeck.Count - numberOfCards, numberOfCards));
			
					string s = string.Empty;
					if (action.choosenCards.Count == 0)
					{
						s = "IronClaws1";
					}
					if (action.choosenCards.Count == 1)
					{
						s = "IronClaws2";
					}
					
					action.chooseCard(toDestroy, 1, s);
					   
				}
				else
				{			
					// Once the picks are complete, they are scored and then moved to the consumed
					// pile in the order picked, which applies the any-order choice. Example: fate
					// numbers 3 and 6 against armor 5 give 6 > 5, so the target is damaged.
					int maxValue = 0;
					foreach (Card tt in action.choosenCards)
					{
						if (tt.fateNumber > maxValue)
							maxValue = tt.fateNumber;				
					}
				
					foreach (Card tt in action.choosenCards)
					{
						player.mainDeck.Remove(tt);
						player.consumedPile.Add(tt);
					}		
				
					Unit unit = (Unit)target;
					if (maxValue > unit.armor)
						player.damageAction.perform(unit);											
				}
			}
			return true;
		}
	}
	
	private class ClawOngoing : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Weapon weapon = (Weapon)source;
			// Shielded is represented by the UNIT_IMMUNETOFATE modifier on the bearer.
			weapon.attachedTo.addStatModifier(true, Card.StatModifierType.UNIT_IMMUNETOFATE, player.firstPlayer);
			return true;
		}
	}
	
	private class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			// AI utility for using the ability: 1 during PLAYINTERRUPTSSTEP5 with a non-empty deck
			// when the opposing side has an undamaged unit at the combat location, otherwise 0.
			if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 && player.mainDeck.Count > 0)
			{				
				Location location = GameHelper.combatLocation;
				
				foreach (Unit unit in location.getUnitsPlayer(!player.firstPlayer))
				{
					if (!unit.damaged)
					return 1f;				
				}
			}			
			return 0;
		}		
	}
	
	private class TargetAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			// Scores the candidate target passed as source. Damaged units and units with armor
			// above 5 get 0.5. An undamaged unit gets 1 if its cost is at least the highest cost
			// among units returned for player.firstPlayer at the combat location, for example a
			// cost 4 candidate against costs 2 and 4.
			Unit unit = (Unit)source;
			if (!unit.damaged)
			{
				if (unit.armor> 5)
					return 0.5f;	
				
				int maxValue = 0;
				foreach (Unit u in GameHelper.combatLocation.getUnitsPlayer(player.firstPlayer))
				{
					if (u.cost > maxValue)
						maxValue = u.cost;
				}
				
				if (unit.cost >= maxValue)
					return 1f;
			}
			
			return 0.5f;		
		}		
	}
}
