/*
 * Drives the second player seat automatically from repeated update calls. Start picks a deck
 * resource according to the configured AI type. PlayerUpdate first runs a setup sequence (load,
 * shuffle, draw to eight cards) spread over several calls through flags held by the base class.
 * After setup, each time the turn logic raises player2LogicHasToBeUpdated, it resets actions and
 * cards and re-applies ongoing effects, then answers a pending choice, target, discard or trigger
 * prompt, or else gathers candidate cards for checkActions or checkTargets. checkActions applies
 * fixed heuristics, performs the first acceptable action and may record a deployment area that the
 * later target step consumes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/// <summary>
/// AI player trying to act quite like a Trainer player 
/// </summary>
public class AIPlayer : SecondPlayerLogic {


    /// <summary>
    /// Location picked by checkActions when it deploys a unit, and read and cleared in PlayerUpdate
    /// when the waiting DeployAction from a unit asks for a target, so the deploy must come before
    /// that target step.
    /// </summary>
    private Card areaToDeploy;
    /// <summary>
    /// Copied from GameHelper.aiPlayer in Start, and keeps its default value when that setting
    /// matches neither case.
    /// </summary>
    public GameHelper.AIType AItype;


    /// <summary>
    /// Name of the text asset under the Resources Decks folder that the setup sequence loads; it is
    /// not set when Start hits the default case.
    /// </summary>
    private string deckName;

    public AIPlayer() : base()
    {

    }

    
	/// <summary>
	/// Only turns the component on when GameHelper.usingAI is set and never turns it off here, so
	/// an already enabled component stays enabled either way.
	/// </summary>
	private void Start () 
    {
        if (GameHelper.usingAI)
        {
            enabled = true;
        }

        // Each recognised AI type gets its own deck asset, while an unrecognised type only logs.
        switch (GameHelper.aiPlayer)
        {
            case GameHelper.AIType.TRAINER:
                AItype = GameHelper.AIType.TRAINER;
                deckName = "AIDeck";   
                break;
            case GameHelper.AIType.AUTOMATON:
                AItype = GameHelper.AIType.AUTOMATON;
                deckName = "AutomatonAIDeck";   
                break;
            default:
                Debug.Log("No AI script attached at AIPlayer");
                break;
        }
	}


    /// <summary>
    /// Each call advances the setup sequence by at most one step until initialActionsPerformed is
    /// set. After that it acts only while neither player is invoking and the stack is not
    /// resolving, and it does the full recomputation only when
    /// TurnHelper.player2LogicHasToBeUpdated is raised.
    /// </summary>
    public override void PlayerUpdate()
    {

        // Cached at the start of the call and used near the end to hold back the automatic pass
        // while the timer button is active.
        timerActivated = stopTimerButton.getActivation(false);

        // The win check runs on every call, during setup as well as after it, and performs with a
        // null card whenever it passes.
        if (winGameAction != null)
        {
            if (winGameAction.check(null))
            {
                winGameAction.perform((Card)null);
            }
        }
        if (!initialActionsPerformed)
        {
            bool readyInitialSetup = false;

            // Because && binds tighter than ||, a non-empty table.textAssetName makes setup ready
            // on its own, whatever the piles report.
            if (discardPile.ready && mainDeck.ready && hand.ready &&
                tableLocations.ready &&
                consumedPile.ready &&
                opponent.hand.ready && opponent.discardPile.ready && opponent.mainDeck.ready &&
                opponent.consumedPile.ready || table.textAssetName != string.Empty)
            {
                readyInitialSetup = true;
            }

            if (readyInitialSetup)
            {
                // When a table text asset is set, the load, shuffle and draw steps are all
                // skipped.
                if (table.textAssetName != string.Empty)
                {
                    initialActionsPerformed = true;
                }
                else if (table != null && deckContent == string.Empty && !hasToLoadDeck)
                {
                    // On the first ready call with no deck content yet, only the load request is
                    // raised. Because of the else-if chain, each later step starts on a following
                    // call.
                    hasToLoadDeck = true;
                }
                else if (hasToLoadDeck && deckContent != string.Empty)
                {
                    // deckContent only gates this step; the text handed to LoadDeck comes from the
                    // Resources asset Decks/ followed by deckName.
                    TextAsset deck = (TextAsset)Resources.Load("Decks/" + deckName);
                    LoadDeck(deck.text);
                    hasToLoadDeck = false;
                    hasToShuffleDeck = true;
                }
                else if (hasToShuffleDeck)
                {
                    // Shuffling depends on shuffleDeck, but enforceOrganize runs in both cases, so
                    // the deck is reorganized whether or not its order changed.
                    if (shuffleDeck)
                    {
                        mainDeck.shuffle();
                    }
                    hasToShuffleDeck = false;
                    mainDeck.enforceOrganize();
                }
                else if (hasToDrawHand)
                {
                    // Draws one card per timer period until the hand holds eight cards. The timer
                    // grows by 0.1 × deltaTime, so a card comes after about 0.2 seconds of frame
                    // time. At 60 fps each frame adds about 0.0017, which is roughly twelve frames
                    // per card.
                    if (hand.Count() < 8)
                    {
                        if (initialHandTimer >= 0.02f)
                        {
                            DrawCardFromReserve();
                            initialHandTimer = 0;
                        }
                        initialHandTimer += 0.1f * Time.deltaTime;
                    }
                    else
                    {
                        // Reaching eight cards ends the draw step and marks setup as finished in
                        // the same call.
                        hasToDrawHand = false;
                        initialActionsPerformed = true;
                    }
                }
            }
        }
        else
        {
            // Nothing is decided while either player is mid-invocation or the stack is resolving;
            // a later call picks up once both are clear.
            if (!invoking && !opponent.invoking && !Stack.resolveStack)
            {
                // Pass requests raised earlier are honoured before any other decision, with
                // actualPass given true or false according to which flag is set.
                if (iHaveToPassKeepingInitiative)
                {
                    actualPass(true);
                }
                else if (iHaveToPassNotKeepingInitiative)
                {
                    actualPass(false);
                }
                else if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN &&
                    TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                {
                    // When given initiative during the first player's production, pool and draw
                    // phases, the AI never acts and passes straight back with false.
                    pass(false);
                }
                else if (TurnHelper.phase == TurnHelper.Phase.POOLPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN &&
                    TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                {
                    pass(false);
                }
                else if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN &&
                    TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                {
                    pass(false);
                }

                else if (TurnHelper.player2LogicHasToBeUpdated)
                {
                    // This is cleared further down only when the automatic pass fires, so the pass
                    // button is re-enabled after every other outcome of this recomputation.
                    bool setPassButtonActivatedBelow = true;
                    setPassButtonActivated(false);
                    // Cleared before the work so this block runs once per request rather than on
                    // every call.
                    TurnHelper.player2LogicHasToBeUpdated = false;

                    unsetSelectableCards();
                    unsetTargeteableCards();

                    // Actions that are idle (not stacked, performing or resolving, not waiting for
                    // a choice and with nothing triggered) are fully reset. Every action, busy or
                    // not, still has its effects reset with false.
                    foreach (Action a in actions)
                    {
                        if (!a.isStacked() && !a.isPerforming() && !a.hasTriggeredSomething() && !a.isResolving()
                            && !a.waitingForChoosing)
                        {
                            a.reset();
                        }
                        a.resetEffects(firstPlayer, false);
                    }

                    // The opponent's actions and both sides' destroy, damage and draw-destiny
                    // actions get the same effect reset, with false as the second argument here
                    // and true in the end-of-turn branch.
                    foreach (Action a in opponent.actions)
                    {
                        a.resetEffects(firstPlayer, false);
                    }
                    destroyAction.resetEffects(firstPlayer, false);
                    opponent.destroyAction.resetEffects(firstPlayer, false);
                    damageAction.resetEffects(firstPlayer, false);
                    opponent.damageAction.resetEffects(firstPlayer, false);
                    drawDestinyAction.resetEffects(firstPlayer, false);
                    opponent.drawDestinyAction.resetEffects(firstPlayer, false);

                    // Cards of both players are reset with false here; the end-of-turn branch uses
                    // true.
                    foreach (Card c in cardsInPlay)
                    {
                        c.reset(false, firstPlayer);
                    }

                    foreach (Card c in opponent.cardsInPlay)
                    {
                        c.reset(false, firstPlayer);
                    }

                    // numCardsInPlay is an index, not a count. It advances only when resolving a
                    // card's ongoing effects leaves cardsInPlay the same size; otherwise the same
                    // index is visited again, because a different card may now sit there. Example:
                    // with cards A, B, C, if B's effect removes A, index 1 now holds C, which is
                    // processed next.
                    int numCardsInPlay = 0;

                    while (numCardsInPlay < cardsInPlay.Count)
                    {
                        // Size before resolving, compared afterwards to detect whether the card's
                        // effects added or removed cards.
                        int prevCardsInPLay = cardsInPlay.Count;

                        Card c = cardsInPlay[numCardsInPlay];

                        c.resolveOngoingEffects();

                        if (prevCardsInPLay == cardsInPlay.Count)
                        {
                            // Triggers are attached only for a card whose effects left the list
                            // size unchanged on this pass.
                            c.attachTriggers();

                            numCardsInPlay += 1;
                        }
                    }

                    updateCards();

                    // From here on, one prompt kind is handled per recomputation, in this
                    // priority: choose, target, discard, trigger, end of turn, and otherwise a
                    // normal decision.
                    if (TurnHelper.chooseInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        // Every card the client may choose is picked while neither player is
                        // invoking; there is no selection among them.
                        foreach (Card card in showCards)
                        {
                            if (card.clientCanBeChoosen && !invoking && !opponent.invoking)
                            {
                                card.setCanBeChoosen(false, firstPlayer);
                                actionWaitingForChoosing.addChoosenCard(card);
                            }
                        }
                    }
                    else if (TurnHelper.targetInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        // Branches compare the waiting action's exact runtime type, so an action
                        // of a derived type matches none of these branches.
                        if (actionWaitingForTarget.GetType() == typeof(LoseEnergyAction))
                        {

                            // Energy is taken from the top of the first non-empty pile, checked in
                            // the order main deck, consumed pile, resource pile. If all three are
                            // empty, nothing is performed.
                            if (mainDeck.Count > 0)
                            {
                                loseEnergyAction.perform(mainDeck.Top());
                            }
                            else if (consumedPile.Count > 0)
                            {
                                loseEnergyAction.perform(consumedPile.Top());
                            }
                            else if (resourcePile.Count > 0)
                            {
                                loseEnergyAction.perform(resourcePile.Top());
                            }
                        }
                        else if (actionWaitingForTarget.GetType() == typeof(DeployAction))
                        {
                            Card source = actionWaitingForTarget.source;

                            // FireBlessing is matched by card name and targets the own unit with
                            // the highest force. Ties keep the earlier unit, and if no unit has
                            // force above zero the target is null.
                            if (source.name == "FireBlessing")
                            {
                                int highest = 0;
                                Unit chosenOne = null;

                                foreach (Card c in cardsInPlay)
                                {
                                    if (c.type == Card.Type.UNIT)
                                    {
                                        Unit u = (Unit)c;
                                        if (u.force > highest)
                                        {
                                            highest = u.force;
                                            chosenOne = u;
                                        }
                                    }
                                }
                                getActionWaitingForTarget().setTarget(chosenOne);
                            }
                            else if (source.type == Card.Type.UNIT)
                            {
                                // A unit being deployed goes to the location recorded by
                                // checkActions, which is then cleared so the next deployment does
                                // not reuse it.
                                getActionWaitingForTarget().setTarget(areaToDeploy);
                                areaToDeploy = null;
                            }
                        }
                        else if (actionWaitingForTarget.GetType() == typeof(PlayInterruptAction))
                        {
                            // Targets the valid opponent card with the highest force and keeps the
                            // first on ties. Every valid target is cast to Unit, so this branch
                            // requires checkTarget to accept only units.
                            int highest = 0;
                            Unit chosenOne = null;

                            foreach (Card c in opponent.cardsInPlay)
                            {
                                if (getActionWaitingForTarget().checkTarget(c))
                                {
                                    Unit u = (Unit)c;
                                    if (u.force > highest)
                                    {
                                        highest = u.force;
                                        chosenOne = u;
                                    }
                                }
                            }
                            getActionWaitingForTarget().setTarget(chosenOne);
                        }
                        else if (actionWaitingForTarget.GetType() == typeof(SufferAttritionAction))
                        {
                            // Picks the own valid unit whose armor is closest to the combat
                            // location's attrition, with 1000 as the starting distance. Example:
                            // attrition 3 with armors 2, 5, 3 gives distances 1, 2, 0, so the
                            // armor-3 unit is chosen. Ties keep the earlier unit.
                            int lowestArmor = 1000;
                            Unit chosenOne = null;

                            int attritionLeft = GameHelper.combatLocation.getAttrition(firstPlayer);

                            foreach (Card c in cardsInPlay)
                            {
                                if (getActionWaitingForTarget().checkTarget(c))
                                {
                                    Unit u = (Unit)c;
                                    if (System.Math.Abs(u.armor - attritionLeft) < lowestArmor)
                                    {
                                        lowestArmor = System.Math.Abs(u.armor - attritionLeft);
                                        chosenOne = u;
                                    }
                                }
                            }
                            getActionWaitingForTarget().setTarget(chosenOne);
                        }
                        else if (actionWaitingForTarget.GetType() == typeof(SufferCasualtiesAction))
                        {
                            int casualtiesLeft = sufferCasualtiesAction.casualtiesLeft;

                            // With more than four casualties left, the loss goes to a unit,
                            // otherwise to the top energy card in main deck, consumed, resource
                            // order. The unit choice follows the attrition rule and measures armor
                            // against the combat location's attrition value.
                            if (casualtiesLeft > 4)
                            {
                                //suffer to units
                                int lowestArmor = 1000;
                                Unit chosenOne = null;

                                int casualties = GameHelper.combatLocation.getAttrition(firstPlayer);

                                foreach (Card c in cardsInPlay)
                                {
                                    if (getActionWaitingForTarget().checkTarget(c))
                                    {
                                        Unit u = (Unit)c;
                                        if (System.Math.Abs(u.armor - casualties) < lowestArmor)
                                        {
                                            lowestArmor = System.Math.Abs(u.armor - casualties);
                                            chosenOne = u;
                                        }
                                    }
                                }
                                getActionWaitingForTarget().setTarget(chosenOne);
                            }
                            else
                            {
                                //suffer to resources/energy
                                if (mainDeck.Count > 0)
                                {
                                    getActionWaitingForTarget().setTarget(mainDeck.Top());
                                }
                                else if (consumedPile.Count > 0)
                                {
                                    getActionWaitingForTarget().setTarget(consumedPile.Top());
                                }
                                else if (resourcePile.Count > 0)
                                {
                                    getActionWaitingForTarget().setTarget(resourcePile.Top());
                                }
                            }

                        }
                        else if (actionWaitingForTarget.GetType() == typeof(EndBattleAction))
                        {
                            // The first own card the action accepts becomes the target.
                            foreach (Card c in cardsInPlay)
                            {
                                if (getActionWaitingForTarget().checkTarget(c))
                                {
                                    getActionWaitingForTarget().setTarget(c);
                                    break;
                                }
                            }
                        }

                    }
                    else if (TurnHelper.discardInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        // Discard prompts are answered through loseEnergyAction with a null card
                        // rather than a chosen one.
                        loseEnergyAction.perform((Card)null);
                    }
                    else if (TurnHelper.triggerInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        // No triggers are used: the remaining count is zeroed and the triggers are
                        // unset before passing with true.
                        triggersLeft = 0;
                        unsetTriggers(firstPlayer);
                        pass(true);
                    }
                    else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN &&
                    TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        // At the end turn with initiative, per-turn flags are cleared, and cards
                        // and effects of both sides are reset with true before passing.
                        recycle();
                        activationActionPerformed = false;
                        addPoolCardAction.cardAdded = false;
                        foreach (Card c in cardsInPlay)
                        {
                            c.reset(true, firstPlayer);
                        }

                        foreach (Card c in opponent.cardsInPlay)
                        {
                            c.reset(true, firstPlayer);
                        }

                        foreach (Action a in actions)
                        {
                            a.resetEffects(firstPlayer, true);
                        }

                        foreach (Action a in opponent.actions)
                        {
                            a.resetEffects(firstPlayer, true);
                        }
                        destroyAction.resetEffects(firstPlayer, true);
                        opponent.destroyAction.resetEffects(firstPlayer, true);
                        damageAction.resetEffects(firstPlayer, true);
                        opponent.damageAction.resetEffects(firstPlayer, true);
                        drawDestinyAction.resetEffects(firstPlayer, true);
                        opponent.drawDestinyAction.resetEffects(firstPlayer, true);

                        timeConsumed = false;
                        pass(false);
                    }

                    else
                    {
                        bool hasToDoAnAction = false;
                        unsetAllCards();

                        discardPile.enforceOrganize();

                        // During the AI's own combat, a battle location where either side has no
                        // units aborts the battle before anything else is checked. Combat steps
                        // NONE and REGROUPSTEP skip this test.
                        bool abortBattle = false;
                        if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN &&
                            TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN
                            && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE
                            && TurnHelper.combatStep != TurnHelper.CombatStep.NONE &&
                            TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP)
                        {
                            foreach (Location l in table.locations)
                            {
                                if (l.battleHere)
                                {
                                    if (l.unitsHerePlayer1.Count == 0 || l.unitsHerePlayer2.Count == 0)
                                    {
                                        abortBattle = true;
                                    }
                                }
                            }
                        }

                        if (abortBattle)
                        {
                            TurnHelper.abortBattle();
                        }

                        // Candidate cards in priority order, because checkActions performs the
                        // first acceptable action it finds while scanning cards in the outer loop.
                        // The order is own cards in play, then the tops of the resource pile, main
                        // deck and consumed pile, then the opponent's cards in play, the hand, the
                        // shown cards and the sources of stacked actions.
                        List<Card> allCards = new List<Card>();
                        allCards.AddRange(cardsInPlay);

                        if (resourcePile.Count > 0)
                        {
                            allCards.Add(resourcePile.Top());
                        }

                        if (mainDeck.Count > 0)
                        {
                            allCards.Add(mainDeck.Top());
                        }

                        if (consumedPile.Count > 0)
                        {
                            allCards.Add(consumedPile.Top());
                        }

                        allCards.AddRange(opponent.cardsInPlay);
                        allCards.AddRange(hand);
                        allCards.AddRange(showCards);

                        foreach (Action a in stack.actions)
                        {
                            if (a.source != null)
                            {
                                allCards.Add(a.source);
                            }
                        }


                        // A pending target request is served by checkTargets instead of starting a
                        // new action.
                        if (actionWaitingForTarget != null)
                        {
                            hasToDoAnAction = checkTargets(allCards);
                        }
                        else
                        {
                            hasToDoAnAction = checkActions(allCards);
                        }

                        // The AI passes on its own only when nothing was done, the timer is not
                        // active, it holds both turn and initiative, the tutorial is off, and
                        // combat is not in the fate, attrition, force, loss or regroup step. In
                        // those steps it does not auto-pass.
                        if (!hasToDoAnAction && !timerActivated && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN &&
                                TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP
                                && TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP
                                && TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP
                                && TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP
                               && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP
                               && !BattleTutorial.tutorialEnabled)
                        {
                            Debug.Log("Second player passes automatically");
                            // Keeps the pass button from being re-enabled after this automatic
                            // pass.
                            setPassButtonActivatedBelow = false;
                            pass(false);
                        }
                    }

                    if (setPassButtonActivatedBelow)
                    {
                        setPassButtonActivated(true);
                    }
                }
            }
        }
    } //player update
     

    /// <summary>
    /// Scans every candidate card against every action in list order, performs the first pair that
    /// passes both the action's own check and the heuristics below, and returns true. Cards form
    /// the outer loop, so an earlier card beats a later one. Every performing path returns at once,
    /// so reaching the end returns false.
    /// </summary>
    protected override bool checkActions(System.Collections.Generic.List<Card> allCards)
    {
        bool holdAction = false;


        foreach (Card c in allCards)
        {
            int i = 0;
            foreach (Action a in actions)
            {
                if (a.check(c))
                {
                    // Battle destiny, attrition, battle power, casualties and end battle are
                    // performed as soon as their check passes, with no extra condition.
                    if (a == drawBattleDestinyAction)
                    {
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == sufferAttritionAction)
                    {
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == battlePowerAction)
                    {
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == sufferCasualtiesAction)
                    {
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }

                    else if (a == endBattleAction)
                    {
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == activationAction)
                    {
                        holdAction = true;
                        // Activates with all pool tokens, capped at one below the main deck size.
                        // Example: 5 tokens and 3 cards in the deck give 2.
                        int poolTokenAmount = getTotalPoolToken();
                        if (poolTokenAmount >= mainDeck.Count)
                        {
                            poolTokenAmount = mainDeck.Count - 1;
                        }
                        activationAction.perform(poolTokenAmount);
                        return true;
                    }
                    else if (a == playInterruptAction)
                    {
                        // Interrupts and drains also set timerStopped before performing,
                        // unconditionally once checked.
                        timerStopped = true;
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == drainAction)
                    {
                        timerStopped = true;
                        holdAction = true;
                        a.perform(c);
                        return true;
                    }
                    else if (a == battleAction)
                    {
                        // The battle candidate card is cast to Location, and force and skill are
                        // summed for each side there.
                        Location b = (Location)c;

                        int myForce = 0;
                        int mySkill = 0;
                        int theirForce = 0;
                        int theirSkill = 0;

                        foreach (Unit u in b.getUnitsPlayer(firstPlayer))
                        {
                            myForce += u.force;
                            mySkill += u.skill;
                        }

                        foreach (Unit u in b.getUnitsPlayer(!firstPlayer))
                        {
                            theirForce += u.force;
                            theirSkill += u.skill;
                        }

                        // A battle starts in three cases: own force at least equal and own skill 4
                        // or more; strictly more force while neither side reaches skill 4; or
                        // force above the opponent's plus 5. Example: own force 7 and skill 2
                        // against force 1 and skill 5 fails the first two cases, but 7 > 6 passes
                        // the third.
                        if (myForce >= theirForce && mySkill >= 4)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                        else if (myForce > theirForce && mySkill < 4 && theirSkill < 4)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                        else if (myForce > theirForce + 5)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                    }
                    else if (a == drawAction)
                    {
                        // Draws only while the resource pile holds more than one card.
                        if (resourcePile.Count > 1)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                    } 
                    else if (a == addPoolCardAction)
                    {
                        // Adds a pool card only with more than two cards in hand and fewer than
                        // nine pool tokens.
                        if (hand.Count() > 2 && getTotalPoolToken() < 9)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                    }
                    else if (a == deployAction)
                    {
                        // Gear is deployed whenever the action allows it; units take the branch
                        // below.
                        if (c.type == Card.Type.GEAR)
                        {
                            holdAction = true;
                            a.perform(c);
                            return true;
                        }
                        else
                        {
                            // Only units with skill below 4 are deployed here. Stronger units fall
                            // through, leaving this card to the remaining actions and cards.
                            Unit u = (Unit)c;

                            if (u.skill < 4)
                            {
                                bool hasUnitsInPlay = false;
                                foreach (Card tableCard in cardsInPlay)
                                {
                                    if (tableCard.type == Card.Type.UNIT)
                                    {
                                        hasUnitsInPlay = true;
                                        break;
                                    }
                                }

                                // Among locations matching the unit's subtype (AIR units to AIR
                                // locations, all others to GROUND), picks the one where own units
                                // have the smallest positive skill total, starting from a bound of
                                // 1000. Example: GROUND totals 0, 3 and 2 pick the location with
                                // 2, since a total of 0 is excluded.
                                Location chosenOne = null;
                                int pow = 1000;

                                if (hasUnitsInPlay)
                                {
                                    if (u.subType == Card.SubType.AIR)
                                    {
                                        foreach (Location l in tableLocations)
                                        {
                                            if (l.subType == Card.SubType.AIR)
                                            {
                                                int myPowerHere = 0;
                                                foreach (Unit ul in l.getUnitsPlayer(firstPlayer)){
                                                    myPowerHere += ul.skill;
                                                }

                                                if (myPowerHere > 0 && myPowerHere < pow)
                                                {
                                                    pow = myPowerHere;
                                                    chosenOne = l;
                                                }
                                               
                                            }
                                        }

                                    }
                                    else
                                    {
                                        foreach (Location l in tableLocations)
                                        {
                                            if (l.subType == Card.SubType.GROUND)
                                            {
                                                int myPowerHere = 0;
                                                foreach (Unit ul in l.getUnitsPlayer(firstPlayer))
                                                {
                                                    myPowerHere += ul.skill;
                                                }

                                                if (myPowerHere > 0 && myPowerHere < pow)
                                                {
                                                    pow = myPowerHere;
                                                    chosenOne = l;
                                                }
                                                
                                             
                                            }
                                        }
                                    }
                                }

                                


                                // The chosen location is stored for the target step in
                                // PlayerUpdate, which runs once the deploy action waits for a
                                // target.
                                if (chosenOne != null)
                                {
                                    areaToDeploy = chosenOne;
                                    holdAction = true;
                                    a.perform(c);
                                    return true;
                                   
                                }
                                else
                                {
                                    // With no own unit in play, or no matching location holding
                                    // own units, one of three fixed table slots is picked. Integer
                                    // Random.Range excludes its upper bound, so randomLocation is
                                    // 1, 2 or 3. AIR units use slots 0, 3 and 4, and others use 1,
                                    // 2 and 5.
                                    int randomLocation = Random.Range(1, 4);

                                    if (u.subType == Card.SubType.AIR)
                                    {
                                        if (randomLocation == 1)
                                        {
                                            areaToDeploy = tableLocations[0];
                                        }
                                        if (randomLocation == 2)
                                        {
                                            areaToDeploy = tableLocations[3];
                                        }
                                        if (randomLocation == 3)
                                        {
                                            areaToDeploy = tableLocations[4];
                                        }
                                    }
                                    else
                                    {
                                        if (randomLocation == 1)
                                        {

                                            areaToDeploy = tableLocations[1];
                                        }
                                        if (randomLocation == 2)
                                        {
                                            areaToDeploy = tableLocations[2];
                                        }
                                        if (randomLocation == 3)
                                        {
                                            areaToDeploy = tableLocations[5];
                                        }
                                    }

                                    holdAction = true;
                                    a.perform(c);
                                    return true;
                                }
                            }
                        }
                    } 
                }
                i++;
            }
        }

        return holdAction;
     
    }
}
