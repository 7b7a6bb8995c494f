using UnityEngine;
using System;
public class Ground : Location
{
	// Use this for initialization
	void Awake()
	{
		type = Card.Type.LOCATION;
		subType = Card.SubType.GROUND;
	}
	
	/// <summary>
	/// Ground slot 1 is adjacent to slots 2 and 5, but 2 and 5 are not adjacent. Null or non-ground
	/// gives false.
	/// </summary>
	public override bool isAdjacent(Location location)
	{
		if (location == null)
		{
			return false;
		}
		else if (location.subType != SubType.GROUND)
		{
			return false;
		}
		
		Ground groundLocation = (Ground)location;
		if ((player.tableLocations[1] == this))
		{
			if (player.tableLocations[2] == groundLocation || player.tableLocations[5] == groundLocation)
				return true;
		}
		
		if (player.tableLocations[2] == this && player.tableLocations[1] == groundLocation)
		{
				return true;
		}
		
		if (player.tableLocations[5] == this && player.tableLocations[1] == groundLocation)
		{
				return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Flank pairs are ground 1 with air 0, 2 with 4, 5 with 3; any other slot gives null.
	/// </summary>
	public Air getAirLocationInThisFlank()
	{
		
		if (player.tableLocations[1] == this)
			return (Air)player.tableLocations[0];
		
		if (player.tableLocations[2] == this)
			return (Air)player.tableLocations[4];
		
		if (player.tableLocations[5] == this)
			return (Air)player.tableLocations[3];
		
		return null;
		
	}
	
	/// <summary>
	/// Opponent's fate minus armor of own damaged units, at least 0. E.g. fate 3, damaged unit
	/// armor 1, one undamaged unfated unit: 2. No units, all damaged, or every undamaged unit
	/// immune gives 0.
	/// </summary>
	public override int getAttrition(bool firstPlayer)
	{
		int attrition = 0;
		bool allDamged = true;
		bool allNotImmuneToFate = true;
		
		// Count the attrition we inflict from the previous turn
		if (firstPlayer)
		{
			attrition += fatePlayer2;
			foreach(Unit unit in unitsHerePlayer1)
			{
				if (unit.damaged)
				{
					attrition -= unit.armor;
				}
				else 
				{
					allDamged = false; // Dont take attrition if everyone is damaged.
					if (!unit.immuneToFate)
						allNotImmuneToFate = false; // Dont take attrition if everyone isnt susceptible to fate.;
				}
			}	
		}
		else
		{
			attrition += fatePlayer1;
			foreach(Unit unit in unitsHerePlayer2)
			{
				if (unit.damaged)
				{
					attrition -= unit.armor;
				}
				else 
				{
					allDamged = false; // Dont take attrition if everyone is damaged.
					if (!unit.immuneToFate)
						allNotImmuneToFate = false; // Dont take attrition if everyone isnt susceptible to fate.;
				}
			}	
		}
		
		if (attrition < 0)
			attrition = 0;
		
		if (allDamged && attrition > 0)
			attrition = 0;
		
		if (allNotImmuneToFate && attrition > 0)
		{
			attrition = 0;
		}
		
		
		return attrition;
	}
	
	/// <summary>
	/// E.g. base 4, two damaged units with armor 1 and 2: 1. Never below 0.
	/// </summary>
	public override int getCasualties(bool firstPlayer)
	{
		int casualties = base.getCasualties(firstPlayer);
		
		foreach (Unit unit in getUnitsPlayer(firstPlayer))
		{
			if (unit.damaged)
			{
				casualties -= unit.armor;
			}	
		}
		
		if (casualties < 0)
			casualties = 0;
		
		return casualties;
	}
	
	/** Will return the expected battlepanel casualties, if they were by ending a turn */
	public override int getBattlePanelCasualties(bool firstPlayer, int force, int opponentForce)
	{
		int casualties = base.getBattlePanelCasualties(firstPlayer, force, opponentForce);
		
		// Armor of damaged units lowers casualties only before the CALCULATE step.
		if (TurnHelper.combatStep < TurnHelper.CombatStep.CALCULATE)
		{
			foreach (Unit unit in getUnitsPlayer(firstPlayer))
			{
				if (unit.damaged)
				{
					casualties -= unit.armor;
				}	
			}
			
			if (casualties < 0)
				casualties = 0;		
		}
			
		return casualties;
	}
}
