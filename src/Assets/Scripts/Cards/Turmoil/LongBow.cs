/*
 * Defines a ranged bow for ground units that gives its bearer one extra armor. During combat it
 * lets the controller pay to reveal up to two top cards of the main deck and damage an enemy
 * ground unit fighting at the bearer's place or an adjacent one. The performing condition checks
 * the bearer's reach to the combat, and the target condition checks the chosen unit. The effect
 * gathers picks over repeated resolutions before scoring them against the target's armor.
 */
using UnityEngine;
using System.Collections.Generic;

public class LongBow : MonoBehaviour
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
		weapon.labels =  new List<Card.Label>(){Card.Label.BOW, Card.Label.RANGED};
		weapon.typeAttachesTo = Card.Type.UNIT;
		weapon.subtypeAttachesTo = Card.SubType.GROUND;		
		weapon.text = "This unit is Armor +1.\nCombat: Spend 1 £ Choose target enemy unit in a ground combat here or at an adjacent area. Reveal the top two cards of your main deck and note the highest @, then put them on top of your consumed pile in any order. If noted @ > target's Armor, damage target.";
		weapon.printedCost = 0;
		weapon.fateNumber = 4;
		weapon.unique = false;
		weapon.cardInfo = new List<Card.Info>() {Card.Info.TURMOIL, Card.Info.FEATHER_LAND, Card.Info.ARROW_LAND, Card.Info.CLAW_LAND};

		ActivatedAbility activatedAbility = new ActivatedAbility(weapon);
		activatedAbility.printedDots = 1;
		activatedAbility.energyCost = 1;

		activatedAbility.performingCondition = new ActivatedPerforming();
		activatedAbility.targetCondition = new ActivatedTarget();
		activatedAbility.effect = new ActivatedEffect();
		activatedAbility.chooseTargetMessage = "TargetEnemyGroundUnit";
		activatedAbility.paragraphNumber = 5;
		activatedAbility.paragraphStart = 1;
		activatedAbility.fontSize = 10;
		weapon.addActivatedAbility(activatedAbility);		
		
		// Ongoing Ability
		weapon.ongoingAbility = new BowOngoing();
		
		weapon.cardName = "Long Bow";
		weapon.illustrator = "Tomas Brenner";
		weapon.rarity = Card.Rarity.COMMON;
		weapon.collectionNumber = 28;
		weapon.typeText = "Weapon (Ground Unit)";	
		weapon.labelsText = "Bow - Ranged";
		weapon.compresedAbilityLineHeight = true;
	}
	
	private class ActivatedPerforming : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Weapon weapon = (Weapon)source;
			
			GroundUnit defendingUnit = (GroundUnit)weapon.attachedTo;
			
			// Needs an attached, placed bearer, a running combat step and a combat location. It
			// then allows a battle at the bearer's place or at an area adjacent to it.
			if (defendingUnit != null && defendingUnit.place != null && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation != null)
			{								
				return (defendingUnit.place.battleHere || GameHelper.combatLocation.isAdjacent(defendingUnit.place));	
			}			
			
			return false;
		}
	}
	
	private class ActivatedTarget : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Weapon weapon = (Weapon)source;
			
			GroundUnit defendingUnit = (GroundUnit)weapon.attachedTo;			

			if (player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND)
			{
				
				GroundUnit unit = (GroundUnit)target;
				if (unit.place != null)
				{
					// Two cases qualify: the target shares the bearer's place and the battle is
					// there, or the target stands at an adjacent place that has the battle.
					return ((defendingUnit.place == unit.place && defendingUnit.place.battleHere) || (defendingUnit.place.isAdjacent(unit.place) && unit.place.battleHere));
				}
			}
			return false;
		}
	}
	
	private class ActivatedEffect : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// Same pick loop as the interactive Iron Claws path: each resolution with fewer than
			// two picks, and more deck cards than picks, offers the last one or two entries of the
			// deck list, which are its top.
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
					s = "LongBow1";
				}
				if (action.choosenCards.Count == 1)
				{
					s = "LongBow2";
				}
				
				action.chooseCard(toDestroy, 1, s);
			}
			else
			{			
				// Scoring differs from a plain fate number comparison. A card is evaluated only
				// when its fateNumber exceeds the current maxValue, and maxValue then takes the
				// value returned by drawDestinyAction.perform for that card.
				int maxValue = 0;
				foreach (Card tt in action.choosenCards)
				{
					if (tt.fateNumber > maxValue)
						maxValue = player.drawDestinyAction.perform(tt);
				}
				
				// Picks move to the consumed pile in the order they were chosen.
				foreach (Card tt in action.choosenCards)
				{
					player.mainDeck.Remove(tt);					
					player.consumedPile.Add(tt);
				}		
				
				Unit unit = (Unit)target;
				if (maxValue > unit.armor)
					player.damageAction.perform(unit);											
			}
			
			return true;
		}
	}
	
	
	private class BowOngoing : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			
			Weapon weapon = (Weapon)source;
			if (weapon.attachedTo != null)
			{
				// Adds 1 to UNIT_ARMOR on the bearer each time the ongoing effect resolves;
				// nothing is added while the bow is unattached.
				weapon.attachedTo.addStatModifier(1, Card.StatModifierType.UNIT_ARMOR, player.firstPlayer);
			}
			
			return true;
		}
	}
	
	
}
