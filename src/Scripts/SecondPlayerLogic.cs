/*
 * Runs the second player's side of a card game each frame, for a human, a negotiation AI or a
 * scripted AI, depending on GameHelper settings. Awake picks the AI helper and its deck name, and
 * PlayerUpdate sends each frame to one of three update routines. Each routine first runs a setup
 * sequence gated by initialActionsPerformed: load the deck, shuffle it, then draw up to eight
 * cards. After setup, a routine does nothing while either player is invoking or the stack is
 * resolving. Otherwise it carries out any pending pass, or, when
 * TurnHelper.player2LogicHasToBeUpdated is raised, resets effects and card state, reapplies
 * ongoing effects and handles whichever initiative the second player holds. The three check
 * methods scan a shared list of candidate cards: mandatory combat steps run at once, other legal
 * actions are either marked for selection or, on the AI paths, chosen by fixed rules.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SecondPlayerLogic : SmartPlayer
{
    public bool updateDebug;
    /// <summary>
    /// Lights that UpdateDeckLights switches between intensity 5 and 0 to highlight the reserve
    /// deck; activeLights does the same for the resource pile.
    /// </summary>
    public List<Light> reserveLights = new List<Light>();
    public List<Light> activeLights = new List<Light>();
    /// <summary>
    /// AIcheckActions writes the chosen location here just before it calls deployAction.perform for
    /// a unit; gear deployments leave it unchanged.
    /// </summary>
    public Card areaToDeploy;
    /// <summary>
    /// In NegotiationPlayerUpdate, setting this forces one reevaluation even when
    /// TurnHelper.player2LogicHasToBeUpdated is false; that pass clears it again.
    /// </summary>
    public bool debug;

    public int MIN_SKILL;
    /// <summary>
    /// Used only by checkNegotiationActions to cap the activation amount. With 5 cards in the main
    /// deck, 7 pool tokens and this set to 1, the pool value becomes 5 - 1 = 4.
    /// </summary>
    public int N_MIN_MAIN = 1;
    public int N_CONQUER_GROUND = 1;
    public int N_CONQUER_AIR = 1;
    public int MIN_FORCE = 3;
    public int MIN_ARMOR = 3;
    public int N_EXPAND = 3;
    public int DIFF = 2;
    public int N_POOL = 8;
    public int N_MIN_HAND = 6;

    /// <summary>
    /// Name of the text asset under Resources/Presets that the AI update paths load as this
    /// player's deck; the chosen AI helper supplies it in Awake.
    /// </summary>
    string deckName;

    /// <summary>
    /// Scripted helper (TrainerAI or AutomatonAI) that AIPlayerUpdate asks to choose, pick targets
    /// and trigger abilities; it stays null for the negotiation type and for unlisted AI types.
    /// </summary>
    AIScript AIscript;
    /// <summary>
    /// Helper for the negotiation path, created only when the AI type is NEGOTIATION; its
    /// targeting, triggering and selecting calls are wrapped in try blocks with fallbacks.
    /// </summary>
    NegotiationAI negotiationAI;

    /// <summary>
    /// Unity calls Awake once when the object loads, before any frame update, so the AI helper and
    /// deck flags are in place before PlayerUpdate first runs.
    /// </summary>
    private void Awake()
    {
        // The network manager is looked up under the root "/Table" object only when it has not
        // already been assigned.
        if (networkmanagergame == null)
        {
            networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
        }
        
        // On a non-master client the component disables itself, so Unity stops calling its
        // per-frame methods there.
        if (networkmanagergame.isNonMasterClientInRoom())
        {
            enabled = false;
        }

        // Each recognised AI type requests a deck load and takes the deck name from its helper.
        // Any other type only logs, leaving hasToLoadDeck and deckName unchanged.
        if (GameHelper.usingAI)
        {
            switch (GameHelper.aiPlayer)
            {
                case GameHelper.AIType.TRAINER:
                    hasToLoadDeck = true;
                    AIscript = new TrainerAI(this);
                    deckName = AIscript.getDeckScript();
                    break;

                case GameHelper.AIType.AUTOMATON:
                    hasToLoadDeck = true;
                    AIscript = new AutomatonAI(this);
                    deckName = AIscript.getDeckScript();
                    break;

                case GameHelper.AIType.NEGOTIATION:
                    hasToLoadDeck = true;
                    negotiationAI = new NegotiationAI(this);

                    // Only the negotiation setup changes the showCards pile, marking it
                    // network-synchronized while switching off its network communication.
                    showCards.networkSynchronized = true;
                    showCards.networkCommunication = false;

                    deckName = negotiationAI.getDeckScript();

                    break;

                default:
                    Debug.Log("No AI script attached at SecondPlayer");
                    break;
            }
        }

        // Multiplayer games also request a deck load, even when no AI is in use.
        if (GameHelper.gameType == GameHelper.GameType.MULTIPLAYER)
        {
            hasToLoadDeck = true;
        }
    }

    /// <summary>
    /// The override sends the frame to the human routine when no AI is in use, to the negotiation
    /// routine for the NEGOTIATION type, and to AIPlayerUpdate for every other AI type.
    /// </summary>
    public override void PlayerUpdate()
    {
        if (!GameHelper.usingAI)
        {
            HumanPlayerUpdate();
        }
        else
        {
            switch (GameHelper.aiPlayer)
            {
                case GameHelper.AIType.NEGOTIATION:
                    NegotiationPlayerUpdate();
                    break;

                default:
                    AIPlayerUpdate();
                    break;
            }
        }
    }

    /// <summary>
    /// Per-frame logic used when the second player is not an AI. It runs the setup sequence until
    /// initialActionsPerformed is set, then reacts to passes and update requests from TurnHelper.
    /// </summary>
    private void HumanPlayerUpdate()
    {
        // The stop-timer button is polled every frame; its state later blocks the automatic pass.
        timerActivated = stopTimerButton.getActivation();

        // The win condition is checked every frame, during setup as well as during play.
        if (winGameAction != null)
        {
            if (winGameAction.check(null))
            {
                winGameAction.perform();
            }
        }

        if (!initialActionsPerformed)
        {
            bool areAllAnimationsFinished = false;


            // Setup waits until both players' piles, hands and the table locations report ready,
            // unless the table was built from a text asset (a non-empty textAssetName), in which
            // case it proceeds at once.
            if (((discardPile.ready && mainDeck.ready && hand.ready && tableLocations.ready &&
                consumedPile.ready && opponent.hand.ready && opponent.discardPile.ready &&
                opponent.mainDeck.ready && opponent.consumedPile.ready) || table.textAssetName != string.Empty))
            {
                areAllAnimationsFinished = true;
            }

            if (areAllAnimationsFinished)
            {
                // Preset and challenge games, and an unset game type (the enum's default value),
                // skip deck handling and are marked as set up straight away.
                if (GameHelper.gameType == GameHelper.GameType.PRESET || GameHelper.gameType == GameHelper.GameType.CHALLENGE || GameHelper.gameType == default(GameHelper.GameType))
                {
                    initialActionsPerformed = true;
                }
                else if (table != null && hasToLoadDeck) // The player can have deck hardcoded in the table
                {
                    // Loading waits for the other player's deck content to reach UserData; while
                    // that string is empty, this branch runs again on every frame without
                    // progressing.
                    if (UserData.otherPlayerDeckContent != string.Empty)
                    {
                        LoadDeck(UserData.otherPlayerDeckContent);
                        hasToLoadDeck = false;
                        hasToShuffleDeck = true;
                    }
                }
                else if (hasToShuffleDeck)
                {
                    // Unlike the two AI routines, this branch does not set hasToDrawHand, so the
                    // hand is only drawn here if that flag was already set elsewhere.
                    if (shuffleDeck)
                        mainDeck.shuffle();

                    hasToShuffleDeck = false;
                    // enforceOrganize is called whether or not the shuffle happened.
                    mainDeck.enforceOrganize();
                }
                else if (hasToDrawHand)
                {
                    // Cards are drawn one at a time until the hand holds eight. The timer grows by
                    // 0.1 × deltaTime per frame, and a card is drawn once it reaches 0.02, roughly
                    // every 0.2 seconds of frame time. At 60 fps (deltaTime ≈ 0.0167) that is
                    // about 12 frames per card.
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
                        hasToDrawHand = false;
                        initialActionsPerformed = true;
                    }
                }
            }
        }
        else
        {
            // Nothing is evaluated while either player is invoking or the stack is resolving, so
            // decisions never see a half-finished resolution.
            if (!invoking && !opponent.invoking && !Stack.resolveStack)
            {
                // Passes requested earlier are carried out here once play is idle; the argument is
                // true when the initiative is kept.
                if (iHaveToPassKeepingInitiative)
                {
                    actualPass(true);
                }
                else if (iHaveToPassNotKeepingInitiative)
                {
                    actualPass(false);
                }
                else
                {
                    //If it's the first player's turn, and is on the production phase, the second player passes the initiative if he doesn't have one
                    if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the pool phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.POOLPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the draw phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }

                    //In these cases the player has to be updated
                    else if (TurnHelper.player2LogicHasToBeUpdated)
                    {
                        // Stays true unless the automatic pass below fires; in that case the pass
                        // button is left disabled.
                        bool setToTrue = true;

                        // The pass button stays off during the whole reevaluation and is turned
                        // back on at the end if setToTrue is still true.
                        setPassButtonActivated(false);

                        // The request flag is cleared before any work starts, so each raise leads
                        // to exactly one reevaluation.
                        TurnHelper.player2LogicHasToBeUpdated = false;

                        unsetSelectableCards();
                        unsetTargeteableCards();

                        // Only idle actions (not stacked, performing, triggered, resolving or
                        // waiting for a choice) are fully reset, so actions still in progress keep
                        // their state. Every action's effects are reset; the second argument is
                        // false here and true only in the end-turn branch.
                        foreach (Action a in actions)
                        {
                            if (!a.isStacked() && !a.isPerforming() && !a.hasTriggeredSomething() && !a.isResolving() && !a.waitingForChoosing)
                            {
                                a.reset();
                            }
                            a.resetEffects(firstPlayer, false);
                        }

                        // The opponent's actions and both players' single-purpose actions
                        // (destroy, damage, destiny, combat win, ability activation) get the same
                        // effect reset. That way every modifier is rebuilt from scratch below.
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

                        winCombatAction.resetEffects(firstPlayer, false);
                        opponent.winCombatAction.resetEffects(firstPlayer, false);

                        activateAbilityAction.resetEffects(firstPlayer, false);
                        opponent.activateAbilityAction.resetEffects(firstPlayer, false);

                        // Check if the abilities are active and are producing ongoing effects on cards
                        foreach (Card c in cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }
                        foreach (Card c in opponent.cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }

                        // The index only moves on when resolving a card left the in-play count
                        // unchanged. If a card's effect removes it, the next card slides into the
                        // same index and is handled next. For example, with 3 cards, if card 1
                        // leaves play, i stays 1 and now points at the former card 2. The removed
                        // card does not get attachTriggers.
                        int i = 0;
                        while (i < cardsInPlay.Count)
                        {
                            int initialCount = cardsInPlay.Count;

                            Card c = cardsInPlay[i];

                            c.resolveOngoingEffects();

                            if (initialCount == cardsInPlay.Count)
                            {
                                c.attachTriggers();
                                i++;
                            }
                        }

                        // Card state is refreshed after ongoing effects and triggers are in place,
                        // so the initiative branches below see current values.
                        updateCards();

                        //Player chooses card to discard
                        if (TurnHelper.chooseInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                        }
                        //Select target
                        else if (TurnHelper.targetInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            List<Card> allCards = new List<Card>();

                            allCards.AddRange(cardsInPlay);

                            if (resourcePile.Count > 0)
                                allCards.Add(resourcePile.Top());

                            if (mainDeck.Count > 0)
                                allCards.Add(mainDeck.Top());

                            if (consumedPile.Count > 0)
                                allCards.Add(consumedPile.Top());
                            
                            allCards.AddRange(opponent.cardsInPlay);

                            allCards.AddRange(hand);

                            allCards.AddRange(showCards);

                            foreach (Action stackAction in stack.actions)
                            {
                                if (stackAction.source != null)
                                {
                                    allCards.Add(stackAction.source);
                                }
                            }

                            checkTargets(allCards);
                        }
                        //Player chooses card to discard
                        else if (TurnHelper.discardInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            loseEnergyAction.perform();
                        }
                        else if (TurnHelper.triggerInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            unsetTargeteableCards();
                        }
                        else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            recycle();

                            activationActionPerformed = false;
                            addPoolCardAction.cardAdded = false;

                            foreach (Card card in cardsInPlay)
                                card.reset(true, firstPlayer);

                            foreach (Card card in opponent.cardsInPlay)
                                card.reset(true, firstPlayer);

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

                            winCombatAction.resetEffects(firstPlayer, true);
                            opponent.winCombatAction.resetEffects(firstPlayer, true);

                            activateAbilityAction.resetEffects(firstPlayer, true);
                            opponent.activateAbilityAction.resetEffects(firstPlayer, true);

                            timeConsumed = false;

                            pass(false);
                        }
                        else
                        {
                            bool actionAvaialable = false;

                            // All card highlights are cleared before recomputing, and the discard
                            // pile is laid out again.
                            unsetAllCards();

                            discardPile.enforceOrganize();

                            /* In case of combat, the system will check if any player is not on a battle location,
                             * in that case abort the battle. */
                            bool abortBattle = false;

                            // The abort check runs only on this player's own turn with the
                            // initiative, in a combat step other than NONE or REGROUPSTEP. Any
                            // battle location where either side has no units left triggers
                            // TurnHelper.abortBattle.
                            if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP)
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

                            List<Card> allCards = new List<Card>();

                            allCards.AddRange(cardsInPlay);

                            if (resourcePile.Count > 0)
                                allCards.Add(resourcePile.Top());

                            if (mainDeck.Count > 0)
                                allCards.Add(mainDeck.Top());

                            if (consumedPile.Count > 0)
                                allCards.Add(consumedPile.Top());

                            allCards.AddRange(opponent.cardsInPlay);

                            allCards.AddRange(hand);

                            allCards.AddRange(showCards);

                            foreach (Action stackAction in stack.actions)
                            {
                                if (stackAction.source != null)
                                {
                                    allCards.Add(stackAction.source);
                                }
                            }

                            // While an action is waiting for a target, only targets are
                            // highlighted; otherwise checkActions marks selectable cards or
                            // performs mandatory steps.
                            if (actionWaitingForTarget != null)
                            {
                                actionAvaialable = checkTargets(allCards);
                            }
                            else
                            {
                                actionAvaialable = checkActions(allCards);
                            }

                            // An automatic pass happens only if all of these hold: nothing is
                            // available, the timer button is off, it is this player's turn with
                            // the initiative, the combat step is not one of the listed mandatory
                            // steps, and the tutorial is off.
                            if (!actionAvaialable)
                            {
                                if (!timerActivated)
                                {
                                    if (TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP &&
                                        !BattleTutorial.tutorialEnabled)
                                    {
                                        Debug.Log("Second player passes automatically");
                                        setToTrue = false;
                                        pass(false);
                                    }
                                }
                            }

                        }

                        if (setToTrue)
                        {
                            setPassButtonActivated(true);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// The candidate list is built in this order: own cards in play; the top card of the resource,
    /// main and consumed piles (each only if the pile is non-empty); the opponent's cards in play;
    /// the hand; showCards; and the source card of each stacked action. There is no deduplication,
    /// so a card in play that is also a stack source appears twice.
    /// </summary>
    private List<Card> getAllCards()
    {
        List<Card> allCards = new List<Card>();

        allCards.AddRange(cardsInPlay);

        if (resourcePile.Count > 0)
            allCards.Add(resourcePile.Top());

        if (mainDeck.Count > 0)
            allCards.Add(mainDeck.Top());

        if (consumedPile.Count > 0)
            allCards.Add(consumedPile.Top());

        allCards.AddRange(opponent.cardsInPlay);

        allCards.AddRange(hand);

        allCards.AddRange(showCards);

        foreach (Action stackAction in stack.actions)
        {
            if (stackAction.source != null)
            {
                allCards.Add(stackAction.source);
            }
        }

        return allCards;
    }
    
    /// <summary>
    /// Per-frame logic for the negotiation AI. It follows the human routine but loads its deck from
    /// Resources and hands targeting, triggering and selection to negotiationAI, with random or
    /// pass fallbacks when those calls throw.
    /// </summary>
    private void NegotiationPlayerUpdate()
    {
        timerActivated = stopTimerButton.getActivation();

        // Unlike the other routines, the win condition is checked only after setup is finished.
        if (initialActionsPerformed && winGameAction != null)
        {
            if (winGameAction.check(null))
            {
                winGameAction.perform();
            }
        }

        // In challenge games the setup block is skipped entirely, and the turn logic in the else
        // branch runs from the first frame.
        if (!initialActionsPerformed && GameHelper.gameType != GameHelper.GameType.CHALLENGE)
        {
            bool areAllAnimationsFinished = false;

            // This routine is only reached when usingAI is true, so the readiness test passes at
            // once and setup does not wait for the pile animations.
            if (((discardPile.ready && mainDeck.ready && hand.ready && tableLocations.ready &&
                consumedPile.ready && opponent.hand.ready && opponent.discardPile.ready &&
                opponent.mainDeck.ready && opponent.consumedPile.ready) || (table.textAssetName != string.Empty || GameHelper.usingAI)))
            {
                areAllAnimationsFinished = true;
            }

            if (areAllAnimationsFinished)
            {
                // Preset and skirmish games are marked as set up without loading a deck.
                if (GameHelper.gameType == GameHelper.GameType.PRESET || GameHelper.gameType == GameHelper.GameType.SKIRMISH)
                {
                    initialActionsPerformed = true;
                }
                else
                {
                    if (hasToLoadDeck)
                    {
                        // The asset path is "Presets/" plus deckName; a deckName of "Alpha" loads
                        // the text asset at Resources/Presets/Alpha. If no such asset exists,
                        // Resources.Load returns null and reading its text throws.
                        TextAsset deckText = (TextAsset)Resources.Load("Presets/" + deckName);

                        LoadDeck(deckText.text);

                        hasToLoadDeck = false;
                        hasToShuffleDeck = true;
                    }
                    else if (hasToShuffleDeck)
                    {
                        // The shuffle raises hasToDrawHand, so the next frames draw the opening
                        // hand.
                        if (shuffleDeck)
                            mainDeck.shuffle();

                        hasToShuffleDeck = false;
                        hasToDrawHand = true;
                    }
                    else if (hasToDrawHand)
                    {
                        // The draw pacing works as in the human routine: one card about every 0.2
                        // seconds of frame time, until eight cards are in hand.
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
                            hasToDrawHand = false;
                            initialActionsPerformed = true;
                        }
                    }
                }
            }
        }
        else
        {
            if (!invoking && !opponent.invoking && !Stack.resolveStack)
            {
                if (iHaveToPassKeepingInitiative)
                {
                    actualPass(true);
                }
                else if (iHaveToPassNotKeepingInitiative)
                {
                    actualPass(false);
                }
                else
                {
                    //If it's the first player's turn, and is on the production phase, the second player passes the initiative if he doesn't have one
                    if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the pool phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.POOLPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the draw phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //In these cases the player has to be updated
                    else if (TurnHelper.player2LogicHasToBeUpdated || debug)
                    {
                        debug = false;

                        // Cleared first so that one request produces one reevaluation; this path
                        // does not disable the pass button beforehand.
                        TurnHelper.player2LogicHasToBeUpdated = false;

                        unsetSelectableCards();
                        unsetTargeteableCards();

                        foreach (Action a in actions)
                        {
                            if (!a.isStacked() && !a.isPerforming() && !a.hasTriggeredSomething() && !a.isResolving() && !a.waitingForChoosing)
                            {
                                a.reset();
                            }
                            a.resetEffects(firstPlayer, false);
                        }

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

                        winCombatAction.resetEffects(firstPlayer, false);
                        opponent.winCombatAction.resetEffects(firstPlayer, false);

                        activateAbilityAction.resetEffects(firstPlayer, false);
                        opponent.activateAbilityAction.resetEffects(firstPlayer, false);

                        // Check if the abilities are active and are producing ongoing effects on cards
                        foreach (Card c in cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }
                        foreach (Card c in opponent.cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }

                        int i = 0;
                        while (i < cardsInPlay.Count)
                        {
                            int initialCount = cardsInPlay.Count;

                            Card c = cardsInPlay[i];

                            c.resolveOngoingEffects();

                            if (initialCount == cardsInPlay.Count)
                            {
                                c.attachTriggers();
                                i++;
                            }
                        }

                        updateCards();

                        //Player chooses card to discard
                        if (TurnHelper.chooseInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                        }
                        //Select target
                        else if (TurnHelper.targetInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            // checkTargets runs before the AI call so the legal targets are
                            // already marked when negotiationAI.targeting looks at the list.
                            List<Card> allCards = getAllCards();

                            checkTargets(allCards);

                            // Check if we can target
                            try
                            {
                                negotiationAI.targeting(allCards);
                            }
                            catch
                            {
                                // If the AI call throws, a target is picked at random among the
                                // cards flagged clientCanBeTargeted. Random.Range with integers
                                // excludes its upper bound, so the index falls between 0 and Count
                                // - 1.
                                List<Card> selectionableCards = new List<Card>();

                                foreach (Card c in allCards)
                                {
                                    if (c.clientCanBeTargeted)
                                    {
                                        selectionableCards.Add(c);
                                    }
                                }

                                int cardInList = UnityEngine.Random.Range(0, selectionableCards.Count);

                                Card card = selectionableCards[cardInList];

                                getActionWaitingForTarget().setTarget(card);
                            }
                        }
                        //Player chooses card to discard
                        else if (TurnHelper.discardInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            loseEnergyAction.perform();
                        }
                        else if (TurnHelper.triggerInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            unsetTargeteableCards();

                            // The usual candidate list is extended with the whole discard pile
                            // before trigger choices are made.
                            List<Card> allCards = getAllCards();
                            allCards.AddRange(discardPile.cards); // a destroyed unit triggers from the lost pile

                            try
                            {
                                negotiationAI.triggering(allCards);
                            }
                            catch
                            {
                                // If the AI call throws while the pass button is active, every
                                // remaining trigger is dropped (triggersLeft = 0, triggers unset)
                                // and the player passes while keeping the initiative.
                                if (getPassButtonActivated())
                                {
                                    triggersLeft = 0;
                                    unsetTriggers(firstPlayer);
                                    pass(true);
                                }
                                else
                                {
                                    // Otherwise a random card flagged clientCanBeTriggered is
                                    // chosen. The timer is stopped, the card's triggerable flag is
                                    // cleared before a new TriggerAbilityAction performs it, and
                                    // the same card is therefore not offered again.
                                    List<Card> selectionableCards = new List<Card>();

                                    foreach (Card c in allCards)
                                    {
                                        if (c.clientCanBeTriggered)
                                        {
                                            selectionableCards.Add(c);
                                        }
                                    }

                                    int cardInList = UnityEngine.Random.Range(0, selectionableCards.Count);

                                    Card card = selectionableCards[cardInList];

                                    timerStopped = true;
                                    TriggerAbilityAction triggerAbilityAction = new TriggerAbilityAction(this);
                                    card.setCanBeTriggered(false, firstPlayer);
                                    triggerAbilityAction.perform(card);
                                }
                            }
                        }
                        else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            // The end-turn cleanup matches the human routine: recycle, clear
                            // per-turn flags, full resets for both sides, then pass without
                            // keeping the initiative.
                            recycle();

                            activationActionPerformed = false;
                            addPoolCardAction.cardAdded = false;

                            foreach (Card card in cardsInPlay)
                                card.reset(true, firstPlayer);

                            foreach (Card card in opponent.cardsInPlay)
                                card.reset(true, firstPlayer);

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

                            winCombatAction.resetEffects(firstPlayer, true);
                            opponent.winCombatAction.resetEffects(firstPlayer, true);

                            activateAbilityAction.resetEffects(firstPlayer, true);
                            opponent.activateAbilityAction.resetEffects(firstPlayer, true);

                            timeConsumed = false;

                            pass(false);
                        }
                        else
                        {
                            bool actionAvaialable = false;

                            unsetAllCards();

                            // Highlights are cleared and the discard pile is laid out again before
                            // actions are recomputed.
                            discardPile.enforceOrganize();

                            /* In case of combat, the system will check if any player is not on a battle location,
                             * in that case abort the battle. */
                            bool abortBattle = false;

                            // The abort-battle check has the same conditions as in the human
                            // routine: own turn, own initiative, an active combat step other than
                            // regroup, and a battle location missing units on either side.
                            if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP)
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

                            // The negotiation path builds its candidates with getAllCards instead
                            // of assembling the list inline.
                            List<Card> allCards = getAllCards();

                            if (actionWaitingForTarget != null)
                            {
                                actionAvaialable = checkTargets(allCards);
                            }
                            else
                            {
                                // checkNegotiationActions may itself perform a mandatory step or
                                // an activation, or pass on an interrupt, before returning.
                                actionAvaialable = checkNegotiationActions(allCards);
                            }


                            if (TurnHelper.combatStep == default(TurnHelper.CombatStep))
                            {
                                Debug.Log("lolazo");
                            }


                            // The automatic pass uses the same conditions as the human routine,
                            // combined into a single test.
                            if (!actionAvaialable && !timerActivated &&
                                TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN &&
                                TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP &&
                                TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP &&
                                TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP &&
                                TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP &&
                                TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP &&
                                !BattleTutorial.tutorialEnabled)
                            {
                                Debug.Log("Second player passes automatically");
                                pass(false);
                            }
                            else
                            {
                                // Load a selection to the negotiation AI and evaluate the situation
                                setPassButtonActivated(true);
                                try
                                {
                                    negotiationAI.selecting(allCards);
                                }
                                catch
                                {
                                    pass(false);
                                }
                            }

                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Marks every card the waiting action accepts as a target and reports whether at least one was
    /// found. It needs actionWaitingForTarget to be set; the target-initiative branches call it
    /// without checking for null.
    /// </summary>
    protected bool checkTargets(List<Card> allCards)
    {
        bool actionAvaialable = false;

        foreach (Card thisCard in allCards)
        {
            if (actionWaitingForTarget.checkTarget(thisCard))
            {
                thisCard.setCanBeTargeted(true, firstPlayer);
                actionAvaialable = true;
            }
        }

        return actionAvaialable;
    }

    /// <summary>
    /// Used by the human routine. For each candidate card, the player's actions are tried in list
    /// order. The first legal mandatory one (battle destiny, attrition, battle power, casualties,
    /// end battle or activation) is performed at once and ends the whole scan with true. Any other
    /// legal action is recorded on the card by its index in actions, and the card is marked
    /// selectable.
    /// </summary>
    protected virtual bool checkActions(List<Card> allCards)
    {
        bool actionAvaialable = false;

        foreach (Card thisCard in allCards)
        {
            // n tracks the action's position in actions and grows for every action, legal or not,
            // so the index stored on the card matches the list.
            int n = 0;

            foreach (Action a in actions)
            {
                if (a.check(thisCard))
                {
                    if (a == drawBattleDestinyAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferAttritionAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == battlePowerAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferCasualtiesAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == endBattleAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == activationAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else
                    {
                        thisCard.addApplicableAction(n, firstPlayer);
                        actionAvaialable = true;
                        thisCard.setCanBeSelected(true, firstPlayer);
                    }
                }

                n++;
            }

            // Each activated ability gets a fresh ActivateAbilityAction stored in the shared
            // activateAbilityAction field, so after the scan that field holds the action for the
            // last ability checked. Legal abilities are recorded on the card by their position in
            // activatedAbilities.
            int activatedAbilityIndex = 0;

            foreach (ActivatedAbility activatedAbility in thisCard.activatedAbilities)
            {
                activateAbilityAction = new ActivateAbilityAction(this);

                activateAbilityAction.setAbility(activatedAbility);

                if (activateAbilityAction.check(thisCard))
                {
                    thisCard.setCanBeSelected(true, firstPlayer);
                    actionAvaialable = true;
                    thisCard.addActivableAbility(activatedAbilityIndex, firstPlayer);
                }

                activatedAbilityIndex++;
            }

        }

        return actionAvaialable;
    }

    /// <summary>
    /// Fills showCards with only the given cards that are neither in play nor in hand, after
    /// clearing the pile. Passing a card in play, a card in hand and a deck card leaves only the
    /// deck card shown.
    /// </summary>
    public void showCardsToSelect(IList<Card> cards)
    {
        showCards.Clear();

        foreach (Card card in cards)
        {
            if (!card.isInPlay && !hand.Contains(card))
            {
                showCards.Add(card);
            }
        }
    }

    /// <summary>
    /// Reserve lights go dark once the activation action has been performed. They light up during
    /// the first player's production phase while the main deck is not empty, and otherwise keep
    /// their current intensity. Active lights are lit only during the first player's draw phase
    /// while the resource pile has cards, and are dark at all other times.
    /// </summary>
    private void UpdateDeckLights()
    {
        if (activationActionPerformed)
        {
            for (int i = 0; i < reserveLights.Count; ++i)
            {
                reserveLights[i].intensity = 0.0f;
            }
        }
        else
        {
            if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && mainDeck.Count > 0)
            {
                for (int i = 0; i < reserveLights.Count; ++i)
                {
                    reserveLights[i].intensity = 5.0f;
                }
            }
        }

        if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && resourcePile.Count > 0 && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN)
        {
            for (int i = 0; i < activeLights.Count; ++i)
            {
                activeLights[i].intensity = 5.0f;
            }
        }
        else
        {
            for (int i = 0; i < activeLights.Count; ++i)
            {
                activeLights[i].intensity = 0.0f;
            }
        }
    }

    /// <summary>
    /// Per-frame logic for the trainer and automaton AIs. Setup loads the preset deck, and the turn
    /// logic delegates choosing, targeting and triggering to AIscript; general actions go through
    /// AIcheckActions.
    /// </summary>
    private void AIPlayerUpdate()
    {
        timerActivated = stopTimerButton.getActivation();

        if (winGameAction != null)
        {
            if (winGameAction.check(null))
            {
                winGameAction.perform(); 
            }
        }

        if (!initialActionsPerformed)
        {
            bool areAllAnimationsFinished = false;

            // As in the negotiation routine, usingAI is true whenever this routine runs, so
            // readiness passes without waiting for animations.
            if (((discardPile.ready && mainDeck.ready && hand.ready && tableLocations.ready &&
                consumedPile.ready && opponent.hand.ready && opponent.discardPile.ready &&
                opponent.mainDeck.ready && opponent.consumedPile.ready) || (table.textAssetName != string.Empty || GameHelper.usingAI)))
            {
                areAllAnimationsFinished = true;
            }

            if (areAllAnimationsFinished)
            {
                // A table built from a text asset counts as already set up, so no deck is loaded,
                // shuffled or drawn.
                if (table.textAssetName != string.Empty)
                {
                    initialActionsPerformed = true;
                }
                else
                {
                    if (hasToLoadDeck)
                    {
                        // The deck path follows the same pattern as the negotiation routine,
                        // "Presets/" plus the name the AI helper returned in Awake.
                        TextAsset deckText = (TextAsset)Resources.Load("Presets/" + deckName);

                        LoadDeck(deckText.text);

                        hasToLoadDeck = false;
                        hasToShuffleDeck = true;
                    }
                    else if (hasToShuffleDeck)
                    {
                        // Shuffling is optional, but the opening hand is requested either way.
                        if (shuffleDeck)
                            mainDeck.shuffle();

                        hasToShuffleDeck = false;
                        hasToDrawHand = true;
                    }
                    else if (hasToDrawHand)
                    {
                        // The hand is filled to eight cards, one about every 0.2 seconds of frame
                        // time.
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
                            hasToDrawHand = false;
                            initialActionsPerformed = true;
                        }
                    }
                }
            }
        }
        else
        {
            if (!invoking && !opponent.invoking && !Stack.resolveStack)
            {
                if (iHaveToPassKeepingInitiative)
                {
                    actualPass(true);
                }
                else if (iHaveToPassNotKeepingInitiative)
                {
                    actualPass(false);
                }
                else
                {
                    //If it's the first player's turn, and is on the production phase, the second player passes the initiative if he doesn't have one
                    if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the pool phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.POOLPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }
                    //If it's the first player's turn, and is on the draw phase, the second player passes the initiative if he doesn't have one
                    else if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                    {
                        pass(false);
                    }

                    //In these cases the player has to be updated
                    else if (TurnHelper.player2LogicHasToBeUpdated)
                    {
                        // Stays true unless the automatic pass fires, which keeps the pass button
                        // disabled after that pass.
                        bool setToTrue = true;

                        setPassButtonActivated(false);

                        // Cleared before the reevaluation, so each raise of the flag leads to
                        // exactly one run.
                        TurnHelper.player2LogicHasToBeUpdated = false;

                        unsetSelectableCards();
                        unsetTargeteableCards();

                        // The reset sequence matches the human routine: idle actions are reset,
                        // every action's effects are reset for both players, cards are reset, then
                        // ongoing effects and triggers are reapplied.
                        foreach (Action a in actions)
                        {
                            if (!a.isStacked() && !a.isPerforming() && !a.hasTriggeredSomething() && !a.isResolving() && !a.waitingForChoosing)
                            {
                                a.reset();
                            }
                            a.resetEffects(firstPlayer, false);
                        }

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

                        winCombatAction.resetEffects(firstPlayer, false);
                        opponent.winCombatAction.resetEffects(firstPlayer, false);

                        activateAbilityAction.resetEffects(firstPlayer, false);
                        opponent.activateAbilityAction.resetEffects(firstPlayer, false);

                        // Check if the abilities are active and are producing ongoing effects on cards
                        foreach (Card c in cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }
                        foreach (Card c in opponent.cardsInPlay)
                        {
                            c.reset(false, firstPlayer);
                        }

                        // The loop advances only when a card's ongoing effects leave the in-play
                        // count unchanged, so a card that removes itself is not skipped past and
                        // gets no triggers attached.
                        int i = 0;
                        while (i < cardsInPlay.Count)
                        {
                            int initialCount = cardsInPlay.Count;

                            Card c = cardsInPlay[i];

                            c.resolveOngoingEffects();

                            if (initialCount == cardsInPlay.Count)
                            {
                                c.attachTriggers();
                                i++;
                            }
                        }

                        updateCards();

                        //Player chooses card to discard
                        if (TurnHelper.chooseInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            // Unlike the human path, pending choices, target selections and
                            // trigger decisions are all handed to the scripted AI helper.
                            AIscript.choosing();
                        }
                        //Select target
                        else if (TurnHelper.targetInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            AIscript.selectTarget();
                        }
                        //Player chooses card to discard
                        else if (TurnHelper.discardInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            loseEnergyAction.perform();
                        }
                        else if (TurnHelper.triggerInitiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            AIscript.triggering();
                        }
                        else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
                        {
                            // End-turn cleanup as in the other routines, ending with a pass that
                            // gives up the initiative.
                            recycle();

                            activationActionPerformed = false;
                            addPoolCardAction.cardAdded = false;

                            foreach (Card card in cardsInPlay)
                                card.reset(true, firstPlayer);

                            foreach (Card card in opponent.cardsInPlay)
                                card.reset(true, firstPlayer);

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

                            winCombatAction.resetEffects(firstPlayer, true);
                            opponent.winCombatAction.resetEffects(firstPlayer, true);

                            activateAbilityAction.resetEffects(firstPlayer, true);
                            opponent.activateAbilityAction.resetEffects(firstPlayer, true);

                            timeConsumed = false;

                            pass(false);
                        }
                        else
                        {
                            bool actionAvaialable = false;

                            unsetAllCards();

                            discardPile.enforceOrganize();

                            /* In case of combat, the system will check if any player is not on a battle location,
                             * in that case abort the battle. */
                            bool abortBattle = false;

                            // The battle is aborted during this player's combat steps when any
                            // battle location has lost every unit of one side.
                            if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP)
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

                            // The candidate list is built inline in the same order getAllCards
                            // uses.
                            List<Card> allCards = new List<Card>();

                            allCards.AddRange(cardsInPlay);

                            if (resourcePile.Count > 0)
                                allCards.Add(resourcePile.Top());

                            if (mainDeck.Count > 0)
                                allCards.Add(mainDeck.Top());

                            if (consumedPile.Count > 0)
                                allCards.Add(consumedPile.Top());

                            allCards.AddRange(opponent.cardsInPlay);

                            allCards.AddRange(hand);

                            allCards.AddRange(showCards);

                            foreach (Action stackAction in stack.actions)
                            {
                                if (stackAction.source != null)
                                {
                                    allCards.Add(stackAction.source);
                                }
                            }

                            if (actionWaitingForTarget != null)
                            {
                                actionAvaialable = checkTargets(allCards);
                            }
                            else
                            {
                                // AIcheckActions performs at most one action and returns false
                                // when it performs none, so that result leads straight into the
                                // automatic pass test below.
                                actionAvaialable = AIcheckActions(allCards);
                            }

                            // Same automatic pass conditions as the human routine; when they fail
                            // and nothing was performed, the turn waits for the next update
                            // request.
                            if (!actionAvaialable)
                            {
                                if (!timerActivated)
                                {
                                    if (TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP &&
                                        TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP &&
                                        !BattleTutorial.tutorialEnabled)
                                    {
                                        Debug.Log("Second player passes automatically");
                                        setToTrue = false;
                                        pass(false);
                                    }
                                }
                            }

                        }

                        if (setToTrue)
                        {
                            setPassButtonActivated(true);
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// Negotiation version of checkActions. Mandatory combat steps run at once. The activation
    /// action runs with a capped pool count, and legal interrupts are answered with a pass. Any
    /// other legal action is recorded on the card for selection, and activated abilities are
    /// checked afterwards.
    /// </summary>
    private bool checkNegotiationActions(List<Card> allCards)
    {
        bool actionAvaialable = false;

        foreach (Card thisCard in allCards)
        {
            int n = 0;

            foreach (Action a in actions)
            {
                if (a.check(thisCard))
                {
                    if (a == drawBattleDestinyAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferAttritionAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == battlePowerAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferCasualtiesAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == endBattleAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == activationAction)
                    {
                        actionAvaialable = true;

                        // The pool count is capped so that N_MIN_MAIN cards stay in the main deck.
                        // Pool 7 with a deck of 5 and N_MIN_MAIN 1 gives 4; pool 3 with a deck of
                        // 5 stays 3.
                        int pool = getTotalPoolToken();
                        if (pool >= mainDeck.Count)
                        {
                            pool = mainDeck.Count - N_MIN_MAIN;
                        }
                        ((ActivationAction)a).perform(pool);
                        return true;
                    }
                    else if (a == playInterruptAction)
                    {
                        // Interrupt chances are declined by passing, without marking the card or
                        // setting actionAvaialable; the scan then continues with the remaining
                        // actions and cards.
                        pass(false);
                    }
                    else
                    {
                        thisCard.addApplicableAction(n, firstPlayer);
                        actionAvaialable = true;
                        thisCard.setCanBeSelected(true, firstPlayer);
                    }
                }

                n++;
            }

            // Activated abilities are checked the same way as in checkActions, each replacing the
            // shared activateAbilityAction field.
            int activatedAbilityIndex = 0;

            foreach (ActivatedAbility activatedAbility in thisCard.activatedAbilities)
            {
                activateAbilityAction = new ActivateAbilityAction(this);

                activateAbilityAction.setAbility(activatedAbility);

                if (activateAbilityAction.check(thisCard))
                {
                    thisCard.setCanBeSelected(true, firstPlayer);
                    actionAvaialable = true;
                    thisCard.addActivableAbility(activatedAbilityIndex, firstPlayer);
                }

                activatedAbilityIndex++;
            }

        }

        return actionAvaialable;
    }
    
    /// <summary>
    /// Decision rules for the scripted AI. The first legal action that meets its rule on the first
    /// suitable card is performed, and the method returns true. Actions whose rule fails, or that
    /// have no rule, are skipped, so the method never marks cards for selection. It returns false
    /// when nothing was performed.
    /// </summary>
    private bool AIcheckActions(List<Card> allCards)
    {
        bool actionAvaialable = false;

        foreach (Card thisCard in allCards)
        {
            int n = 0;

            foreach (Action a in actions)
            {
                if (a.check(thisCard)) 
                {
                    if (a == drawBattleDestinyAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferAttritionAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == battlePowerAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == sufferCasualtiesAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == endBattleAction)
                    {
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == activationAction)
                    {
                        actionAvaialable = true;

                        // The pool is capped so that at least one card stays in the main deck.
                        // Pool 10 with a deck of 4 gives 3; pool 2 with a deck of 4 stays 2.
                        int pool = getTotalPoolToken();
                        if (pool >= mainDeck.Count)
                        {
                            pool = mainDeck.Count - 1;
                        }
                        ((ActivationAction)a).perform(pool);
                        return true;
                    }
                    else if (a == playInterruptAction)
                    {
                        // Interrupts and drains are always taken when legal, and the timer is
                        // stopped before they are performed.
                        timerStopped = true;
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == drainAction)
                    {
                        timerStopped = true;
                        actionAvaialable = true;
                        a.perform(thisCard);
                        return true;
                    }
                    else if (a == battleAction)
                    {
                        // For a battle, the candidate card is cast to Location. The "firstPlayer"
                        // sums come from getUnitsPlayer with this player's firstPlayer flag, and
                        // the "secondPlayer" sums from the opposite flag.
                        Location location = (Location)thisCard;

                        int firstPlayerForce = 0;
                        int firstPlayerSkill = 0;
                        int secondPlayerForce = 0;
                        int secondPlayerSkill = 0;

                        
                        foreach (Unit u in location.getUnitsPlayer(firstPlayer))
                        {
                            firstPlayerForce += u.force;
                            firstPlayerSkill += u.skill;
                        }

                        foreach (Unit u in location.getUnitsPlayer(!firstPlayer))
                        {
                            secondPlayerForce += u.force;
                            secondPlayerSkill += u.skill;
                        }

                        // A battle is started in three cases: when the first sum's force is at
                        // least equal and its skill is 4 or more; when its force is higher and
                        // both skill sums are below 4; or when its force exceeds the other by more
                        // than 5. Force 6 against 5 with skills 3 and 2 meets the second rule; 12
                        // against 6 meets the third, since 12 > 11.
                        if ((firstPlayerForce >= secondPlayerForce && firstPlayerSkill >= 4) )
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }
                        else if (firstPlayerForce > secondPlayerForce && firstPlayerSkill < 4 && secondPlayerSkill < 4)
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }
                        else if (firstPlayerForce > secondPlayerForce + 5)
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }

                    }
                    else if (a == drawAction)
                    {
                        // A draw is taken only while the resource pile holds more than one card.
                        if (resourcePile.Count > 1)
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }
                    }
                    else if (a == addPoolCardAction)
                    {
                        // A pool card is added only while the hand has more than two cards and the
                        // total pool tokens are below 9.
                        if (hand.Count() > 2 && getTotalPoolToken() < 9)
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }
                    }
                    else if (a == deployAction)
                    {
                        // Gear is deployed without any placement choice. Every other card is
                        // treated as a Unit, and a cast to Unit throws InvalidCastException if the
                        // card is not one.
                        if (thisCard.type == Card.Type.GEAR)
                        {
                            actionAvaialable = true;
                            a.perform(thisCard);
                            return true;
                        }
                        else
                        {
                            Unit u = (Unit)thisCard;

                            // Units with skill 4 or more reach no deploy branch, so the scan moves
                            // on without deploying them.
                            if (u.skill < 4)
                            {
                                //Check the skill the player has in the battleground
                                bool alreadyHere = false;
                                // alreadyHere becomes true if any card this player has in play is
                                // of type UNIT, wherever it is.
                                foreach (Card c in cardsInPlay)
                                {
                                    if (c.type == Card.Type.UNIT)
                                    {
                                        alreadyHere = true;
                                    }
                                }

                                Location areaToDeployCandidate = null;
                                // 1000 serves only as a starting value larger than any expected
                                // skill total, so the first location with a positive total
                                // replaces it.
                                int maxSkill = 1000;

                                // Among locations of the unit's own kind (air for air units,
                                // ground for all others), the one with the smallest positive skill
                                // total for this player is chosen. Ground totals of 0, 2 and 5
                                // pick the location with 2; a location with 0 is never chosen.
                                if (alreadyHere)
                                {
                                    if (u.subType == Card.SubType.AIR)
                                    {
                                        foreach (Location l in tableLocations)
                                        {
                                            if (l.subType == Card.SubType.AIR)
                                            {
                                                int thisSkill = 0;

                                                foreach(Unit unit in l.getUnitsPlayer(firstPlayer))
                                                {
                                                    thisSkill += unit.skill;
                                                }

                                                if (thisSkill > 0 && thisSkill < maxSkill)
                                                {
                                                    maxSkill = thisSkill;
                                                    areaToDeployCandidate = l;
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
                                                int thisSkill = 0;

                                                foreach (Unit unit in l.getUnitsPlayer(firstPlayer))
                                                {
                                                    thisSkill += unit.skill;
                                                }

                                                if (thisSkill > 0 && thisSkill < maxSkill)
                                                {
                                                    maxSkill = thisSkill;
                                                    areaToDeployCandidate = l;
                                                }
                                            }
                                        }
                                    }
                                }

                                 // The unit reinforces the chosen location only if that location's
                                 // own skill total is below 4; otherwise the random placement
                                 // below is used.
                                 if (maxSkill < 4 && areaToDeployCandidate != null)
                                 {
                                     areaToDeploy = areaToDeployCandidate;
                                     actionAvaialable = true;
                                     a.perform(thisCard);
                                     return true;
                                 }



                                // Random.Range(1, 4) returns 1, 2 or 3. Air units go to
                                // tableLocations index 0, 3 or 4, and other units to index 1, 2 or
                                // 5, so the table must hold at least six locations.
                                int r = UnityEngine.Random.Range(1, 4);

                                if (u.subType == Card.SubType.AIR)
                                {
                                    if(r == 1)
                                    {
                                        areaToDeploy = tableLocations[0];
                                    }
                                    if(r == 2)
                                    {
                                        areaToDeploy = tableLocations[3];
                                    }
                                    if(r == 3)
                                    {
                                        areaToDeploy = tableLocations[4];
                                    }
                                }
                                else
                                {
                                    if (r == 1)
                                    {
                                        areaToDeploy = tableLocations[1];
                                    }
                                    if (r == 2)
                                    {
                                        areaToDeploy = tableLocations[2];
                                    }
                                    if (r == 3)
                                    {
                                        areaToDeploy = tableLocations[5];
                                    }
                                }

                                actionAvaialable = true;
                                a.perform(thisCard);
                                return true;
                            }
                        }
                    }
                }

                n++;
            }
        }
        
        // Every path that performs an action returns true right away, so reaching this line means
        // nothing was performed and the value is false.
        return actionAvaialable;
    }
}
