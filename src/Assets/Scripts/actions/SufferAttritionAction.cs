/*
 * Makes a player damage units at a battle location during the attrition step, one unit at a time.
 * The performing condition stores the location's attrition count, or passes without initiative
 * when that count is zero. perform then waits for the player to choose a unit, or the overload
 * takes the unit directly. Each chosen unit is damaged and the attrition count is read again from
 * the location. The player keeps the initiative while any attrition remains, and the action is
 * marked uncancelable.
 */
using UnityEngine;
using System;

/** SufferAttritionAction implements the discarding of cards during combat
 * attrition.
 */
public class SufferAttritionAction : Action {

    /// <summary>
    /// Remaining attrition for this player, set from the location's count when the condition is
    /// checked and again after each unit.
    /// </summary>
    public int attritionLeft;

	public SufferAttritionAction(SmartPlayer pl) : base(pl) { 
		name = "SufferAttritionAction";
		uncancelable = true;
		
		addDefaultCost(new DefaultCost());
		addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

    public override void perform(Card source)
    {
        base.perform(source);
        this.source = source;
        waitingForTarget = true;
        player.setActionWaitingForTarget(this, "Attrition");
    }
	
	/// <summary>
	/// Takes the target directly and resolves at once, with no wait for a choice.
	/// </summary>
	public void perform(Card source, Card target) {
		base.perform(source);
		player.writeDebug("SufferAttrition with target " + target.name + " of " + target.player.firstPlayer);
		this.source = source;
		this.target = target;
		resolve();
	}

    public override void setTarget(Card target)
    {
        player.writeDebug("Player: " + playerName + " SetTarget-> Action:" + name + " source: " + source.name + " of "
+ getCardPlayerName(source) + " sets target: " + target.name + " of " + getCardPlayerName(target));
        // The waiting state is cleared before resolve runs, so the player is no longer parked on
        // this action when resolve passes the turn.
        waitingForTarget = false;
        player.setActionWaitingForTarget(null, String.Empty);
        this.target = target;
        resolve();
        Camera.mainCamera.GetComponent<MainCamera>().moveToDefault();
    }

    class DefaultPerformingCondition : Effect
    {
        Location battleLocation;

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE 
				&& player.stack.Count == 0 
				&& TurnHelper.combatStep == TurnHelper.CombatStep.ATTRITIONSTEP
                && source.type == Card.Type.LOCATION)
			{
				Location loc = (Location) source;
				
				// Only the player holding the initiative acts, and only at a location with a
				// battle. With zero attrition, the player passes without keeping the initiative
				// and the check fails.
				if (TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Initiative.PLAYER1 : TurnHelper.Initiative.PLAYER2)
					&& loc.battleHere){
					int attr = loc.getAttrition(player.firstPlayer);
					if (attr > 0) {
						((SufferAttritionAction) action).attritionLeft = attr;

						player.attritionLeft = true;
						return true;
					} else {
						player.pass(false);
					}
				}
			}
			return false;
        }
    }

    class DefaultEffect : Effect
    {

        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            SufferAttritionAction saa = (SufferAttritionAction) action;
			
			
            // Attrition is read again from the location after the damage rather than counted down
            // here. For example, 2 before and 1 after keeps the initiative for another choice,
            // while 0 clears player.attritionLeft and passes the initiative on.
            if (player.damageAction.check(target))
            {
				Location loc = (Location) source;
				player.damageAction.perform(target);
				int attr = loc.getAttrition(player.firstPlayer);
				(saa).attritionLeft = attr;
				if(attr<=0) {
					attr = 0;
					player.attritionLeft = false;
					player.pass(false);
				} else {
	                player.pass(true);
				}
                return true;
            }
            return false;
        }
    }

    class DefaultCost : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            return true;
        }
    }

    class DefaultTargetCondition : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
			// Valid targets are the player's own units that can be damaged, are not immune to fate
			// and are at the source location. Air units must be placed there; ground units must be
			// placed there or be aboard a unit placed there.
			if(target.player == player && target.type == Card.Type.UNIT) {
				Unit unit = (Unit) target;
				if(player.damageAction.check(unit) && !unit.immuneToFate) {
					if(unit.subType == Card.SubType.AIR && unit.place == source) {
						return true;
					} else if(unit.subType == Card.SubType.GROUND) {
						GroundUnit gu = (GroundUnit) unit;
						if(gu.place == source) {
							return true;
						} else if(gu.aboard != null && gu.aboard.place == source) {
							return true;
						}
					}
				}
            }
            return false;
        }
    }
}
