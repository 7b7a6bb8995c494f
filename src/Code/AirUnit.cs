/*
 * An air unit card that carries ground units in aboardUnits and recomputes its force, skill and
 * capacity from printed values and stat modifiers. Passengers add their airCombat to both force
 * and skill, while capacity counts only modifiers. CardUpdate does the recomputation and pushes
 * changed values over the network. UpdateUnitIcons shows or removes a capacity icon based on the
 * current capacity, and returnToItsOwnerHand destroys the passengers first.
 */
using UnityEngine;
using System.Collections.Generic;

public class AirUnit : Unit {

    public int capacity;
    public int printedCapacity;
    public int capacityModifier;
    public int UEOFTcapacityModifier;

    public List<GroundUnit> aboardUnits = new List<GroundUnit>();

    public AirUnit() : base()
    {

    }

    public override void Init()
    {
        base.Init();
        // Init resets capacity to the printed value; CardUpdate later applies modifiers.
        capacity = printedCapacity;
    }

    /// <summary>
    /// Each passenger takes one slot, e.g. capacity 3 with 2 aboard leaves 1; the result goes
    /// negative if capacity drops below the number already aboard.
    /// </summary>
    public int getRemainingCapacity()
    {
        int spaceTaken = 0;
        foreach(GroundUnit unit in aboardUnits)
        {
            spaceTaken += 1;
        }
        return capacity - spaceTaken;
    }

    public override void CardUpdate()
    {
        base.CardUpdate();
        // Only the master client, or a game not in a networked room, recomputes stats; other
        // clients skip this block.
        if(!networkmanagergame.isNonMasterClientInRoom())
        {
            int forceTemp = printedForce;
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.UNIT_FORCE, Card.StatModifierType.UNIT_UEOT_FORCE}))
            {
                forceTemp += modifier.intModifier;
            }
            foreach(GroundUnit unit in aboardUnits)
            {
                // Passengers are refreshed here, before their airCombat is read, so the skill loop
                // below also sees current values.
                unit.CardUpdate();
                forceTemp += unit.airCombat;
            }
            // Each limit modifier caps the total, so with several the lowest wins; e.g. printed 2,
            // a +1 modifier and a passenger with airCombat 2 give 5, cut to 4 by a limit of 4.
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.UNIT_FORCE_LIMIT, Card.StatModifierType.UNIT_UEOT_FORCE_LIMIT}))
            {
                if(forceTemp > modifier.intModifier)
                {
                    forceTemp = modifier.intModifier;
                }
            }
            if(forceTemp < 0)
            {
                forceTemp = 0;
            }
            
            int skillTemp = printedSkill;
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.UNIT_SKILL, Card.StatModifierType.UNIT_UEOT_SKILL}))
            {
                skillTemp += modifier.intModifier;
            }
            foreach(GroundUnit unit in aboardUnits)
            {
                skillTemp += unit.airCombat;
            }
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.UNIT_SKILL_LIMIT, Card.StatModifierType.UNIT_UEOT_SKILL_LIMIT}))
            {
                if(skillTemp > modifier.intModifier)
                {
                    skillTemp = modifier.intModifier;
                }
            }
            if(skillTemp < 0)
            {
                skillTemp = 0;
            }

            // Capacity follows the same add, cap and floor-at-zero steps but ignores passengers.
            int capacityTemp = printedCapacity;
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.AIRUNIT_CAPACITY, Card.StatModifierType.AIRUNIT_UEOT_CAPACITY}))
            {
                capacityTemp += modifier.intModifier;
            }
            foreach(Card.StatModifier modifier in getModifiers(new List<Card.StatModifierType>{Card.StatModifierType.AIRUNIT_CAPACITY_LIMIT, Card.StatModifierType.AIRUNIT_UEOT_CAPACITY_LIMIT}))
            {
                if(capacityTemp > modifier.intModifier)
                {
                    capacityTemp = modifier.intModifier;
                }
            }
            if(capacityTemp < 0)
            {
                capacityTemp = 0;
            }

            // A field is written, and on the master client sent to the network, only when its
            // value changed.
            if(force != forceTemp)
            {
                force = forceTemp;
                if(networkmanagergame.isMasterClient())
                {
                    networkmanagergame.setCurrentPowerUnit(cardID, force);
                }
            }
            if(skill != skillTemp)
            {
                skill = skillTemp;
                if(networkmanagergame.isMasterClient())
                {
                    networkmanagergame.setCurrentTacticsUnit(cardID, skill);
                }
            }
            if(capacity != capacityTemp)
            {
                capacity = capacityTemp;
                if(networkmanagergame.isMasterClient())
                {
                    networkmanagergame.setCurrentCapacityUnit(cardID, capacity);
                }
            }
        }
    }

    public override void UpdateUnitIcons()
    {
        base.UpdateUnitIcons();
        if(isInPlay)
        {
            bool createCapacity = true;
            // An existing capacity icon stops a new one from being created, and it is destroyed
            // once capacity is zero or less.
            for(int i=0; i<dynamicIcons.Count; i++)
            {
                if(dynamicIcons[i].type == DynamicIcon.Type.CAPACITY)
                {
                    if(capacity <= 0)
                    {
                        Object.DestroyImmediate(dynamicIcons[i].gameObject);
                        dynamicIcons.Remove(dynamicIcons[i]);
                    }
                    createCapacity = false;
                }
            }
            if(createCapacity && capacity > 0)
            {
                DynamicIcon icon = (DynamicIcon)Object.Instantiate(dynamicIconPrefab, new Vector3(0, 0, 0), transform.rotation);
                icon.type = DynamicIcon.Type.CAPACITY;
                icon.parentCard = this;
                icon.transform.parent = transform;
                // The icon is parented to the card and placed at a fixed local offset.
                icon.transform.localPosition = new Vector3(0.42f, 1, -0.05f);
                dynamicIcons.Add(icon);
            }
        }
    }

    public override void returnToItsOwnerHand()
    {
        // The loop ends only when destroyAction.perform removes the passenger from aboardUnits,
        // since index 0 is read on each pass.
        while(aboardUnits.Count > 0)
        {
            player.destroyAction.perform(aboardUnits[0]);
        }
        base.returnToItsOwnerHand();
    }
}
