/*
 * Plays the second player by utility scores. Each candidate card is scored with its own targeting,
 * selecting or triggering utility. Every card tied for the best score is kept, and one of them is
 * picked at random. The AI then acts with that card, or passes when the pass button is active and
 * the best score is 0.5 or less. selecting is the main entry. It resets somethingSelected, which
 * the combat and attrition helpers set when they act, and runs the general selection only if
 * neither helper did.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NegotiationAI  {
    private SecondPlayerLogic AIPlayer;
    private Dictionary<string, Card> tableLocations;
    private  bool somethingSelected;
    private int triggerContAI;   

    public NegotiationAI(SecondPlayerLogic player) {
        AIPlayer = player;
        tableLocations = new Dictionary<string, Card>();	    
    }//constructor

    public string getDeckScript() {
        return "AIDeck";
    }//getDeckScript

    /// <summary>
    /// Scores every targetable card with getTargetingUF and keeps all cards tied for the highest
    /// score. One of them becomes the target of the action waiting for a target.
    /// </summary>
    public void targeting(List<Card> allCards) {
        // Any score above -1000 wins the first comparison and starts the list of best cards.
        float better = -1000;

        float currentUF;

        List<Card> targetBestCards = new List<Card>();

        foreach (Card card in allCards) { //apply all targetUF, and get the best
            if (card.clientCanBeTargeted) {
                currentUF = card.getTargetingUF();
                if (better < currentUF) { //better
                    better = currentUF;
                    targetBestCards.Clear();
                    targetBestCards.Add(card);
                } else if (better == currentUF) { //same
                    targetBestCards.Add(card);
                }
            }
        }
        //has the best actions

        //chose one randomly
        int chosenCard = UnityEngine.Random.Range(0, targetBestCards.Count);

        Card targetChoosen = targetBestCards[chosenCard];


        AIPlayer.getActionWaitingForTarget().setTarget(targetChoosen);
    }//targeting

    /// <summary>
    /// Counts the cards of type UNIT in the hand by walking it by index.
    /// </summary>
    private int getUnitsOnHand() {
        int units = 0;
        for (int i = 0; i < AIPlayer.hand.Count(); i++) {
            Card card = AIPlayer.hand[i];
            if (card.type == Card.Type.UNIT) {
                units++;
            }
        }
        return units;
    }//getUnitsOnHand

    /// <summary>
    /// Picks the best selectable unit by selecting utility, breaking ties at random. It then either
    /// passes or performs the unit's first applicable action. Only this path, besides
    /// selectFatePhase, sets somethingSelected.
    /// </summary>
    private void selectCombatPhase(List<Card> allCards) {
        // Units scoring below -10 never enter the list. A unit scoring exactly -10 ties with the
        // start value and is added.
        float better = -10;
        
        List<Card> targetBestCards = new List<Card>();
        
        foreach (Card card in allCards) { //apply all selectUF, and get the best
            if (card.clientCanBeSelected && card.type == Card.Type.UNIT) {
                float currentUF = card.getSelectingUF();
                if (currentUF > better) { //better
                    better = currentUF;
                    targetBestCards.Clear();
                    targetBestCards.Add(card);
                }
                else if (currentUF == better) //same
                {
                    targetBestCards.Add(card);
                }
            }
        }

        Card cardChoosen = null;

        if (targetBestCards.Count > 0) {
            // Both arguments are ints, so the integer overload runs and returns a whole index
            // below Count. The float holds that index exactly until the cast.
            float chosenCard = UnityEngine.Random.Range(0, targetBestCards.Count);

            cardChoosen = targetBestCards[(int) chosenCard];
        }

        if (cardChoosen != null) {
            bool passButtonActivated = AIPlayer.getPassButtonActivated();


            // The AI passes only if the pass button is active and the best score is at most 0.5.
            // With a best score of 0.4 it passes; with 0.8 it performs the action.
            if(passButtonActivated && better <= 0.5f) {
                AIPlayer.pass();
            }//pass
            else {
                somethingSelected = true;
                AIPlayer.timerStopped = true;
                // The card's first action id for player 2 picks the entry in AIPlayer.actions,
                // which is then performed on the card.
                AIPlayer.actions[cardChoosen.applicableActionsPlayer2[0]].perform(cardChoosen);
            }//select
        }
    }//selectCombatPhase

    /// <summary>
    /// Uses the same best-unit choice as selectCombatPhase but has no pass option. Whenever a unit
    /// is found, somethingSelected is set and its first action is performed without stopping the
    /// timer.
    /// </summary>
    private void selectFatePhase(List<Card> allCards) {
        float better = -10;

        List<Card> targetBestCards = new List<Card>();

        foreach (Card card in allCards) { //apply all selectUF, and get the best
            if (card.clientCanBeSelected && card.type == Card.Type.UNIT) {
                float currentUF = card.getSelectingUF();
                if (currentUF > better) { //better
                    better = currentUF;
                    targetBestCards.Clear();
                    targetBestCards.Add(card);
                }
                else if (currentUF == better) //same
                {
                    targetBestCards.Add(card);
                }
            }
        }

        if (targetBestCards.Count > 0) {
            somethingSelected = true;
            float chosenCard = UnityEngine.Random.Range(0, targetBestCards.Count);
            Card cardChoosen = targetBestCards[(int) chosenCard];

            AIPlayer.actions[cardChoosen.applicableActionsPlayer2[0]].perform(cardChoosen);
        }//select

    }//selectFatePhase

    /// <summary>
    /// Handles draw-phase drawing first, then the combat-step helpers. Last comes a general
    /// selection over every selectable card, which runs only if no helper acted during this call.
    /// </summary>
    public void selecting(List<Card> allCards) {

		// Reset on every call so that a selection made on an earlier call does not suppress the
		// general selection below.
		somethingSelected = false;

        float better = -10;

        float currentUF;
      
        List<Card> targetBestCards = new List<Card>();
        //USING THE PASS BUTTON AS IF IT WERE MULLIGAN PHASE
        if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN) {

            if(TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN) {
            // Finds the highest cost among the cards in hand; an empty hand leaves it at 0.
            int bestCost = 0;
            foreach(Card card in AIPlayer.hand) {
                if (card.cost > bestCost) {
                    bestCost = card.cost;
                }
            }
            // Energy left after paying for the dearest card: with 6 cards in the resource pile, 2
            // pool tokens and a best cost of 5, maxDraw is 3.
            int maxDraw = AIPlayer.resourcePile.Count + AIPlayer.getTotalPoolToken() - bestCost;

            int drawNumber = maxDraw;

                // The hand cap is 13 or 11, each with a one-in-two chance per call.
                int limit = 13;
                if(UnityEngine.Random.value < 0.5) {
                    limit = 11;
                }

                // The draw count is trimmed so the hand does not pass the cap. With 10 cards in
                // hand, a cap of 11 and 3 draws planned, only 1 card is drawn.
                if(drawNumber + AIPlayer.hand.Count() > limit) {
                    drawNumber = limit - AIPlayer.hand.Count();
                }

                // A negative count, from a costly hand or an already full hand, becomes 0.
                if (drawNumber <= 0) {
                    drawNumber = 0;
                }
            for (int i = 0; i < drawNumber; i++)
            {
				// Each card drawn is also recorded in PlayerStats.
				AIPlayer.DrawCardFromActive();
				PlayerStats.drawnCard(false);
            }
            AIPlayer.pass ();
            }else {
                AIPlayer.pass();
            }
        }//mulligan phase


        // Acts only in combat steps other than NONE and the third and fifth interrupt steps.
        if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE
                && TurnHelper.combatStep != TurnHelper.CombatStep.PLAYINTERRUPTSSTEP3 && TurnHelper.combatStep != TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5) {

            if (TurnHelper.combatStep == TurnHelper.CombatStep.NONE) {
                selectCombatPhase(allCards);
            }//none

            // In the attrition step the choice is limited to units, through selectFatePhase.
            if (TurnHelper.combatStep == TurnHelper.CombatStep.ATTRITIONSTEP) {
                selectFatePhase(allCards);
            }//attriction


        }//combat


        if(!somethingSelected) {

            // Unlike the helpers, this scan takes selectable cards of any type, not only units.
            foreach (Card card in allCards) {
                if (card.clientCanBeSelected) {
                    currentUF = card.getSelectingUF();
                    if (better < currentUF) { //better
                        better = currentUF;
                        targetBestCards.Clear();
                        targetBestCards.Add(card);
                    }
                    else if (better == currentUF) {
                        targetBestCards.Add(card);
                    }
                }
            }



            Card cardBestChoosen = null;
            // Ties are broken by giving each tied card a fresh random double and keeping the
            // largest. The first card always beats -10, so a non-empty list always yields a card.
            float randomValue = -10;

            System.Random rng = new System.Random();
            //apply a random between the best actions
            foreach (Card card in targetBestCards) {
                float chosenCard = (float) rng.NextDouble();
                if (randomValue < chosenCard) {
                    randomValue = chosenCard;
                    cardBestChoosen = card;
                }
            }

			if (cardBestChoosen != null) {
                
				bool passButtonActivated = AIPlayer.getPassButtonActivated ();


				// With a low best score and the pass button active, the AI passes only on its own
				// turn; on the other player's turn it does nothing.
				if (passButtonActivated && better <= 0.5f) {
	                if(TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN)
					    AIPlayer.pass ();
                }//pass
                else {
					AIPlayer.timerStopped = true;
                    // A card with no applicable action is played through its first activated
                    // ability. setAbility has to come before perform so the action knows which
                    // ability to use.
                    if(cardBestChoosen.applicableActionsPlayer2.Count > 0)
                        AIPlayer.actions[cardBestChoosen.applicableActionsPlayer2[0]].perform(cardBestChoosen);
                    else {
                            AIPlayer.activateAbilityAction.setAbility(cardBestChoosen.activatedAbilities[0]);
                            AIPlayer.activateAbilityAction.perform(cardBestChoosen);
                    }// select

                }
			}//found something to select

        }//is not something already
    }//selecting

    /// <summary>
    /// Scores every triggerable card with getTriggeringUF and picks one of the best at random. It
    /// then either gives up all remaining triggers and passes, or triggers the chosen card.
    /// </summary>
    public void triggering(List<Card> allCards) {

        float better = -10;

        float currentUF;

        List<Card> targetBestCards = new List<Card>();

        foreach (Card card in allCards) { //apply all selectUF, and get the best
            if (card.clientCanBeTriggered) {
                currentUF = card.getTriggeringUF();
                if (better < currentUF) { //better
                    better = currentUF;
                    targetBestCards.Clear();
                    targetBestCards.Add(card);
                }
                else if (better == currentUF) {
                    targetBestCards.Add(card);
                }
            }
        }

        Card cardBestChoosen = null;

        float randomValue = -10;

        System.Random rng = new System.Random();

        foreach (Card card in targetBestCards) {
            float chosenCard = (float) rng.NextDouble();
            if (randomValue < chosenCard) {
                randomValue = chosenCard;
                cardBestChoosen = card;
            }
        }

        if (cardBestChoosen != null) {
            bool passButtonActivated = AIPlayer.getPassButtonActivated();


            if (passButtonActivated && better <= 0.5f) {
                // Giving up clears the trigger count and every pending trigger before passing with
                // true.
                AIPlayer.triggersLeft = 0;
                AIPlayer.unsetTriggers(AIPlayer.firstPlayer);
                AIPlayer.pass(true);
            }//pass
            else {
                AIPlayer.timerStopped = true;
				TriggerAbilityAction action = new TriggerAbilityAction((SmartPlayer)AIPlayer);
				// The card's triggerable flag is cleared before a new TriggerAbilityAction is
				// performed on it.
				cardBestChoosen.setCanBeTriggered(false, AIPlayer.firstPlayer);
				action.perform(cardBestChoosen);
            }
        }

    }//triggering

}//negotiation AI
