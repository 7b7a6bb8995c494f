/*
 * Draws a fate value for this player at a battle location during the combat fate step and stores
 * the result on the location. The effect decides whether the top card of the main deck may be
 * drawn, adds the drawn value and the fate modifiers, then clamps the total. destinyDrawed limits
 * each player to one draw until reset, which also resets the player's drawDestinyAction.
 */
using System.Collections.Generic;

public class DrawBattleDestinyAction : Action
{
    public bool destinyDrawed;

    public DrawBattleDestinyAction(SmartPlayer pl) : base(pl)
    {
        name = "DrawBattleDestinyAction";

        addDefaultCost(new DefaultCost());
        addDefaultPerformingCondition(new DefaultPerformingCondition());
        addDefaultTargetCondition(new DefaultTargetCondition());
        addDefaultEffect(new DefaultEffect());
    }

    public override void perform(Card source)
    {
        base.perform(source);

        this.source = source;

        resolve();
    }

    public override void reset()
    {
        base.reset();

        destinyDrawed = false;

        player.drawDestinyAction.reset();
    }

    private class DefaultPerformingCondition : Effect
    {
        public DefaultPerformingCondition()
        {
        }

        /// <summary>
        /// Requires the combat fate step at a location with a battle, an empty stack, this player's
        /// initiative and no draw yet; the turn owner is not checked.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && source.type == Card.Type.LOCATION)
            {
                Location location = (Location)source;
                DrawBattleDestinyAction drawBattleDestiny = (DrawBattleDestinyAction)action;

                if (TurnHelper.combatStep == TurnHelper.CombatStep.COMBATFATESTEP && player.stack.Count == 0)
                {
                    if (TurnHelper.initiative == (player.firstPlayer ? TurnHelper.Turn.ONE : TurnHelper.Turn.TWO) && !drawBattleDestiny.destinyDrawed && location.battleHere)
                    {
                        return true;
                    }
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
            Location location = (Location)source;
            DrawBattleDestinyAction drawBattleDestiny = (DrawBattleDestinyAction)action;

            bool drawDestiny = false;
            bool drawable = true;

            // A draw is allowed only with at least 4 total tactics at the location. Below that
            // nothing is drawn, but the fate modifiers still apply.
            if (player.getTotalTactics(location) >= 4)
            {
                drawDestiny = true;
            }

            if (drawDestiny)
            {
                if (player.firstPlayer)
                {
                    // Each no-fate modifier for this player is AND-ed in, so a single modifier
                    // with logicModifier false blocks the draw.
                    foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_UEOT_NOFATEPL1, Card.StatModifierType.LOCATION_NOFATEPL1, Card.StatModifierType.LOCATION_CC_NOFATEPL1 }))
                        drawable = drawable && m.logicModifier;
                }
                else
                {
                    foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_UEOT_NOFATEPL2, Card.StatModifierType.LOCATION_NOFATEPL2, Card.StatModifierType.LOCATION_CC_NOFATEPL2 }))
                        drawable = drawable && m.logicModifier;
                }
            }
            else
                drawable = false;

            int drawedFate = 0;

            // The main deck must not be empty and its top card must pass drawDestinyAction.check;
            // otherwise 0 is drawn.
            if (drawable && player.mainDeck.Count > 0 && player.drawDestinyAction.check(player.mainDeck.Top()))
                drawedFate = player.drawDestinyAction.perform();

            // The drawn value is added to the fate the location already holds. E.g. 0 held, a draw
            // of 3 and modifiers of +1 give 4, and a limit of 2 cuts that to 2. With several
            // limits the lowest wins, and a negative total is raised to 0.
            if (player.firstPlayer)
            {
                location.fatePlayer1 += drawedFate;

                foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_UEOT_FATEPL1, Card.StatModifierType.LOCATION_FATEPL1, Card.StatModifierType.LOCATION_CC_FATEPL1 }))
                    location.fatePlayer1 += m.intModifier;

                foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_FATEPL1_LIMIT, Card.StatModifierType.LOCATION_UEOT_FATEPL1_LIMIT, Card.StatModifierType.LOCATION_CC_FATEPL1_LIMIT }))
                    if (location.fatePlayer1 > m.intModifier)
                        location.fatePlayer1 = m.intModifier;

                if (location.fatePlayer1 < 0)
                    location.fatePlayer1 = 0;
            }
            else
            {
                location.fatePlayer2 += drawedFate;

                foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_UEOT_FATEPL2, Card.StatModifierType.LOCATION_FATEPL2, Card.StatModifierType.LOCATION_CC_FATEPL2 }))
                    location.fatePlayer2 += m.intModifier;

                foreach (Card.StatModifier m in location.getModifiers(new List<Card.StatModifierType> { Card.StatModifierType.LOCATION_FATEPL2_LIMIT, Card.StatModifierType.LOCATION_UEOT_FATEPL2_LIMIT, Card.StatModifierType.LOCATION_CC_FATEPL2_LIMIT }))
                    if (location.fatePlayer2 > m.intModifier)
                        location.fatePlayer2 = m.intModifier;

                if (location.fatePlayer2 < 0)
                    location.fatePlayer2 = 0;
            }


            // Set even when no card was drawn, so the condition refuses another attempt until
            // reset.
            drawBattleDestiny.destinyDrawed = true;

            player.pass(false);

            return true;
        }
    }

    private class DefaultCost : Effect
    {
        public DefaultCost()
        {
        }

        /// <summary>
        /// No cost and no target requirement.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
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
            return true;
        }
    }
}
