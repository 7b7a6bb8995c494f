/*
 * Sets up a ground unit card at runtime. Awake copies type, subtype and faction to the TypeAuxCard
 * component, and Start copies them, with printed stats, labels, text and abilities, onto the
 * GroundUnit component. Unity runs Awake before Start, so TypeAuxCard is filled first. Performing,
 * Target and ActivatedEffect make up the single activated ability. OngoingAbility hands a cost
 * modifier to the player's deploy action.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArmoryChief : MonoBehaviour {
	GroundUnit groundUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		// A GroundUnit must be on the same GameObject, or the assignments below fail.
		groundUnit = GetComponent<GroundUnit>();
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.WARRIOR,Card.Label.GUNNER});
		
		groundUnit.text = "Your weapons cost 1 less to play here.\nCombat: Spend 1 £ Put target weapon you control here on top of your consumed pile.";
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce= 3;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;
		groundUnit.printedAirCombat = 0;
		
		
		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.GROUND});
		
		// first ability
		ActivatedAbility ability1 = new ActivatedAbility(groundUnit);
		ability1.printedDots = 1;
		ability1.energyCost = 1;
		// Performing and Target are the nested classes below: one tests this unit's location, the
		// other the chosen weapon. ActivatedEffect moves that weapon.
		ability1.performingCondition = new Performing();
		ability1.targetCondition = new Target();
		ability1.effect = new ActivatedEffect();
		ability1.paragraphNumber = 1;
		ability1.paragraphStart = 1;
        ability1.fontSize = 10.5f; 
		groundUnit.addActivatedAbility(ability1);
		
		groundUnit.ongoingAbility = new OngoingAbility();
		
		groundUnit.cardName = "Armory Chief";
		groundUnit.illustrator = "-";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 666;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Warrior - Gunner";
		groundUnit.flavor = "Choose wisely, as you never know when a weapon can save your life.";
	}
	
	/// <summary>
	/// Each resolve builds a new ReduceCost bound to source and hands it, with the player's
	/// firstPlayer flag, to the player's deployAction.
	/// </summary>
	class OngoingAbility : Effect{
			
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{			
			player.deployAction.addCostModifierEffect(new ReduceCost(source), player.firstPlayer);
			return true;
		}
		/// <summary>
		/// Stores the creating card in creator so that later deploy checks can compare locations
		/// against it.
		/// </summary>
		class ReduceCost : Effect{
			public ReduceCost(Card creator)
			{
				this.creator = creator;
			}
			public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				
				DeployAction d = (DeployAction)action;
				// A deploy lowers the cost only if a weapon is the source and a unit is the
				// target; the null checks come first, so an incomplete deploy is skipped.
				if(source != null && source.type == Card.Type.WEAPON && target != null && target.type == Card.Type.UNIT){
					Unit u = (Unit)target;
					// creator must be a GroundUnit or the cast throws. Example: a weapon with
					// costModifier 0 attached to a unit at the creator's place ends at -1. At any
					// other place it stays 0.
					if(u.place == ((GroundUnit)creator).place)
						source.costModifier--;
				}
				return true;
			}
		}
	}
	
	/// <summary>
	/// Allows activation only while this unit's place is GameHelper.combatLocation and some ground
	/// unit of the activating player there has a weapon. player.firstPlayer picks which of the
	/// place's two unit lists is scanned. The loop returns on the first armed unit, so an empty
	/// list gives false.
	/// </summary>
	class Performing : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Unit u = (Unit)source;
			if(u.place != null && u.place == GameHelper.combatLocation) // (not aboard, out of combat)
			{
				if(player.firstPlayer)
				{
					foreach(GroundUnit gu in u.place.unitsHerePlayer1)
					{
						if(gu.getWeapons().Count > 0)
							return true;
					}
				}else{
					foreach(GroundUnit gu in u.place.unitsHerePlayer2)
					{
						if(gu.getWeapons().Count > 0)
							return true;
					}
				}
				
			}
			return false;
		}
	}
	
	/// <summary>
	/// Accepts target only if it is, by reference, a weapon attached to one of the activating
	/// player's ground units at the combat location. Weapons elsewhere, or the opponent's, give
	/// false.
	/// </summary>
	class Target : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Unit u = (Unit)source;
			
			if(u.place == GameHelper.combatLocation)
			{
				if(player.firstPlayer)
				{
				foreach(GroundUnit gu in u.place.unitsHerePlayer1)
					{
						foreach(Weapon w in gu.getWeapons())
						{
							if(w == target)
								return true;
						}
					}
				}else{
					foreach(GroundUnit gu in u.place.unitsHerePlayer2)
					{
						foreach(Weapon w in gu.getWeapons())
						{
							if(w == target)
								return true;
						}
					}
				}
				
			}
			return false;
		}
	}
	
	/// <summary>
	/// Needs Target to have admitted a Weapon, or the cast throws. The weapon goes to its own
	/// owner's consumedPile, not necessarily the activating player's. It is then removed from the
	/// attachments of the card it was attached to.
	/// </summary>
	class ActivatedEffect : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Weapon w = (Weapon)target;
			w.player.consumedPile.Add(w);
			w.attachedTo.attachments.Remove(w);
			return true;
		}
	}
}
