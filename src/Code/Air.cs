/*
 * Models an air location on a player's table and its combat arithmetic. Air slots are indexes 0, 3
 * and 4 of player.tableLocations, with slot 0 linked to both 3 and 4, and each air slot is paired
 * with one ground slot. Attrition and casualties are worked out from one side's AirUnits and the
 * GroundUnits they carry. Each damaged unit's armor lowers the total, and results never go below
 * zero.
 */
using UnityEngine;

public class Air : Location {

    public Air()
    {
        
    }

    void Awake()
    {
        // Setting the subtype here lets subType checks elsewhere, such as the one in isAdjacent,
        // recognise this card as air.
        type = Card.Type.LOCATION;
        subType = Card.SubType.AIR;
    }

    public override bool isAdjacent(Location location)
    {
        if(location == null)
        {
            return false;
        }
        // The subType test guards the cast below; a non-air location is never adjacent.
        if(location.subType != Card.SubType.AIR)
        {
            return false;
        }
        Air air = (Air)location;
        // Slot 0 touches slots 3 and 4, while 3 and 4 touch only slot 0, so 3 and 4 are not
        // adjacent to each other.
        if(player.tableLocations[0] == this){
            if(player.tableLocations[3] == air || player.tableLocations[4] == air)
            {
                return true;
            }
        }
        if(player.tableLocations[3] == this && player.tableLocations[0] == air)
        {
            return true;
        }
        if(player.tableLocations[4] == this && player.tableLocations[0] == air)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Maps air slot 0 to ground slot 1, slot 4 to slot 2 and slot 3 to slot 5, and returns null
    /// when this card is in none of those slots.
    /// </summary>
    public Ground getGroundLocationInThisFlank()
    {
        if(player.tableLocations[0] == this)
        {
            return (Ground)player.tableLocations[1];
        }
        if(player.tableLocations[4] == this)
        {
            return (Ground)player.tableLocations[2];
        }
        if(player.tableLocations[3] == this)
        {
            return (Ground)player.tableLocations[5];
        }
        return null;
    }

    /// <summary>
    /// Starts from the opposing player's fate and subtracts the armor of each damaged air unit and
    /// damaged passenger on the given side; e.g. fate 3 with one damaged unit of armor 1 gives 2.
    /// </summary>
    public override int getAttrition(bool firstPlayer)
    {
        int attrition = 0;
        // allImmuneToAttrition stays true only if every unit and passenger is damaged, including
        // when the side has none; allImmuneToFate stays true only if every undamaged one is immune
        // to fate.
        bool allImmuneToAttrition = true;
        bool allImmuneToFate = true;
        if(firstPlayer)
        {
            attrition += fatePlayer2;
            foreach(AirUnit unit in unitsHerePlayer1)
            {
                if(unit.damaged)
                {
                    attrition -= unit.armor;
                }
                else
                {
                    allImmuneToAttrition = false;
                    if(!unit.immuneToFate)
                    {
                        allImmuneToFate = false;
                    }
                }
                foreach(GroundUnit aboard in unit.aboardUnits)
                {
                    if(aboard.damaged)
                    {
                        attrition -= aboard.armor;
                    }
                    else
                    {
                        allImmuneToAttrition = false;
                        if(!aboard.immuneToFate)
                        {
                            allImmuneToFate = false;
                        }
                    }
                }
            }
        }
        else
        {
            attrition += fatePlayer1;
            foreach(AirUnit unit in unitsHerePlayer2)
            {
                if(unit.damaged)
                {
                    attrition -= unit.armor;
                }
                else
                {
                    allImmuneToAttrition = false;
                    if(!unit.immuneToFate)
                    {
                        allImmuneToFate = false;
                    }
                }
                foreach(GroundUnit aboard in unit.aboardUnits)
                {
                    if(aboard.damaged)
                    {
                        attrition -= aboard.armor;
                    }
                    else
                    {
                        allImmuneToAttrition = false;
                        if(!aboard.immuneToFate)
                        {
                            allImmuneToFate = false;
                        }
                    }
                }
            }
        }
        if(attrition < 0)
        {
            attrition = 0;
        }
        // Either flag zeroes a positive result, so an empty side, or one whose undamaged units are
        // all fate-immune, takes no attrition.
        if(allImmuneToAttrition && attrition > 0)
        {
            attrition = 0;
        }
        if(allImmuneToFate && attrition > 0)
        {
            attrition = 0;
        }
        return attrition;
    }
    public override int getCasualties(bool firstPlayer)
    {
        int casualties = base.getCasualties(firstPlayer);
        // Damaged air units and damaged passengers each cut the base casualty count by their
        // armor.
        foreach(AirUnit unit in getUnitsPlayer(firstPlayer))
        {
            if(unit.damaged)
            {
                casualties -= unit.armor;
            }
            foreach(GroundUnit aboard in unit.aboardUnits)
            {
                if(aboard.damaged)
                {
                    casualties -= aboard.armor;
                }
            }
        }
        if(casualties < 0)
        {
            casualties = 0;
        }
        return casualties;
    }

    public override int getBattlePanelCasualties(bool firstPlayer, int force, int opponentForce)
    {
        int casualties = base.getBattlePanelCasualties(firstPlayer, force, opponentForce);
        // The armor reduction applies only before the SEQUENCING combat step; from then on the
        // base figure is returned unchanged.
        if(TurnHelper.combatStep < TurnHelper.CombatStep.SEQUENCING)
        {
            foreach(AirUnit unit in getUnitsPlayer(firstPlayer))
            {
                if(unit.damaged)
                {
                    casualties -= unit.armor;
                }
                foreach(GroundUnit aboard in unit.aboardUnits)
                {
                    if(aboard.damaged)
                    {
                        casualties -= aboard.armor;
                    }
                }
            }
            if(casualties < 0)
            {
                casualties = 0;
            }
        }
        return casualties;
    }

}
