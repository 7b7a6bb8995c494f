/*
 * Plays the second player with fixed rules instead of scores. selectTarget checks the exact type
 * of the action waiting for a target and sends it to one handler per action type. Each handler
 * picks a target by a simple rule: the unit with the highest force, the unit whose armor is
 * closest to attrition, the first valid card, or the top card of a pile. triggering alternates
 * between triggering every triggerable card and passing, using the counter triggerContAI.
 * checkLocationConflict turns the units at a location into a priority number.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeVik.Visuals;
using System;

public class TrainerAI: AIScript {

	        private SecondPlayerLogic AIPlayer;
	
	        /// <summary>
	        /// Counts calls to triggering. It runs 1 then 2, and goes back to 0 after the second
	        /// call.
	        /// </summary>
	        private int triggerContAI;

	        public TrainerAI(SecondPlayerLogic player) {
	        AIPlayer = player;
	    }//constructor
	
	    public string getDeckScript() {
	        return "AIDeck";
	    }//getDeckScript
	
	    public void choosing() {
	        foreach (Card card in AIPlayer.showCards) {
	            // A card is taken only while neither player is invoking, and its choosable flag is
	            // cleared before it is added.
	            if (card.clientCanBeChoosen && !AIPlayer.invoking && !AIPlayer.opponent.invoking) {
	                card.setCanBeChoosen(false, AIPlayer.firstPlayer);
	                AIPlayer.actionWaitingForChoosing.addChoosenCard(card);
	            }
	        }
	    }//choosing

    public void selectTarget() {
        // The check compares exact runtime types, so a subclass of one of these actions matches no
        // branch and no target is set.
        if(AIPlayer.actionWaitingForTarget.GetType() == typeof(LoseEnergyAction)) {
            loseEnergyTarget();
        }
        else if(AIPlayer.actionWaitingForTarget.GetType() == typeof(DeployAction)) {
            deployTarget();
        }
        else if (AIPlayer.actionWaitingForTarget.GetType() == typeof(PlayInterruptAction)) {
            interruptTarget();
        }
        else if (AIPlayer.actionWaitingForTarget.GetType() == typeof(SufferAttritionAction)) {
            sufferAttritionTarget();
        }
        else if (AIPlayer.actionWaitingForTarget.GetType() == typeof(SufferCasualtiesAction)) {
            sufferCasualtiesTarget();
        }
        else if (AIPlayer.actionWaitingForTarget.GetType() == typeof(EndBattleAction)) {
            endBattleTarget();
        }
    }//selectTarget

    /// <summary>
    /// Targets the top card of the main deck, else the top of the consumed pile, else the top of
    /// the resource pile. If all three are empty, no target is set.
    /// </summary>
    public void loseEnergyTarget() {
        if(AIPlayer.mainDeck.Count>0)
            AIPlayer.loseEnergyAction.setTarget(AIPlayer.mainDeck.Top());
        else if (AIPlayer.consumedPile.Count > 0)
            AIPlayer.loseEnergyAction.setTarget(AIPlayer.consumedPile.Top());
        else if (AIPlayer.resourcePile.Count > 0)
            AIPlayer.loseEnergyAction.setTarget(AIPlayer.resourcePile.Top());
       
    }//loseEnergyTarget

    public void deployTarget() {
        Card source = AIPlayer.actionWaitingForTarget.source;
        // For the card named FireBlessing, targets this player's unit in play with the highest
        // force. On ties the first unit found is kept, and if no unit has force above 0 the target
        // is null.
        if(source.name.Equals("FireBlessing")) {
            int higherStat = 0;
            Unit target = null;
            foreach (Card card in AIPlayer.cardsInPlay) {
                if(card.type == Card.Type.UNIT) {
                    Unit unit = (Unit) card;
                    if(unit.force>higherStat) {
                        higherStat = unit.force;
                        target = unit;
                    }
                }
            }
            AIPlayer.getActionWaitingForTarget().setTarget(target);
        } else if (source.type == Card.Type.UNIT) {
            // A unit being deployed goes to the area stored on the player. The area is cleared
            // afterwards so it is not reused for a later deploy.
            AIPlayer.getActionWaitingForTarget().setTarget(AIPlayer.areaToDeploy);
            AIPlayer.areaToDeploy = null;
        }
    }//deployTarget

    /// <summary>
    /// Among the opponent's cards that pass checkTarget, picks the one with the highest force, cast
    /// as a Unit. If none has force above 0, the target passed is null.
    /// </summary>
    public void interruptTarget() {
        int higherStat = 0;
        Unit target = null;
        foreach (Card card in AIPlayer.opponent.cardsInPlay) {
            if (AIPlayer.getActionWaitingForTarget().checkTarget(card)) {
                Unit unit = (Unit) card;
                if(unit.force>higherStat) {
                    higherStat = unit.force;
                    target = unit;
                }
            }
            
        }
        AIPlayer.getActionWaitingForTarget().setTarget(target);
    }// interruptTarget

    /// <summary>
    /// Picks the valid unit whose armor is closest to the attrition at the combat location. With
    /// attrition 4 and armors 2, 5 and 7 the gaps are 2, 1 and 3, so the unit with armor 5 is
    /// chosen. On ties the first unit found is kept.
    /// </summary>
    public void sufferAttritionTarget() {
        int lowerDif = 1000;
        Unit target = null;
        int attrition = GameHelper.combatLocation.getAttrition(AIPlayer.firstPlayer);
        foreach (Card card in AIPlayer.cardsInPlay) {
            if (AIPlayer.getActionWaitingForTarget().checkTarget(card)) {
                Unit unit = (Unit) card;
                if(Math.Abs(unit.armor - attrition) < lowerDif) {
                    lowerDif = Math.Abs(unit.armor - attrition);
                    target = unit;
                }
            }
        }
        AIPlayer.getActionWaitingForTarget().setTarget(target);
    }//sufferAttritionTarget

    public void sufferCasualtiesTarget() {
        int casualtiesLeft = AIPlayer.sufferCasualtiesAction.casualtiesLeft;
        bool flagHasUndamaged = false;
        foreach(Unit unit in GameHelper.combatLocation.getUnitsPlayer(AIPlayer.firstPlayer)) {
            if(!unit.damaged)
                flagHasUndamaged = true;
        }
        // With more than 4 casualties left and at least one undamaged unit in combat, a unit is
        // chosen by the attrition-gap rule. Otherwise the top card of the first non-empty pile is
        // used: main deck, then consumed pile, then resource pile.
        if(casualtiesLeft>4 && flagHasUndamaged) {
            int lowerDif = 1000;
            Unit target = null;
            int attrition = GameHelper.combatLocation.getAttrition(AIPlayer.firstPlayer);
            foreach (Card card in GameHelper.combatLocation.getUnitsPlayer(AIPlayer.firstPlayer)) {
                if (AIPlayer.getActionWaitingForTarget().checkTarget(card)) {
                    Unit unit = (Unit) card;
                    if (Math.Abs(unit.armor - attrition) < lowerDif) {
                        lowerDif = Math.Abs(unit.armor - attrition);
                        target = unit;
                    }
                }
            }
            AIPlayer.getActionWaitingForTarget().setTarget(target);
        }
        else if (AIPlayer.mainDeck.Count > 0)
            AIPlayer.getActionWaitingForTarget().setTarget(AIPlayer.mainDeck.Top());
        else if (AIPlayer.consumedPile.Count > 0)
            AIPlayer.getActionWaitingForTarget().setTarget(AIPlayer.consumedPile.Top());
        else if (AIPlayer.resourcePile.Count > 0)
            AIPlayer.getActionWaitingForTarget().setTarget(AIPlayer.resourcePile.Top());
    }//sufferCasualtiesTarget

    /// <summary>
    /// Targets the first card in play that passes checkTarget and stops looking there.
    /// </summary>
    public void endBattleTarget() {
        foreach(Card card in AIPlayer.cardsInPlay) {
            if(AIPlayer.getActionWaitingForTarget().checkTarget(card)) {
                AIPlayer.getActionWaitingForTarget().setTarget(card);
                break;
            }
        }
    }//endBattleTarget

    public void triggering() {
        triggerContAI++;

        // The first call triggers every triggerable card in play. Each card's triggerable
        // abilities and flag are cleared before a new TriggerAbilityAction is performed on it.
        if (triggerContAI == 1) {
            foreach (Card card in AIPlayer.cardsInPlay) {
                if (card.clientCanBeTriggered) {
                    card.clearTriggerableAbilities(AIPlayer.firstPlayer);

                    TriggerAbilityAction action = new TriggerAbilityAction((SmartPlayer)AIPlayer);
                    card.setCanBeTriggered(false, AIPlayer.firstPlayer);
                    action.perform(card);
                }
            }
        }//first time
        else if (triggerContAI == 2) {
            // The second call gives up all remaining triggers, passes with true and resets the
            // counter for the next cycle.
            AIPlayer.triggersLeft = 0;
            AIPlayer.unsetTriggers(AIPlayer.firstPlayer);
            AIPlayer.pass(true);
            triggerContAI = 0;
        }//second time
       
    }//triggering

    /// <summary>
    /// Returns a priority for a location, where 0 means no units. If only player 2 has units, or
    /// both players do, only player 2's units are scored: total skill under 4 gives 10; total force
    /// under three times the opponent's resource pile gives 8; any extract gives 3; otherwise the
    /// result is 2.
    /// </summary>
    public int checkLocationConflict(Location location) {

        if (location.unitsHerePlayer1.Count == 0 && location.unitsHerePlayer2.Count == 0) //no units here
            return 0;

        if (location.unitsHerePlayer2.Count > 0 && location.unitsHerePlayer1.Count == 0) {
            int totalForce = 0;
            int totalSkill = 0;
            int totalExtract = 0;
            foreach (Unit unit in location.unitsHerePlayer2) {
                totalForce += unit.force;
                totalSkill += unit.skill;
                if (unit.extract > totalExtract) {
                    totalExtract = unit.extract;
                }
            }

            if (totalSkill < 4) {
                return 10;
            }//if the force is low and the skill is too, I win easily

            // With 4 cards in the opponent's resource pile the threshold is 12, so a total force
            // of 10 returns 8.
            if (totalForce < AIPlayer.opponent.resourcePile.Count * 3) {
                return 8;
            }// if the resource pool is high I need to atack

            if (totalExtract > 0) {
                return 3;
            }// if the skill is high with extract

            return 2;// high skill and force
        }//no enemy

        // With only player 1's units, total skill under 4 gives 9. Otherwise the largest single
        // extract times 5 is returned if above 0, then 2 for total force under 5, else 1. With
        // extracts of 1 and 2 and skill 5 the result is 10.
        if (location.unitsHerePlayer2.Count == 0 && location.unitsHerePlayer1.Count > 0) 
        {
            int totalForce = 0;
            int totalSkill = 0;
            int totalExtract = 0;
            foreach (Unit unit in location.unitsHerePlayer1) {
                totalForce += unit.force;
                totalSkill += unit.skill;
                if (unit.extract > totalExtract) {
                    totalExtract = unit.extract;
                }
            }

            if (totalSkill < 4) {
                return 9;
            }//if the force is low and the skill is too, I win easily

            if (totalExtract > 0) {
                return 5*totalExtract;
            }// if the skill is high with extract

            if (totalForce < 5) { // if the forces are low
                return 2;
            }
            return 1; //forces contibutes to more resource pool tokens
        }//only enemy

        // When both players have units, the score uses player 2's units with the same thresholds
        // as the player-2-only case.
        int totalForce2 = 0;
        int totalSkill2 = 0;
        int totalExtract2 = 0;
        foreach (Unit unit in location.unitsHerePlayer2) {
            totalForce2 += unit.force;
            totalSkill2 += unit.skill;
            if (unit.extract > totalExtract2) {
                totalExtract2 = unit.extract;
            }
        }

        if (totalSkill2 < 4) {
            return 10;
        }//if the force is low and the skill is too, I win easily

        if (totalForce2 < AIPlayer.opponent.resourcePile.Count * 3) {
            return 8;
        }// if the resource pool is high I need to atack

        if (totalExtract2 > 0) {
            return 3;
        }// if the skill is high with extract

        return 2;// high skill and force
    }//checkLocationConflict

    public bool AIcheckActions(SecondPlayerLogic playerlogic, List<Card> allCards) {
        return true;
    }//checkActions

}//AIScript
