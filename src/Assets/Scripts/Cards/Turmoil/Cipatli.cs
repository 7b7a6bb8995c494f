/*
 * Defines a unique ground unit that is shielded while its controller's consumed pile holds three
 * or more cards. During combat it can pay to try to destroy an enemy gear or weapon carried by a
 * unit at its own place. The constructor fills the printed values into public fields, Awake copies
 * the type data to TypeAuxCard, and Start moves everything onto the GroundUnit and builds the
 * activated ability. The performing condition checks that some valid target exists, the target
 * condition checks the chosen card, and the effect draws destiny and compares it with the target's
 * cost.
 */
using UnityEngine;
using System.Collections.Generic;

public class Cipatli : MonoBehaviour
{
	
	public Card.Type type;
	public Card.SubType subType;
	public Card.Faction faction;	
	public List<Card.Label> labels;
	public string text;
	public int cost;
	public int fateNumber;
	public int printedPower;
	public int printedTactics;
	public int printedDefense;

	private GroundUnit groundUnit;
	
	/// <summary>
	/// Printed stats are held in these fields and copied in Start; faction is not set here, so it
	/// keeps whatever value the field already has.
	/// </summary>
	public Cipatli()
	{
		type = Card.Type.UNIT;
		subType = Card.SubType.GROUND;
		labels = new List<Card.Label>() {Card.Label.COMMANDER, Card.Label.SCOUT};
		text = "Unique.\nIf you have three or more cards in your consumed pile this unit is Shielded.\nCombat: Spend 1 £ Destroy target weapon or gear in combat here if @ - 1 > target's cost.";
		cost = 6;
		fateNumber = 1;
		printedPower = 6;
		printedTactics = 2;
		printedDefense = 4;
	}
	
	private void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	private void Start()
	{
		groundUnit = GetComponent<GroundUnit>();
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		groundUnit.labels = labels;
		groundUnit.text = text;
		groundUnit.fateNumber = fateNumber;
		groundUnit.printedCost = cost;
		// The card's power, defense and tactics map onto the engine's force, armor and skill
		// fields respectively.
		groundUnit.printedForce = printedPower;
		groundUnit.printedArmor = printedDefense;
		groundUnit.printedSkill = printedTactics;
		groundUnit.unique = true;
		groundUnit.cardInfo = new List<Card.Info>() {Card.Info.OIL_LAND, Card.Info.FIRE_LAND, Card.Info.MESE_WORLD, Card.Info.ARROW_LAND};
			
		groundUnit.ongoingAbility = new Ongoing();
		
		// Activated ability
		ActivatedAbility activatedAbility = new ActivatedAbility(groundUnit);
		activatedAbility.printedDots = 1;
		activatedAbility.energyCost = 1;	

		activatedAbility.performingCondition = new ActivatedPerforming();
		activatedAbility.targetCondition = new ActivatedTarget();
		activatedAbility.effect = new ActivatedEffect();
		activatedAbility.paragraphNumber = 2;
		activatedAbility.paragraphStart = 2;
		activatedAbility.fontSize = 10;
		groundUnit.addActivatedAbility(activatedAbility);

		groundUnit.cardName = "Cipatli";
		groundUnit.illustrator = "Tomas Brenner";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 116;
		groundUnit.typeText = "Ground Unit";	
		groundUnit.labelsText = "Commander - Scout";	
		groundUnit.flavor = string.Empty;
	}
	
	private class ActivatedPerforming : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			GroundUnit unit = (GroundUnit)source;
			
			// Requires the combat phase, a placed unit and a battle at its place. It then returns
			// true at the first opponent gear or weapon attached to a unit standing at the same
			// place; attachments to cards that are not units are ignored.
			if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && unit.place != null && unit.place.battleHere)
			{
				foreach (Card card in player.opponent.cardsInPlay)
				{
					if (card.type == Card.Type.GEAR)
					{
						Gear gear = (Gear)card;
						if (gear.attachedTo != null && gear.attachedTo.type == Card.Type.UNIT)
						{
							Unit u = (Unit)gear.attachedTo;
							if (u.place == unit.place)
							{
								return true;	
							}
						}
					}
					
					if (card.type == Card.Type.WEAPON)
					{
						Weapon weapon = (Weapon)card;
						if (weapon.attachedTo != null && weapon.attachedTo.type == Card.Type.UNIT)
						{
							Unit u = (Unit)weapon.attachedTo;
							if (u.place == unit.place)
							{
								return true;	
							}
						}
					}
					
				}				

			}
			return false;
		}
	}
	
	private class ActivatedTarget : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			GroundUnit unit = (GroundUnit)source;
			
			// Accepts the target only if it is one of the opponent's cards in play and is a gear
			// or weapon attached to a unit at this unit's place; unlike the performing check,
			// battleHere is not tested here.
			foreach (Card card in player.opponent.cardsInPlay)
			{
				if (target == card)
				{
					if (card.type == Card.Type.GEAR)
					{
						Gear gear = (Gear)card;
						if (gear.attachedTo != null && gear.attachedTo.type == Card.Type.UNIT)
						{
							Unit u = (Unit)gear.attachedTo;
							if (u.place == unit.place)
							{
								return true;	
							}
						}
					}
					
					if (card.type == Card.Type.WEAPON)
					{
						Weapon weapon = (Weapon)card;
						if (weapon.attachedTo != null && weapon.attachedTo.type == Card.Type.UNIT)
						{
							Unit u = (Unit)weapon.attachedTo;
							if (u.place == unit.place)
							{
								return true;	
							}
						}
					}	
					
				}
			}
			
			return false;
		}
	}
	
	private class ActivatedEffect : Effect
	{			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			int drawnCard = player.drawDestinyAction.perform();
			
			// The destiny value minus one must exceed the target's cost: a draw of 5 destroys a
			// cost 3 target because 4 > 3, but not a cost 4 one.
			if ((drawnCard - 1) > target.cost)
				player.destroyAction.perform(target);
			
			return true;
		}
	}
	
	private class Ongoing : Effect
	{		
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			GroundUnit unit = (GroundUnit)source;
			
			// The pile is read from the unit's own player. With two cards nothing happens; with
			// three, the UNIT_IMMUNETOFATE modifier that represents Shielded is added.
			if (unit.player.consumedPile.Count >= 3)
			{
				unit.addStatModifier(true, Card.StatModifierType.UNIT_IMMUNETOFATE, player.firstPlayer);			
			}
			
			
			return true;
		}
	}
}
