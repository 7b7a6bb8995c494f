/*
 * Plays the second player's side through the AIScript hooks. Only choosing acts: it hands each
 * shown card that can be chosen to the action waiting for a choice. The targeting and triggering
 * hooks do nothing, and AIcheckActions returns true whatever the input.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeVik.Visuals;

public class AutomatonAI: AIScript {
    private SecondPlayerLogic AIPlayer;

    private Card areaToDeploy;

    private Location conflictedLocation;

    private bool attackThisTurn;

    private List<Card> unitsToDeployThisTurn = new List<Card>();

    public AutomatonAI(SecondPlayerLogic player) {
        AIPlayer = player;
    }//constructor

    public string getDeckScript() {
        return "AutomatonAIDeck";
    }//getDeckScript

    public void choosing() {
        foreach (Card card in AIPlayer.showCards) {
            // A card is taken only while neither this player nor the opponent is invoking, so a
            // call made during an invocation adds nothing. The card's choosable flag is cleared
            // before it is added to the waiting action.
            if (card.clientCanBeChoosen && !AIPlayer.invoking && !AIPlayer.opponent.invoking) {
                card.setCanBeChoosen(false, AIPlayer.firstPlayer);
                AIPlayer.actionWaitingForChoosing.addChoosenCard(card);
            }
        }
    }//choosing

    public void selectTarget() {
    }//selectTarget

    public void loseEnergyTarget() {
    }//loseEnergyTarget

    public void deployTarget() {
    }//deployTarget

    public void interruptTarget() {
    }// interruptTarget

    public void sufferAttritionTarget() {
    }//sufferAttritionTarget

    public void sufferCasualtiesTarget() {
    }//sufferCasualtiesTarget

    public void endBattleTarget() {
    }//endBattleTarget

    public void triggering() {
       
    }//triggering

    public bool AIcheckActions(SecondPlayerLogic playerlogic, List<Card> allCards) {
        return true;
    }//checkActions

}//AIScript
