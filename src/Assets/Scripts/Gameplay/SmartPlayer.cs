/*
 * Holds one player's zones, resources and game actions, and moves cards between the deck,
 * resource, consumed, discard and hand piles. Start builds one instance of each action class bound
 * to this player and registers a subset in actions, which unsetTriggers walks to reset trigger
 * counters. Passing takes two steps: pass only raises a flag, and actualPass checks whether the
 * player may give up initiative before forwarding to turnHelper. Timed helpers (Activate, Wait,
 * passAfterTime) set invoking and clear it later through Unity's Invoke. Card lookup by id covers
 * both players' zones, and card UI flags are cleared per side using firstPlayer.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/**
 * Contains all the stuff related to each player of a game.
 */

public class SmartPlayer : MonoBehaviour
{
    /// <summary>
    /// Starts at 4 and only grows through addPoolToken; getTotalPoolToken reports it.
    /// </summary>
    private int poolTokens = 4;

    // Networking
    public NetworkManagerGame networkmanagergame;

    // Zones
    public Zone assets;
    public Pile mainDeck;
    public Pile resourcePile;
    public Pile discardPile;
    public Pile consumedPile;
    public List<Card> cardsInPlay;
    public Stack stack;
    public Hand hand;
    public GameObject cardPrefab;
    public TextAsset deck;

    public Zone tableLocations;

    public SmartPlayer opponent;

    public CardSpace destinySpace;

    public TurnHelper turnHelper;

    public StopTimerButton stopTimerButton;

    // actions
    public List<Action> actions = new List<Action>();
    /// <summary>
    /// actualPass refuses a pass that gives up initiative while this field, or the opponent's, is
    /// non-null.
    /// </summary>
    public Action actionWaitingForTarget; // if different from null, when a card is selected or a player passes, the proper action is performed

    /// <summary>
    /// The first thirteen names follow the same order as the actions list filled in Start, so
    /// ACTIVATION is 0 and ADDPOOLCARD is 12 in both; the last four have no matching entry in
    /// actions.
    /// </summary>
    public enum ActionIndex
    {
        ACTIVATION, DEPLOY, DRAW, DRAIN, MOVE, PLAYINTERRUPT, BATTLE, DRAWBATTLEDESTINY,
        SUFFERATTRITION, BATTLEPOWER, SUFFERCASUALTIES, ENDBATTLEACTION, ADDPOOLCARD,
        ACTIVATEDABILITY, DESTROY, DAMAGE, WINCOMBAT
    }

    /// <summary>
    /// Selects which side's unit list, turn value and per-player card flags this player uses
    /// throughout.
    /// </summary>
    public bool firstPlayer;
    public ActivationAction activationAction;
    public SelectCardAction selectCardAction;
    public DeployAction deployAction;
    public MoveAction moveAction;
    public DrawAction drawAction;
    public DrainAction drainAction;
    public PlayInterruptAction playInterruptAction;
    public BattleAction battleAction;
    public DrawDestinyAction drawDestinyAction;
    public DrawBattleDestinyAction drawBattleDestinyAction;
    public ActivateAbilityAction activateAbilityAction;
    public DamageAction damageAction;
    public SufferAttritionAction sufferAttritionAction;
    public BattlePowerAction battlePowerAction;
    public LoseEnergyAction loseEnergyAction;
    public SufferCasualtiesAction sufferCasualtiesAction;
    public DestroyAction destroyAction;
    public EndBattleAction endBattleAction;
    public AddPoolCardAction addPoolCardAction;
    public WinGameAction winGameAction;
    public WinCombatAction winCombatAction;

    // invoking
    public bool invoking;
    public bool activationActionPerformed;
    public Action actionWaitingForChoosing; // Actions with optionals that need to choose an action from a menu

    // triggers
    public int triggersLeft; // it is not used to limit casual trigger, but only non-allbe-to-pass-on-triggers
    public int obligatoryTriggersLeft;

    // timer
    public bool timerActivated;
    public bool timerStopped;

    // win game
    public bool winner;

    public bool timeConsumed;

    public bool resetTimeConsumed;

    public Hand showCards; // It is replaced every time a player shows cards (not only on mulligan)

    public PlayerGUI gui;
    public Chat chat;

    public Table table;

    // HAND THINGS
    protected int previousLoseQuantity = 0;

    private AudioClip playingSound;

    public bool gameConceded;


    public bool attritionLeft;
    public bool waitingForOpponent;
    protected float initialHandTimer = 0.0f;
    public bool hasToLoadDeck;
    public bool shuffleDeck = true;
    protected bool hasToShuffleDeck;
    public bool hasToDrawHand;
    protected bool hasToChooseWhoGoesFirst;

    public List<String> uniqueInterruptsPlayedThisTurn = new List<String>();

    /// <summary>
    /// Filled with the response text by readDeckFromDataBase when the request succeeds.
    /// </summary>
    protected String deckContent = String.Empty;

    protected bool hasToStartLocations = true;

    private bool passButtonActivated = true;

    protected bool initialActionsPerformed = false;

    // initial drawing
    protected bool iHaveToPassKeepingInitiative;
    protected bool iHaveToPassNotKeepingInitiative;

    // at end turn
    public bool discardUnsetAllCardsSent;
    public bool opDiscardUnsetAllCardsSent;

    // at trigger turn
    public bool triggerUnsetAllCardsSent;

    // showing cards
    public CardSpace temporalShowCard;


    // Use this for initialization
    void Start()
    {
        // Falls back to the NetworkManagerGame on the /Table object when none was assigned
        // beforehand.
        if(networkmanagergame == null)
        {
            this.networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
        }

        // Every action field stays null until Start runs, so methods that use them must not be
        // called earlier.
        activationAction = new ActivationAction(this);
        selectCardAction = new SelectCardAction(this);
        deployAction = new DeployAction(this);
        moveAction = new MoveAction(this);
        drawAction = new DrawAction(this);
        drainAction = new DrainAction(this);
        playInterruptAction = new PlayInterruptAction(this);
        battleAction = new BattleAction(this);
        drawDestinyAction = new DrawDestinyAction(this);
        drawBattleDestinyAction = new DrawBattleDestinyAction(this);
        activateAbilityAction = new ActivateAbilityAction(this);
        damageAction = new DamageAction(this);
        sufferAttritionAction = new SufferAttritionAction(this);
        battlePowerAction = new BattlePowerAction(this);
        loseEnergyAction = new LoseEnergyAction(this);
        sufferCasualtiesAction = new SufferCasualtiesAction(this);
        destroyAction = new DestroyAction(this);
        endBattleAction = new EndBattleAction(this);
        addPoolCardAction = new AddPoolCardAction(this);
        winGameAction = new WinGameAction(this);
        winCombatAction = new WinCombatAction(this);

        // Only thirteen of the twenty-one actions are registered; unsetTriggers resets destroy,
        // damage and drawDestiny counters separately because they are not in this list.
        actions.Add(activationAction);
        actions.Add(deployAction);
        actions.Add(drawAction);
        actions.Add(drainAction);
        actions.Add(moveAction);
        actions.Add(playInterruptAction);
        actions.Add(battleAction);
        actions.Add(drawBattleDestinyAction);
        actions.Add(sufferAttritionAction);
        actions.Add(battlePowerAction);
        actions.Add(sufferCasualtiesAction);
        actions.Add(endBattleAction);
        actions.Add(addPoolCardAction);
    }

    /// <summary>
    /// Empty hook that subclasses override to run per-frame player logic.
    /// </summary>
    public virtual void PlayerUpdate()
    {
    }

    /// <summary>
    /// Parses the deck XML and adds cards to mainDeck, with mainDeck.stopNetworkSynchronization
    /// held true for the whole load.
    /// </summary>
    public void LoadDeck(String decklist)
    {
        mainDeck.stopNetworkSynchronization = true;

        string s;
        XmlReader xml = new XmlReader(decklist);
        while (xml.Read())
        {
            if (xml.isOpeningTag)
            {
                s = xml.tagName + " \"" + xml.content + "\"\n";
            }
            if (xml.tagName == "card" && xml.isOpeningTag)
            {
                // copies resets for each card element and must be read before script, because a
                // script only creates cards once copies > 0. For example, copies 3 followed by a
                // script makes three cards, but a script that comes first makes none.
                // Convert.ToInt16 throws on non-numeric content.
                int copies = 0;
                while (xml.Read("card"))
                {
                    if (xml.tagName == "copies" && xml.isOpeningTag)
                    {
                        copies = Convert.ToInt16(xml.content);
                    }
                    if (xml.tagName == "script" && copies > 0 && xml.isOpeningTag)
                    {
                        String cardScript = xml.content;
                        for (int i = 0; i < copies; i++)
                        {
                            mainDeck.Add(createCard(cardScript));
                        }
                    }
                }
            }
        }

        mainDeck.stopNetworkSynchronization = false;
    }

    /// <summary>
    /// Instantiates the card prefab at the origin, rotated 180 degrees about z. It attaches the
    /// component whose type is named by script, then lets TypeAuxCard build the Card bound to this
    /// player, registers it with the network manager and sets its texture from the same script
    /// name.
    /// </summary>
    public Card createCard(String script)
    {
        Vector3 v = new Vector3(0, 0, 0);

        GameObject instantiated;

        if(networkmanagergame.isMasterClient())
        {
            instantiated = (GameObject)GameObject.Instantiate(cardPrefab, v, Quaternion.Euler(0, 0, 180));
        }
        else
        {
            instantiated = (GameObject)GameObject.Instantiate(cardPrefab, v, Quaternion.Euler(0, 0, 180));
        }

        Component comp = instantiated.gameObject.AddComponent(script);

        Card card = instantiated.GetComponent<TypeAuxCard>().addScript(script, this);

        networkmanagergame.addCard(card);

        instantiated.GetComponent<TypeAuxCard>().setTexture(script);

        return card;
    }

    /// <summary>
    /// Moves the top card of mainDeck into hand; does nothing when the deck is empty.
    /// </summary>
    public void DrawCardFromReserve()
    {
        if (mainDeck.Count > 0)
        {
            hand.Add(mainDeck.Top());
            mainDeck.Remove(mainDeck.Top());
        }
    }

    /// <summary>
    /// Same as DrawCardFromReserve but takes from resourcePile.
    /// </summary>
    public void DrawCardFromActive()
    {
        if (resourcePile.Count > 0)
        {
            hand.Add(resourcePile.Top());
            resourcePile.Remove(resourcePile.Top());
        }
    }

    // AT ANY TIME
    public void Activate(int amount)
    {
        // Staggers the moves 0.15 s apart: amount 3 schedules ActivateOneEnergy at 0, 0.15 and 0.3
        // s and endWait at 0.45 s, so invoking stays true until after the last move. With amount 0
        // only endWait is scheduled, at 0 s.
        invoking = true;
        for (int i = 0; i < amount; i++)
        {
            Invoke("ActivateOneEnergy", i * 0.15f);
        }

        Invoke("endWait", amount * 0.15f);
    }

    /// <summary>
    /// Skips a move when mainDeck is empty, so a short deck yields fewer resources than requested.
    /// </summary>
    void ActivateOneEnergy()
    {
        if (mainDeck.Count > 0)
        {
            resourcePile.Add(mainDeck.Top());
            mainDeck.Remove(mainDeck.Top());
        }
    }


    /// <summary>
    /// Moves up to amount cards from resourcePile to consumedPile and stops early when the pile
    /// runs out; amount 5 with 3 cards moves 3 and reports nothing.
    /// </summary>
    public void payEnergy(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            if (resourcePile.Count > 0)
            {
                consumedPile.Add(resourcePile.Top());
                resourcePile.Remove(resourcePile.Top());
            }
            else
            {
                break;
            }
        }
    }

    /// <summary>
    /// Consumed cards go to the front of the mainDeck list (index 0) in their current order, and
    /// consumedPile is then emptied.
    /// </summary>
    public void recycle()
    {
        mainDeck.InsertRange(0, consumedPile);
        consumedPile.Clear();
    }

    /// <summary>
    /// Only records the loss on loseEnergyAction; unlike loseEssenceAsCost it leaves any
    /// followingAction already set.
    /// </summary>
    public void loseEssenceAsEffect(int amount, LoseEnergyAction.NotFromHere notFromHere)
    {
        loseEnergyAction.energyToLose = amount;
        loseEnergyAction.notFromHere = notFromHere;
    }

    public void loseEssenceAsCost(int amount, LoseEnergyAction.NotFromHere notFromHere, Action followingAction)
    {
        loseEnergyAction.energyToLose = amount;
        loseEnergyAction.notFromHere = notFromHere;
        loseEnergyAction.followingAction = followingAction;
    }

    /// <summary>
    /// Accepts the new action only when clearing (null), when nothing is waiting, or when a move
    /// replaces a move; in every other case the call is ignored, message included. Cancel is
    /// offered only for a non-null action that is not uncancelable, and setting a non-null action
    /// also queues a pass that keeps initiative.
    /// </summary>
    public void setActionWaitingForTarget(Action action, string message)
    {
        if (action == null ||
            actionWaitingForTarget == null ||
            (actionWaitingForTarget == moveAction && action == moveAction))
        {
            chat.AddSystemChatEntry(message, this.firstPlayer, -1);
            actionWaitingForTarget = action;
            if (action == null || action.uncancelable)
            {
                gui.setPlayerMayCancel(false, this.firstPlayer);
            }
            else
            {
                gui.setPlayerMayCancel(true, this.firstPlayer);
            }
            if (action != null) pass(true);
        }
    }


    
    public Action getActionWaitingForTarget()
    {
        return actionWaitingForTarget;
    }

    /// <summary>
    /// Keeps invoking true for time seconds, then endWait clears it.
    /// </summary>
    public void Wait(float time)
    {
        invoking = true;
        Invoke("endWait", time);
    }

    /// <summary>
    /// Sets invoking with no timeout; it stays true until endWait is called.
    /// </summary>
    public void Wait()
    {
        invoking = true;
    }

    /// <summary>
    /// Also resets drawDestinyAction each time a wait ends.
    /// </summary>
    public void endWait()
    {
        drawDestinyAction.reset();
        invoking = false;
    }

    /// <summary>
    /// Adds the skill of this player's units at location, picking the player 1 or 2 list by
    /// firstPlayer; an empty list gives 0.
    /// </summary>
    public int getTotalTactics(Location location)
    {
        int tactics = 0;
        if (firstPlayer)
        {
            foreach (Unit u in location.unitsHerePlayer1)
            {
                tactics += u.skill;
            }
        }
        else
        {
            foreach (Unit u in location.unitsHerePlayer2)
            {
                tactics += u.skill;
            }
        }

        return tactics;
    }

    /// <summary>
    /// Counts only the three energy piles; hand, discard and in-play cards are excluded.
    /// </summary>
    public int getTotalResourcesLeft()
    {
        return mainDeck.Count + resourcePile.Count + consumedPile.Count;
    }

    /// <summary>
    /// The delayed pass gives up initiative, and invoking stays true until then.
    /// </summary>
    public void passAfterTime(float time)
    {
        invoking = true;
        Invoke("passWithTime", time);
    }

    private void passWithTime()
    {
        invoking = false;
        pass(false);
    }

    /// <summary>
    /// Searches the opponent's hand, mainDeck, resourcePile, discardPile, consumedPile and
    /// cardsInPlay, then the same zones of this player. It returns the first card whose id matches,
    /// so with a duplicate id the opponent's card wins. Returns null when no card matches.
    /// </summary>
    public Card searchCard(int cardID)
    {
        foreach (Card card in opponent.hand)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in opponent.mainDeck)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in opponent.resourcePile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in opponent.discardPile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in opponent.consumedPile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in opponent.cardsInPlay)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in hand)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in mainDeck)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in resourcePile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in discardPile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in consumedPile)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        foreach (Card card in cardsInPlay)
        {
            if (card.cardID == cardID)
            {
                return card;
            }
        }

        return null;
    }

    public void recover(int amount)
    {

        // Stops at amount cards or when discard runs out. Random.Range on ints excludes its upper
        // bound, so index is always valid.
        for (int i = 0; discardPile.Count > 0 && i < amount; i++)
        {
            int index = UnityEngine.Random.Range(0, discardPile.Count);

            Card card = discardPile[index];
            discardPile.Remove(card);
            consumedPile.Add(card);
        }
    }

    /// <summary>
    /// Coroutine that posts the form fields with the user and deck ids and stores the response text
    /// in deckContent.
    /// </summary>
    protected IEnumerator readDeckFromDataBase(int userID, int deckID)
    {
        string hash = "YOUR_FORM_HASH";
        string gameID = "YOUR_GAME_ID";
        string getDeckURL = "http://decks.example/scripts/getDeck.php";

        WWWForm form = new WWWForm();
        form.AddField("myform_hash", hash);
        form.AddField("myform_gameID", gameID);
        form.AddField("myform_userID", userID);
        form.AddField("myform_deckID", deckID);
        WWW w = new WWW(getDeckURL, form);
        // Suspends the coroutine until the request finishes.
        yield return w;
        // On error the message is printed and deckContent keeps its previous value.
        if (w.error != null)
        {
            print(w.error);
        }
        else
        {
            deckContent = w.data;
            w.Dispose();
        }
    }

    /// <summary>
    /// Discards its message.
    /// </summary>
    public void writeDebug(String message) { }


    /// <summary>
    /// Only records the request; the turn logic runs later in actualPass.
    /// </summary>
    public void pass(bool keepInitiative = false)
    {
        if (!keepInitiative)
        {
            iHaveToPassNotKeepingInitiative = true;
        }
        else
        {
            iHaveToPassKeepingInitiative = true;
        }
    }


    /// <summary>
    /// Clears halos and card flags, then runs the legality checks. A pass that keeps initiative is
    /// never rejected.
    /// </summary>
    protected void actualPass(bool keepInitiative)
    {

        bool illegal = false;

        resourcePile.stopEmittingHalo(firstPlayer);
        mainDeck.stopEmittingHalo(firstPlayer);
        consumedPile.stopEmittingHalo(firstPlayer);


        // Giving up initiative clears every card flag and restarts the timer state; keeping it
        // clears only selectable and targetable flags.
        if (!keepInitiative)
        {
            this.timerStopped = false;
            unsetAllCards();
        }
        else
        {
            unsetSelectableCards();
            unsetTargeteableCards();
        }

        iHaveToPassNotKeepingInitiative = false;
        iHaveToPassKeepingInitiative = false;

        // The first matching condition is logged. An illegal pass is sent to turnHelper as a pass
        // that keeps initiative, and only a legal one forwards keepInitiative as given.
        if (firstPlayer && TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN && !keepInitiative)
        {
            Debug.LogError("First player tried to pass without keeping initative when he hasn't the initiative");
            illegal = true;
        }
        else if (!firstPlayer && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && !keepInitiative)
        {
            Debug.LogError("Second player tried to pass without keeping initative when he hasn't the initiative");
            illegal = true;
        }
        else if (!keepInitiative && loseEnergyAction.energyToLose > 0)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while he has to discard");
            illegal = true;
        }
        else if (!keepInitiative && opponent.loseEnergyAction.energyToLose > 0)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while his opponent has to discard");
            illegal = true;
        }
        else if (!keepInitiative && this.actionWaitingForChoosing != null)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while he has to choose");
            illegal = true;
        }
        else if (!keepInitiative && opponent.actionWaitingForChoosing != null)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while his opponent has to choose");
            illegal = true;
        }
        else if (!keepInitiative && this.actionWaitingForTarget != null)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while he has to target");
            illegal = true;
        }
        else if (!keepInitiative && opponent.actionWaitingForTarget != null)
        {
            Debug.LogError("Player " + firstPlayer + " tried to pass without keeping initiative while his opponent has to target");
            illegal = true;
        } else {
            turnHelper.pass(keepInitiative);
        }

        if (illegal)
        {
            turnHelper.pass(true);
        }

        // The master client re-enables the client's pass button after every processed pass, legal
        // or not.
        if (networkmanagergame.isMasterClient())
        {
            this.gui.allowClientToPass();
        }
    }

    /// <summary>
    /// Covers this player's hand, cardsInPlay and three energy piles plus the opponent's
    /// cardsInPlay, not discard piles or the opponent's hand, and clears flags only for this
    /// player's side.
    /// </summary>
    public void unsetSelectableCards()
    {
        List<Card> allCards = new List<Card>();
        allCards.AddRange(hand);
        allCards.AddRange(cardsInPlay);
        allCards.AddRange(mainDeck);
        allCards.AddRange(resourcePile);
        allCards.AddRange(consumedPile);
        allCards.AddRange(opponent.cardsInPlay);
        mainDeck.stopEmittingHalo(this.firstPlayer);
        resourcePile.stopEmittingHalo(this.firstPlayer);
        consumedPile.stopEmittingHalo(this.firstPlayer);

        foreach (Card card in allCards)
        {
            card.setCanBeSelected(false, firstPlayer);
            card.clearApplicableActions(firstPlayer);
            card.clearActivableAbilities(firstPlayer);
        }
    }

    /// <summary>
    /// Same card set as unsetSelectableCards, but clears only the targetable flag.
    /// </summary>
    public void unsetTargeteableCards()
    {
        List<Card> allCards = new List<Card>();
        allCards.AddRange(hand);
        allCards.AddRange(cardsInPlay);
        allCards.AddRange(mainDeck);
        allCards.AddRange(resourcePile);
        allCards.AddRange(consumedPile);
        allCards.AddRange(opponent.cardsInPlay);
        mainDeck.stopEmittingHalo(this.firstPlayer);
        resourcePile.stopEmittingHalo(this.firstPlayer);
        consumedPile.stopEmittingHalo(this.firstPlayer);

        foreach (Card card in allCards)
        {
            card.setCanBeTargeted(false, firstPlayer);
        }
    }

    /// <summary>
    /// Clears every per-side card flag over the same card set as the two methods above.
    /// </summary>
    public void unsetAllCards()
    {
        List<Card> allCards = new List<Card>();
        allCards.AddRange(hand);
        allCards.AddRange(cardsInPlay);
        allCards.AddRange(mainDeck);
        allCards.AddRange(resourcePile);
        allCards.AddRange(consumedPile);
        allCards.AddRange(opponent.cardsInPlay);
        mainDeck.stopEmittingHalo(this.firstPlayer);
        resourcePile.stopEmittingHalo(this.firstPlayer);
        consumedPile.stopEmittingHalo(this.firstPlayer);

        foreach (Card card in allCards)
        {
            card.setCanBeTargeted(false, firstPlayer);
            card.setCanBeSelected(false, firstPlayer);
            card.setCanBeChoosen(false, firstPlayer);
            card.clearApplicableActions(firstPlayer);
            card.clearActivableAbilities(firstPlayer);
        }

        // Cards keep justEnteredPlay while a trigger initiative is pending and lose it only once
        // no trigger is in progress.
        if (TurnHelper.triggerInitiative == TurnHelper.Turn.NONE)
        {
            foreach (Card card in cardsInPlay)
            {
                card.justEnteredPlay = false;
            }
        }
    }

    /// <summary>
    /// The firstPlayer parameter hides the field, so card flags are cleared for the side passed in,
    /// not necessarily this player's.
    /// </summary>
    public void unsetTriggers(bool firstPlayer)
    {
        List<Card> allCards = new List<Card>();
        allCards.AddRange(cardsInPlay);
        allCards.AddRange(opponent.cardsInPlay);

        foreach (Card card in allCards)
        {
            card.setCanBeTriggered(false, firstPlayer);
            card.clearTriggerableAbilities(firstPlayer);
        }

        foreach (Action a in this.actions)
        {
            a.resetTriggerCounter();
        }

        // These three actions are not in actions, so their counters are reset explicitly.
        this.destroyAction.resetTriggerCounter();
        this.damageAction.resetTriggerCounter();
        this.drawDestinyAction.resetTriggerCounter();
    }

    public void setPassButtonActivated(bool value)
    {
        this.passButtonActivated = value;
    }

    public bool getPassButtonActivated()
    {
        return this.passButtonActivated;
    }


    /// <summary>
    /// Updates every card in GameHelper.allCards, which includes both players' cards.
    /// </summary>
    public void updateCards()
    {
        foreach (Card card in GameHelper.allCards)
        {
            card.CardUpdate();
        }
    }

    /// <summary>
    /// On the master client the GUI is told to add the token for this player's side.
    /// </summary>
    public void addPoolToken()
    {
        poolTokens++;
        if (networkmanagergame.isMasterClient())
        {
            gui.clientAddPoolToken(this.firstPlayer);
        }
    }

    public int getTotalPoolToken()
    {
        return poolTokens;
    }

    public void setInitialActionPerformed(bool state)
    {
        initialActionsPerformed = state;
    }
}
