using UnityEngine;
using System;
using System.Collections.Generic;

public class GroundUnit : Unit
{
	// --- Basic Stats --- //
	
	
	public int airCombat;
	public int printedAirCombat;

	// If we are carried by an aircraft...
	public AirUnit aboard;
	
	public override void Init()
	{
		base.Init();
		// CardUpdate recalculates airCombat from this printed value.
		airCombat = printedAirCombat;

	}
	

	
	public override void CardUpdate()
	{
		base.CardUpdate();
		// Non-master clients skip the recalculation; the master sends changes via
		// setCurrentAirCombatGroundUnit.
		if (!networkmanagergame.isNonMasterClientInRoom())
		{
			// airCombat
			int newAirCombat = printedAirCombat;
			List<StatModifierType> groundUnitAirCombat = new List<StatModifierType>();
			groundUnitAirCombat.Add(StatModifierType.GROUNDUNIT_AIRCOMBAT);
			groundUnitAirCombat.Add(StatModifierType.GROUNDUNIT_UEOT_AIRCOMBAT);
			foreach (StatModifier statModifier in getModifiers(groundUnitAirCombat))
			{
				newAirCombat += statModifier.intModifier;
			}
			groundUnitAirCombat = new List<StatModifierType>();
			groundUnitAirCombat.Add(StatModifierType.GROUNDUNIT_AIRCOMBAT_LIMIT);
			groundUnitAirCombat.Add(StatModifierType.GROUNDUNIT_UEOT_AIRCOMBAT_LIMIT);
			// E.g. printed 3 plus modifiers +2 gives 5; limits 4 and 1 give 1.
			foreach (StatModifier statModifier in getModifiers(groundUnitAirCombat))
			{
				// If there is a modifier to limit our air combat, use the lower value of our air combat and the limit. If there is more than one limit, choose the lowest of them too
				if (newAirCombat > statModifier.intModifier)
				{
					newAirCombat = statModifier.intModifier;
				}
			}
			// Negative modifiers can push air combat below 0; it is clamped to 0.
			if (newAirCombat < 0)
			{
				newAirCombat = 0;
			}
			// Only a change is sent, not every update.
			if (newAirCombat != airCombat)
			{
				airCombat = newAirCombat;
				if (networkmanagergame.isMasterClient())
				{
					networkmanagergame.setCurrentAirCombatGroundUnit(cardID, airCombat);
				}
			}
		}
	}
	
	/** Will update how the dynamic icons for this unit */
	public override void UpdateUnitIcons()
	{
		base.UpdateUnitIcons();
		
		if (isInPlay)
		{
			// AirCombat icon:
			bool missed = true;
			for (int i = 0; i < dynamicIcons.Count; i++)
			{
				if (dynamicIcons[i].type == DynamicIcon.Type.AIRCOMBAT)
				{
					if (airCombat <= 0)
					{
						DestroyImmediate(dynamicIcons[i].gameObject);
						dynamicIcons.Remove(dynamicIcons[i]);
					}
					missed = false;
				}
			}
			
			// A new icon is made only if none exists and airCombat is positive.
			if (missed && airCombat > 0)
			{
				DynamicIcon dicon = (DynamicIcon)Instantiate(dynamicIconPrefab, new Vector3(0, 0, 0), transform.rotation);
				dicon.type = DynamicIcon.Type.AIRCOMBAT;
				dicon.parentCard = this;
				dicon.transform.parent = transform;
				dicon.transform.localPosition = new Vector3(0.42f, 1.0f, -0.05f);
				dynamicIcons.Add(dicon);		
			}
			
		}
		
	}
	
	/** Will return the card to its owners hand from either the EnemyTable(?), Table, Discardpile or Deckpile */
	public override void returnToItsOwnerHand()
	{
		// The unit is taken off its carrying aircraft before going back to hand.
		if (aboard != null)
		{
			aboard.aboardUnits.Remove(this);
		}
		base.returnToItsOwnerHand();
	}
	
}
