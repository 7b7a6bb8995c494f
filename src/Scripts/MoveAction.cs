/*
 * Moves a unit between locations, lets a ground unit board or leave an air unit, and can carry
 * extra units of the same kind up to the mover's transport value. A normal move starts in perform,
 * which waits for targets; each setTarget either picks the destination, which pays the cost and
 * pushes the action onto the stack, or adds one more unit to transportedCards and keeps waiting. A
 * move granted by an ability goes through the two-card perform, which skips the target checks and
 * resolves at once. The effect then rewrites each moved unit's place, aboard link and per-player
 * unit lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoveAction : Action
{
    /// <summary>
    /// Units chosen to move along with the source; the effect casts each to the source's own unit
    /// kind, which the target condition ensures for normal moves.
    /// </summary>
    internal List<Card> transportedCards;
    /// <summary>
    /// Set only by the ability overload; makes the target condition accept any target until reset.
    /// </summary>
    private bool moveByAbility;

    public MoveAction(SmartPlayer pl)
        : base(pl)
    {
        this.name = "MoveAction";
        this.transportedCards = new List<Card>();
        this.addDefaultCost(new MoveAction.DefaultCost());
        this.addDefaultPerformingCondition(new MoveAction.DefaultPerformingCondition());
        this.addDefaultTargetCondition(new MoveAction.DefaultTargetCondition());
        this.addDefaultEffect(new MoveAction.DefaultEffect());
    }
	
	public override void perform(Card source)
    {
        base.perform(source);
        this.source = source;
        this.waitingForTarget = true;
        // Only air and ground units carry a transport value; any other subtype leaves the capacity
        // at 0 and the plain Move prompt.
        int transportCapacity = 0;
        string textAction = string.Empty;
        if (source.subType == Card.SubType.AIR)
        {
            AirUnit airUnit = (AirUnit)source;
            transportCapacity = airUnit.transport;
        }
        if (source.subType == Card.SubType.GROUND)
        {
            GroundUnit groundUnit = (GroundUnit)source;
            transportCapacity = groundUnit.transport;
        }
        if (transportCapacity > 0)
            textAction = "MoveTransport";
        else
            textAction = "Move";
        this.player.setActionWaitingForTarget(this, textAction);
    }
    

    public override void setTarget(Card target)
    {
        this.player.writeDebug("Player: " + this.playerName + " SetTarget-> Action:" + this.name + " source: " + ((Object)this.source).name + " of " + this.getCardPlayerName(this.source) + " sets target: " + ((Object)target).name + " of " + this.getCardPlayerName(target));
        // A defensive-shield target is the destination, and a ground unit picking an air unit is
        // boarding it; either one ends target selection.
        if (target.type == Card.Type.DEFENSIVE_SHIELD)
        {
            this.target = target;
            this.player.setActionWaitingForTarget((Action)null, string.Empty);
            // Costs are paid and the action is pushed onto the stack instead of being resolved
            // here.
            this.payCostsAndPushInStack();
            this.waitingForTarget = false;
        }
        else if (this.source.type == Card.Type.UNIT && this.source.subType == Card.SubType.GROUND && (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR))
        {
            this.target = target;
            this.player.setActionWaitingForTarget((Action)null, string.Empty);
            this.payCostsAndPushInStack();
            this.waitingForTarget = false;
        }
        else
        {
            // Any other target is taken as one more unit to carry, and the player is asked for
            // another target.
            this.transportedCards.Add(target);
            this.waitingForTarget = true;
            int transportCapacity = 0;
            string textAction = string.Empty;
            if (this.source.subType == Card.SubType.AIR)
            {
                AirUnit airUnit = (AirUnit)this.source;
                transportCapacity = airUnit.transport;
            }
            if (this.source.subType == Card.SubType.GROUND)
            {
                GroundUnit groundUnit = (GroundUnit)this.source;
                transportCapacity = groundUnit.transport;
            }
            // The prompt reflects the room left. Example: transport 2 gives MoveTransport after
            // the first carried unit, since 2 > 1, and Move after the second, since 2 > 2 is
            // false.
            if (transportCapacity > this.transportedCards.Count)
                this.player.setActionWaitingForTarget(this, "MoveTransport");
            else
                this.player.setActionWaitingForTarget(this, "Move");
        }
    }

    /// <summary>
    /// Bypasses perform and setTarget, so nothing waits for a target; moveByAbility makes the
    /// target condition pass whatever the target is.
    /// </summary>
    public void perform(Card source, Card target)
    {
        this.source = source;
        this.target = target;
        this.moveByAbility = true;
        this.resolve();
    }
    /// <summary>
    /// Clears per-move state; cancel only replaces the list, leaving moveByAbility as it is.
    /// </summary>
    public override void reset()
    {
        this.transportedCards.Clear();
        this.moveByAbility = false;
    }

    public override void cancel(bool byPlayer)
    {
        base.cancel(byPlayer);
        this.transportedCards = new List<Card>();
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // A normal move needs the move phase, an empty stack, this player holding both turn
            // and initiative, and the source to be one of their units in play.
            if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE && player.stack.Count == 0 && TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Player.FIRST : TurnHelper.Player.SECOND) && (TurnHelper.turn == (player.firstPlayer ? TurnHelper.Player.FIRST : TurnHelper.Player.SECOND) && source.type == Card.Type.UNIT) && player.cardsInPlay.Contains(source))
            {
                // A ground unit must be on a location or aboard an air unit; an air unit must be
                // on a location.
                if (source.subType == Card.SubType.GROUND)
                {
                    GroundUnit groundUnit = (GroundUnit)source;
                    if ((Object)groundUnit.place != (Object)null || (Object)groundUnit.aboard != (Object)null)
                        return true;
                }
                if (source.subType == Card.SubType.AIR)
                {
                    AirUnit airUnit = (AirUnit)source;
                    if ((Object)airUnit.place != (Object)null)
                        return true;
                }
            }
            return false;
        }
    }

    private class DefaultEffect : Effect
    {
        public DefaultEffect()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            MoveAction moveAction = (MoveAction)action;
            // The target condition only admits carried units on the source's own place, so they
            // are removed from the same lists as the source.
            bool hasTransportedCards = false;
            if (moveAction.transportedCards.Count > 0)
                hasTransportedCards = true;
            
			if (source.subType == Card.SubType.GROUND)
            {
                GroundUnit groundUnit = (GroundUnit)source;
                // A unit riding an air unit leaves it and is taken out of the carrier's aboard and
                // attachment lists; otherwise it leaves its owner's side of its ground location.
                if ((Object)groundUnit.aboard != (Object)null)
                {
                    groundUnit.aboard.aboardUnits.Remove(groundUnit);
                    groundUnit.aboard.attachments.Remove(groundUnit);
                    if (hasTransportedCards)
                    {
                        foreach (GroundUnit u in (IEnumerable<Card>)moveAction.transportedCards)
                            groundUnit.aboard.aboardUnits.Remove(u);
                    }
                }
                else if (player.firstPlayer)
                {
                    ((Ground)groundUnit.place).unitsHerePlayer1.Remove(groundUnit);
                    if (hasTransportedCards)
                    {
                        foreach (GroundUnit card in (IEnumerable<Card>)moveAction.transportedCards)
                            ((Ground)groundUnit.place).unitsHerePlayer1.Remove(card);
                    }
                }
                else
                {
                    ((Ground)groundUnit.place).unitsHerePlayer2.Remove(groundUnit);
                    if (hasTransportedCards)
                    {
                        foreach (GroundUnit card in (IEnumerable<Card>)moveAction.transportedCards)
                            ((Ground)groundUnit.place).unitsHerePlayer2.Remove(card);
                    }
                }
                // A ground destination sets place and clears aboard for the unit and every carried
                // unit, adding them to the owner's side of that location.
                if (target.subType == Card.SubType.GROUND)
                {
                    Ground ground = (Ground)target;
                    groundUnit.place = ground;
                    groundUnit.aboard = null;
                    if (player.firstPlayer)
                    {
                        ground.unitsHerePlayer1.Add(groundUnit);
                        if (hasTransportedCards)
                        {
                            foreach (GroundUnit u in moveAction.transportedCards)
                            {
                                u.place = ground;
                                u.aboard = null;
                                ground.unitsHerePlayer1.Add(u);
                            }
                        }
                    }
                    else
                    {
                        ground.unitsHerePlayer2.Add(groundUnit);
                        if (hasTransportedCards)
                        {
                            foreach (GroundUnit u in moveAction.transportedCards)
                            {
                                u.place = ground;
                                u.aboard = null;
                                ground.unitsHerePlayer2.Add(u);
                            }
                        }
                    }
                }
                else
                {
                    // Any other target is an air unit being boarded: place becomes null and aboard
                    // points at it; carried units are added to its aboard list only.
                    AirUnit airUnit = (AirUnit)target;
                    groundUnit.aboard = airUnit;
                    groundUnit.place = null;
                    airUnit.aboardUnits.Add(groundUnit);
                    airUnit.attachments.Add(groundUnit);
                    if (hasTransportedCards)
                    {
                        foreach (GroundUnit u in moveAction.transportedCards)
                        {
                            u.place = null;
                            u.aboard = airUnit;
                            airUnit.aboardUnits.Add(u);
                        }
                    }
                }
            }
            else
            {
                // Here the target is cast to an air location, and each carried air unit is moved
                // off its own place to that same destination.
                AirUnit airUnit = (AirUnit)source;
                Air air = (Air)target;
                if (player.firstPlayer)
                {
                    airUnit.place.unitsHerePlayer1.Remove(airUnit);
                    airUnit.place = air;
                    air.unitsHerePlayer1.Add(airUnit);
                    if (hasTransportedCards)
                    {
                        foreach (AirUnit a in (IEnumerable<Card>)moveAction.transportedCards)
                        {
                            a.place.unitsHerePlayer1.Remove(a);
                            a.place = air;
                            air.unitsHerePlayer1.Add(a);
                        }
                    }
                }
                else
                {
                    airUnit.place.unitsHerePlayer2.Remove(airUnit);
                    airUnit.place = air;
                    air.unitsHerePlayer2.Add(airUnit);
                    if (hasTransportedCards)
                    {
                        foreach (AirUnit a in (IEnumerable<Card>)moveAction.transportedCards)
                        {
                            a.place.unitsHerePlayer2.Remove(a);
                            a.place = air;
                            air.unitsHerePlayer2.Add(a);
                        }
                    }
                }
            }

            return true;
        }
    }

    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            Unit u = (Unit)source;
            // When checking, the move is affordable if the resource pile holds at least 1 plus the
            // cost modifier; otherwise that many are paid. Example: a modifier of 1 needs 2 cards
            // and pays 2.
            if (checking)
                return player.resourcePile.Count >= 1 + action.resourceCostModifier;
            player.payEnergy(1 + action.resourceCostModifier);
            return true;
        }
    }

    private class DefaultTargetCondition : Effect
    {
        public DefaultTargetCondition()
        {
        }

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            MoveAction moveAction = (MoveAction)action;
            // Ability moves skip every check below.
            if (moveAction.moveByAbility)
                return true;
            if (source.subType == Card.SubType.AIR)
            {
                AirUnit airUnit = (AirUnit)source;
                // An air unit may fly to any other air location on the table, or take another of
                // its owner's air units on its own place as cargo while fewer than its transport
                // value are chosen.
                if (player.tableLocations.Contains(target) && target.type == Card.Type.DEFENSIVE_SHIELD && (target.subType == Card.SubType.AIR && !((Object)target).Equals((object)airUnit.place)))
                    return true;
                if (airUnit.transport > 0 && target.type == Card.Type.UNIT && (target.subType == Card.SubType.AIR && target.player == airUnit.player) && (moveAction.transportedCards.Count < airUnit.transport && target != airUnit))
                {
                    AirUnit targetAirUnit = (AirUnit)target;
                    if (targetAirUnit.place == airUnit.place && !moveAction.transportedCards.Contains(target) && moveAction.transportedCards.Count < airUnit.transport)
                        return true;
                }
            }
            if (source.subType == Card.SubType.GROUND)
            {
                GroundUnit groundUnit = (GroundUnit)source;
                // A unit aboard can only be unloaded onto the ground location in its carrier's
                // flank; this returns before any cargo choice is considered.
                if ((Object)groundUnit.aboard != (Object)null)
                {
                    Air air = (Air)groundUnit.aboard.place;
                    return target == (Card)air.getGroundLocationInThisFlank();
                }
                // Otherwise the destination must be a ground location adjacent to the current one.
                if (player.tableLocations.Contains(target) && target.type == Card.Type.DEFENSIVE_SHIELD && (target.subType == Card.SubType.GROUND && groundUnit.place != null))
                {
                    Ground ground = (Ground)groundUnit.place;
                    if (ground.isAdjacent((Location)(Ground)target))
                        return true;
                }
                // Boarding is only offered before any cargo is chosen, and needs an owned air unit
                // in play with room left, sitting at the air location of this flank.
                if (groundUnit.place != null && target.player == player && (target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR) && (target.isInPlay && moveAction.transportedCards.Count == 0))
                {
                    Ground ground = (Ground)groundUnit.place;
                    AirUnit airUnit = (AirUnit)target;
                    return airUnit.getRemainingCapacity() > 0 && airUnit.place == (Card)ground.getAirLocationInThisFlank();
                }
                // A ground unit with transport may pick other owned ground units on the same
                // location as cargo, each once, up to its transport value.
                if (groundUnit.transport > 0 && target.type == Card.Type.UNIT && (target.subType == Card.SubType.GROUND && target.player == groundUnit.player) && (moveAction.transportedCards.Count < groundUnit.transport && target != groundUnit))
                {
                    GroundUnit targetGroundUnit = (GroundUnit)target;
                    if (targetGroundUnit.place == groundUnit.place && !moveAction.transportedCards.Contains(target) && moveAction.transportedCards.Count < groundUnit.transport)
                        return true;
                }
            }
            return false;
        }
    }
}
