/*
 * Builds the Pathfinder ground unit, with a free activated Move ability usable only in the move
 * phase that relocates the unit to any ground location. Besides the usual condition, target and
 * effect Effects, the ability carries two UFunction scorers. SelectAbilityUtility rates whether to
 * use the ability, weighing summed force and skill at the current and candidate locations against
 * a threshold of 4 skill. TargetAbilityUtility rates each candidate location.
 */
using UnityEngine;
using System.Collections.Generic;

public class Pathfinder : MonoBehaviour {
	
	private GroundUnit groundUnit;
	
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	void Awake () {
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start () {
		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>{
				Card.Label.GODLESS,
				Card.Label.SCOUT
			};
		
		groundUnit.text = "Move: Spend 0 £ Move this unit to any target ground area.";
		
		groundUnit.printedCost = 4;
		groundUnit.fateNumber = 3;
		groundUnit.printedForce = 4;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 6;
		groundUnit.printedExtract = 0;
		groundUnit.unique = false;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE
		};
		
		ActivatedAbility ability = new ActivatedAbility(groundUnit);
		ability.printedDots = 1;
		ability.energyCost = 0;
		ability.performingCondition = new ActivatedPerforming();
		ability.targetCondition = new ActivatedTarget();
		ability.effect = new ActivatedEffect();
		ability.chooseTargetMessage = "TargetGroundArea";
		ability.paragraphNumber = 2;
		ability.paragraphStart = 0;
		ability.fontSize = (float) 10.5;
		// These two scorers are used only for choosing and targeting, while the three Effects
		// above enforce the rules.
		ability.selectUFunction = new SelectAbilityUtility();
		ability.targetUFunction = new TargetAbilityUtility();
		
		groundUnit.addActivatedAbility(ability);
		
		groundUnit.cardName = "Pathfinder";
		groundUnit.illustrator = "Alex Morrow";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 51;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Native - Scout";
		groundUnit.flavor = "Once you lose your eyes you can truly see.";
	}
	
	private class ActivatedPerforming : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			return TurnHelper.phase == TurnHelper.Phase.MOVEPHASE;
		}
	}
	
	private class ActivatedTarget : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			return target.type == Card.Type.LOCATION && target.subType == Card.SubType.GROUND;
		}
	}
	
	private class ActivatedEffect : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit groundUnit = (GroundUnit)source;
			
			// Removal must come before place is overwritten below. A unit aboard something leaves
			// that carrier's aboardUnits and attachments; otherwise it leaves the owner's list at
			// its current Ground.
			if(groundUnit.aboard != null)
			{
				groundUnit.aboard.aboardUnits.Remove(groundUnit);
				groundUnit.aboard.attachments.Remove(groundUnit);
			}else{
				if(player.firstPlayer)
				{
					((Ground)groundUnit.place).unitsHerePlayer1.Remove(groundUnit);
				}else{
					((Ground)groundUnit.place).unitsHerePlayer2.Remove(groundUnit);
				}
			}
			
			Ground newPlace = (Ground)target;
			
			groundUnit.place = newPlace;
			groundUnit.aboard = null;
			// The new place gets the unit in the list for its owner's side, mirroring the removal
			// above.
			if(player.firstPlayer)
			{
				newPlace.unitsHerePlayer1.Add(groundUnit);
			}else{
				newPlace.unitsHerePlayer2.Add(groundUnit);
			}
			return true;
		}
	}
	
	private class SelectAbilityUtility : UFunction {
		public override float getUtility (SmartPlayer player, Card source)
		{
			// Without a place the score falls through to 0. Note that forceSuperior is set when
			// the owner's force is below the enemy's, and enenySkillEnough is set when enemy skill
			// is under 4.
			Unit unit = (Unit)source;
			
			if(unit.place != null)
			{
				int pskill = 0;
				int pforce = 0;
				
				int eskill = 0;
				int eforce = 0;
				
				bool skillInferior = false;
				bool forceSuperior = false;
				bool forceEqual = false;
				bool forceSuperiorTo2 = false;
				bool enenySkillEnough = false;
				
				Location location = unit.place;
				
				foreach(Unit u in location.getUnitsPlayer(player.firstPlayer))
				{
					pforce += u.force;
					pskill += u.skill;
				}
				
				foreach(Unit u in location.getUnitsPlayer(!player.firstPlayer))
				{
					eforce += u.force;
					eskill += u.skill;
				}
				
				if(pskill < 4)
				{
					skillInferior = true;
				}
				
				if(pforce < eforce)
				{
					forceSuperior = true;
				}
				
				if(eskill < 4)
				{
					enenySkillEnough = true;
				}
				
				// Unless the owner's side is both weaker in force and under 4 skill, any
				// first-player unit here makes the score 0.
				if(!forceSuperior || !skillInferior)
				{
					if(location.getUnitsPlayer(true).Count > 0)
					{
						return 0;
					}	
				}
				
				// Resources are compared with the second player's unit count minus one. With 3
				// units there, 2 resources set forceSuperiorTo2 and 4 set forceEqual.
				if(player.resourcePile.Count >= location.getUnitsPlayer(false).Count - 1)
				{
					forceSuperiorTo2 = true;
				}

				if(player.resourcePile.Count >= (location.getUnitsPlayer(false).Count - 1)*2)
				{
					forceEqual = true;
				}
				
				if(TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN)
				{
					if(!forceSuperiorTo2)
					{
						return 0;
					}
					
					List<Location> adjacents = new List<Location>();
					
					// With enough resources, every other ground location on the table is a
					// candidate; otherwise only the adjacent ones are.
					if(forceEqual)
					{
						foreach(Location loc in player.tableLocations)
						{
							if(loc.subType == Card.SubType.GROUND && loc != unit.place)
							{
								adjacents.Add(loc);
							}
						}
					}else{
						adjacents = unit.getAdjacentLocations(location);
					}
					
					bool goodTarget = false;
					
					foreach(Location adjacentLoc in adjacents)
					{
						pskill = 0;
						pforce = 0;
						
						eskill = 0;
						eforce = 0;
						
						foreach(Unit u in adjacentLoc.getUnitsPlayer(player.firstPlayer))
						{
							pforce += u.force;
							pskill += u.skill;
						}
						
						foreach(Unit u in adjacentLoc.getUnitsPlayer(!player.firstPlayer))
						{
							eforce += u.force;
							eskill += u.skill;
						}
						
						if(forceSuperior)
						{
							if(pforce + unit.force >= eforce)
							{
								goodTarget = true;
							}
						}
						
						if(skillInferior)
						{
							if(pskill + unit.skill >= 4)
							{
								goodTarget = true;
							}
						}
						
						if(!enenySkillEnough && eskill < 4)
						{
							goodTarget = true;
						}
					}
					
					// One passing location is enough. The score is 10 when weaker, under 4 skill
					// and facing enemy skill of 4 or more, 9 when weaker otherwise, and 0.7 in
					// remaining cases. Without a good target the score is 0.
					if(goodTarget)
					{
						if(!enenySkillEnough && forceSuperior && skillInferior)
						{
							return 10;
						}
						
						if(forceSuperior && (!skillInferior || enenySkillEnough))
						{
							return 9;
						}
						
						return (float)0.7;
					}
				}else{
					
					// Outside the second player's turn, the first ground location with enemies
					// where this unit's force and skill lift the totals to at least the enemy
					// force and 4 skill scores 0.6. Otherwise the score is 0.
					if(pforce < eforce || (eforce > 0 && pskill < 4))
					{
						return 0;
					}
					
					if(pforce > eforce && location.getUnitsPlayer(true).Count > 0)
					{
						return 0;
					}
					
					List<Location> adjacents = new List<Location>();
					
					foreach(Location loc in player.tableLocations)
					{
						if(loc.subType == Card.SubType.GROUND && loc != unit.place)
						{
							adjacents.Add(loc);
						}
					}
					
					foreach(Location adjacentLoc in adjacents)
					{
						pskill = 0;
						pforce = 0;
						
						eskill = 0;
						eforce = 0;
						
						bool attack = false;
						
						foreach(Unit u in adjacentLoc.getUnitsPlayer(player.firstPlayer))
						{
							pforce += u.force;
							pskill += u.skill;
						}
						
						foreach(Unit u in adjacentLoc.getUnitsPlayer(!player.firstPlayer))
						{
							attack = true;
							eforce += u.force;
							eskill += u.skill;
						}
						
						if(attack && (pforce + unit.force) >= eforce && (pskill + unit.skill) >= 4)
						{
							return (float)0.6;
						}
					}
				}
			}
			return 0;
		}
	}
	
	private class TargetAbilityUtility : UFunction {
		public override float getUtility (SmartPlayer player, Card source)
		{
			// Sides are fixed: units of the second player count as enemy and units of the first
			// player as own, whichever player calls this.
			Location location = (Location)source;
			
			int eskill = 0;
			int eforce = 0;
			int pskill = 0;
			int pforce = 0;
			
			foreach(Unit u in location.getUnitsPlayer(false))
			{
				eforce += u.force;
				eskill += u.skill;
			}
			
			foreach(Unit u in location.getUnitsPlayer(true))
			{
				pforce += u.force;
				pskill += u.skill;
			}
			
			if(TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN)
			{
				// Example: enemy force 3 and skill 2 against own force 5 and skill 4 scores 1. Own
				// force 5 against enemy skill 4 scores 0.9.
				if(location.getUnitsPlayer(false).Count > 0 && pforce > eforce && pskill >= 4 && eskill < 4)
				{
					return 1;
				}
				if(location.getUnitsPlayer(false).Count > 0 && pforce > eforce)
				{
					return (float)0.9;
				}
				if(location.getUnitsPlayer(false).Count > 0 && eskill < 4)
				{
					return (float)0.8;
				}
			}else{
				if(location.getUnitsPlayer(false).Count > 0 && location.getUnitsPlayer(true).Count > 0 && eforce+4 > pforce && eskill+1 >= 4)
				{
					return 1;
				}
			}
			
			// Any location not picked out above still scores 0.6, so it stays selectable.
			return (float)0.6;
		}
	}
}
