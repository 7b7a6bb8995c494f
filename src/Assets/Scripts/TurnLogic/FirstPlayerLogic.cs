/*
 * Runs the first player's side of the card game each frame: a one-time setup sequence, then turn
 * handling that passes automatically, refreshes card states and decides what the player may
 * select. PlayerUpdate is the entry point. During setup it advances one step per call through
 * creating locations, loading the deck, shuffling, choosing who goes first and drawing the opening
 * hand, each step arming the flag for the next. After setup it reads TurnHelper's static phase,
 * turn and initiative values. It does its full refresh only when
 * TurnHelper.player1LogicHasToBeUpdated is raised, and clears that flag itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Inherits its piles, actions, opponent reference and setup flags from SmartPlayer and reads and
/// writes them directly.
/// </summary>
public class FirstPlayerLogic : SmartPlayer {

  public bool updateDebug;
  /// <summary>
  /// UpdateDeckLights sets these to intensity 0 or 5, depending on the production phase and on
  /// whether the activation action has been used this turn.
  /// </summary>
  public List<Light> reserveLights = new List<Light>();
  /// <summary>
  /// UpdateDeckLights sets these to intensity 5 during the first player's draw phase while the
  /// resource pile holds cards, and to 0 otherwise.
  /// </summary>
  public List<Light> activeLights = new List<Light>();
  
  // Use this for initialization
  void Awake() {
    this.gameConceded = false;
    // Needs a root object named Table that carries a NetworkManagerGame; otherwise GetComponent is
    // called on a null result and throws.
    if (this.networkmanagergame == null) {
      this.networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
    }
    // On a non-master client in a room the component disables itself, so Unity stops sending it
    // per-frame messages.
    if (this.networkmanagergame.isNonMasterClientInRoom()) {
      this.enabled = false;
    }
  }

  public override void PlayerUpdate() {
    // Read every frame; while the timer is active, the automatic pass further down is suppressed.
    this.timerActivated = this.stopTimerButton.getActivation(true);
    // The win condition is checked only after setup has finished, so a half-built board cannot
    // trigger it.
    if (this.initialActionsPerformed && this.winGameAction != null && this.winGameAction.check(null)) {
      this.winGameAction.perform(null);
    }

    // Caches the battle location once a combat step starts. If several locations have battleHere
    // set, the last one in table order is kept.
    if (TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation == null) {
      foreach (Location location in this.table.locations) {
        if (location.battleHere) {
          GameHelper.combatLocation = location;
        }
      }
    }
    // Challenge games skip this setup block and go straight to turn handling.
    if (!this.initialActionsPerformed && GameHelper.gameType != GameHelper.GameType.CHALLENGE) {
      bool flagProceed;
      flagProceed = false;
      // Setup proceeds once all nine piles of both players report ready, or a table text asset is
      // named, or the AI is in use.
      if ((this.discardPile.ready && this.mainDeck.ready && this.hand.ready && this.tableLocations.ready && this.consumedPile.ready &&
          this.opponent.hand.ready && this.opponent.discardPile.ready && this.opponent.mainDeck.ready && opponent.consumedPile.ready) 
          || this.table.textAssetName != "" || GameHelper.usingAI || GameHelper.gameType == GameHelper.GameType.CHALLENGE) {
        flagProceed = true;
      }

      if (flagProceed) {
        // Preset and tutorial games mark setup as done without running any of the steps below.
        if (GameHelper.gameType == GameHelper.GameType.PRESET || GameHelper.gameType == GameHelper.GameType.TUTORIAL) {
          this.initialActionsPerformed = true;
        }
        else if (this.hasToStartLocations) {
          // Skirmish games do not create the six default locations, but the chain still moves on
          // to loading the deck.
          if (GameHelper.gameType != GameHelper.GameType.SKIRMISH) {
            this.startLocations();
          }
          this.hasToStartLocations = false;
          this.hasToLoadDeck = true;
        }
        else if (this.table != null && this.hasToLoadDeck) {
          this.LoadDeck(UserData.deckContent);
          this.hasToLoadDeck = false;
          this.hasToShuffleDeck = true;
        }
        else if (this.hasToShuffleDeck) {
          // Shuffling is optional, but the deck is reorganized either way.
          if (this.shuffleDeck) {
            this.mainDeck.shuffle();
          }
          this.hasToShuffleDeck = false;
          this.mainDeck.enforceOrganize();
          this.hasToChooseWhoGoesFirst = true;
        }
        else if (this.hasToChooseWhoGoesFirst) {
          // In skirmish, this step is retried every frame until skirmishLoaded is set; other game
          // types pass through at once.
          if (GameHelper.gameType != GameHelper.GameType.SKIRMISH || (GameHelper.gameType == GameHelper.GameType.SKIRMISH && GameHelper.skirmishLoaded)) {
            this.hasToChooseWhoGoesFirst = false;
            TurnHelper.whoGoesFirstChoosen = true;
            TurnHelper.whoGoesFirst();
          }
        }
        else if (this.hasToDrawHand) {
          // Draws one card per tick until the hand holds 8. The check comes before the increment,
          // and the timer grows by 0.1 × deltaTime, so a card is drawn about every 0.2 seconds. At
          // 60 fps (deltaTime ≈ 0.0167) that is roughly every 12 frames.
          if (this.hand.Count() < 8) {
            if (this.initialHandTimer >= 0.02f) {
              this.DrawCardFromReserve();
              this.initialHandTimer = 0f;
            }
            this.initialHandTimer += 0.1f * Time.deltaTime;
          }
          else {
            this.initialActionsPerformed = true;
            this.hasToDrawHand = false;
          }
        }
      }
    }
    else {
      // Nothing happens while either player is invoking or the stack is resolving.
      if (!this.invoking && !this.opponent.invoking && !Stack.resolveStack) {
        // A queued pass takes priority over everything else in this frame.
        if (this.iHaveToPassKeepingInitiative) {
          this.actualPass(true);
        }
        else if (this.iHaveToPassNotKeepingInitiative) {
          this.actualPass(false);
        }
        else if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
          this.pass(false);
        }
        else if (TurnHelper.phase == TurnHelper.Phase.POOLPHASE && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
          this.pass(false);
        }
        else if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
          this.pass(false);
        }
        else if (TurnHelper.player1LogicHasToBeUpdated) {
          // When time has run out the player passes, but the refresh below still runs in the same
          // frame.
          if (this.timeConsumed) {
            this.pass(false);
          }
          bool flagActivatePassButton;
          flagActivatePassButton = true;
          // The pass button stays disabled during the refresh. At the end it is re-enabled unless
          // an automatic pass happened.
          this.setPassButtonActivated(false);
          TurnHelper.player1LogicHasToBeUpdated = false;
          this.unsetSelectableCards();
          this.unsetTargeteableCards();
          foreach (Action action in this.actions) {
            // Only idle actions are reset. Actions that are stacked, performing, resolving, have
            // triggered something or await a choice keep their state.
            if (!action.isStacked() && !action.isPerforming() && !action.hasTriggeredSomething() && !action.isResolving() && !action.waitingForChoosing) {
              action.reset();
            }
            // The false argument asks for the within-turn reset. The end-of-turn branch below
            // passes true.
            action.resetEffects(this.firstPlayer, false);
          }
          foreach (Action opponentAction in this.opponent.actions) {
            opponentAction.resetEffects(this.firstPlayer, false);
          }
          this.destroyAction.resetEffects(this.firstPlayer, false);
          this.opponent.destroyAction.resetEffects(this.firstPlayer, false);
          this.damageAction.resetEffects(this.firstPlayer, false);
          this.opponent.damageAction.resetEffects(this.firstPlayer, false);
          this.drawDestinyAction.resetEffects(this.firstPlayer, false);
          this.opponent.drawDestinyAction.resetEffects(this.firstPlayer, false);
          this.winCombatAction.resetEffects(this.firstPlayer, false);
          this.opponent.winCombatAction.resetEffects(this.firstPlayer, false);
          this.activateAbilityAction.resetEffects(this.firstPlayer, false);
          this.opponent.activateAbilityAction.resetEffects(this.firstPlayer, false);
          foreach (Card card in this.cardsInPlay) {
            card.reset(false, this.firstPlayer);
          }
          foreach (Card opponentCard in this.opponent.cardsInPlay) {
            opponentCard.reset(false, this.firstPlayer);
          }
          int i;
          // The index advances only when resolving a card's ongoing effects left the list size
          // unchanged. If the size changed, the same index is examined again, because the list has
          // shifted. For example, if card 2 removes itself, the card that was at 3 is handled next
          // as index 2.
          for (i = 0; i < this.cardsInPlay.Count; ) {
            int cardsInPlayCount;
            cardsInPlayCount = this.cardsInPlay.Count;
            Card cardInPlay;
            cardInPlay = this.cardsInPlay[i];
            cardInPlay.resolveOngoingEffects();
            if (cardsInPlayCount == this.cardsInPlay.Count) {
              cardInPlay.attachTriggers();
              i++;
            }
          }
          this.updateCards();
          // Only the first initiative kind held by the first player is handled, checked in this
          // order: choose, target, discard, trigger, end of turn, then general play.
          if (TurnHelper.chooseInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
              // On timeout a pending choice is cancelled, reset and dropped.
              this.actionWaitingForChoosing.cancel(false);
              this.actionWaitingForChoosing.reset();
              this.actionWaitingForChoosing = null;
            }
          }
          else if (TurnHelper.targetInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
              // On timeout, an uncancelable targeting action receives the first card that can be
              // targeted, in candidate-list order.
              if (!this.actionWaitingForTarget.uncancelable) {
                this.actionWaitingForTarget.cancel(true);
              }
              else {
                // Candidates are cards in play, the tops of the resource pile, main deck and
                // consumed pile, the opponent's cards in play, the hand, the shown cards and the
                // source cards of stacked actions.
                List<Card> allCards;
                allCards = new List<Card>();
                allCards.AddRange(this.cardsInPlay);
                if (this.resourcePile.Count > 0) {
                  allCards.Add(this.resourcePile.Top());
                }
                if (this.mainDeck.Count > 0) {
                  allCards.Add(this.mainDeck.Top());
                }
                if (this.consumedPile.Count > 0) {
                  allCards.Add(this.consumedPile.Top());
                }
                allCards.AddRange(this.opponent.cardsInPlay);
                allCards.AddRange(this.hand);
                allCards.AddRange(this.showCards);
                foreach (Action stackedAction in this.stack.actions) {
                  if (stackedAction.source != null) {
                    allCards.Add(stackedAction.source);
                  }
                }
                this.checkTargets(allCards);
                foreach (Card card in allCards) {
                  if (card.canBeTargeted) {
                    this.actionWaitingForTarget.setTarget(card);
                    break;
                  }
                }
              }
            }
            else {
              List<Card> allCards;
              allCards = new List<Card>();
              allCards.AddRange(this.cardsInPlay);
              if (this.resourcePile.Count > 0) {
                allCards.Add(this.resourcePile.Top());
              }
              if (this.mainDeck.Count > 0) {
                allCards.Add(this.mainDeck.Top());
              }
              if (this.consumedPile.Count > 0) {
                allCards.Add(this.consumedPile.Top());
              }
              allCards.AddRange(this.opponent.cardsInPlay);
              allCards.AddRange(this.hand);
              allCards.AddRange(this.showCards);
              foreach (Action stackedAction in this.stack.actions) {
                if (stackedAction.source != null) {
                  allCards.Add(stackedAction.source);
                }
              }
              this.checkTargets(allCards);
            }
          }
          else if (TurnHelper.discardInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
              // On timeout, energy is paid from the top of the main deck, then the consumed pile,
              // then the resource pile. Each loop keeps going only while setTarget lowers
              // energyToLose or empties that pile.
              while (this.mainDeck.Count > 0 && this.loseEnergyAction.energyToLose > 0) {
                this.loseEnergyAction.setTarget(this.mainDeck.Top());
              }
              while (this.consumedPile.Count > 0 && this.loseEnergyAction.energyToLose > 0) {
                this.loseEnergyAction.setTarget(this.consumedPile.Top());
              }
              while (this.resourcePile.Count > 0 && this.loseEnergyAction.energyToLose > 0) {
                this.loseEnergyAction.setTarget(this.resourcePile.Top());
              }
              this.timeConsumed = false;
              this.resetTimeConsumed = true;
            }
            else {
              // Without a timeout, the lose-energy action is performed with no card argument.
              this.loseEnergyAction.perform(null);
            }
          }
          else if (TurnHelper.triggerInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            this.unsetTargeteableCards();
          }
          else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            // At the end of its own turn the player recycles, clears the per-turn activation and
            // pool flags, fully resets cards and effects on both sides, then passes.
            this.recycle();
            this.activationActionPerformed = false;
            this.addPoolCardAction.cardAdded = false;
            foreach (Card card in this.cardsInPlay) {
              card.reset(true, this.firstPlayer);
            }
            foreach (Card opponentCard in this.opponent.cardsInPlay) {
              opponentCard.reset(true, this.firstPlayer);
            }
            foreach (Action action in this.actions) {
              action.resetEffects(this.firstPlayer, true);
            }
            foreach (Action opponentAction in this.opponent.actions) {
              opponentAction.resetEffects(this.firstPlayer, true);
            }
            this.destroyAction.resetEffects(this.firstPlayer, true);
            this.opponent.destroyAction.resetEffects(this.firstPlayer, true);
            this.damageAction.resetEffects(this.firstPlayer, true);
            this.opponent.damageAction.resetEffects(this.firstPlayer, true);
            this.drawDestinyAction.resetEffects(this.firstPlayer, true);
            this.opponent.drawDestinyAction.resetEffects(this.firstPlayer, true);
            this.winCombatAction.resetEffects(this.firstPlayer, true);
            this.opponent.winCombatAction.resetEffects(this.firstPlayer, true);
            this.activateAbilityAction.resetEffects(this.firstPlayer, true);
            this.opponent.activateAbilityAction.resetEffects(this.firstPlayer, true);
            this.pass(false);
          }
          else {
            this.unsetAllCards();
            bool hasSelectableCards;
            hasSelectableCards = false;
            this.discardPile.enforceOrganize();
            bool battleSideEmpty;
            battleSideEmpty = false;
            // During an active combat step on the first player's own turn, a battle is aborted if
            // either side has no units at a battle location.
            if (TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP) {
              foreach (Location location in this.table.locations) {
                if (location.battleHere && (location.unitsHerePlayer1.Count == 0 || location.unitsHerePlayer2.Count == 0)) {
                  battleSideEmpty = true;
                }
              }
            }
            if (battleSideEmpty) {
              TurnHelper.abortBattle();
            }
              List<Card> allCards;
              allCards = new List<Card>();
              allCards.AddRange(this.cardsInPlay);
              if (this.resourcePile.Count > 0) {
                allCards.Add(this.resourcePile.Top());
              }
              if (this.mainDeck.Count > 0) {
                allCards.Add(this.mainDeck.Top());
              }
              if (this.consumedPile.Count > 0) {
                allCards.Add(this.consumedPile.Top());
              }
              allCards.AddRange(this.opponent.cardsInPlay);
              allCards.AddRange(this.hand);
              allCards.AddRange(this.showCards);
              foreach (Action stackedAction in this.stack.actions) {
                if (stackedAction.source != null) {
                  allCards.Add(stackedAction.source);
                }
              }
              // While a target is pending, only targets are marked. Otherwise the playable actions
              // and abilities are evaluated.
              if (this.actionWaitingForTarget != null) {
                hasSelectableCards = this.checkTargets(allCards);
              }
              else {
                hasSelectableCards = this.checkActions(allCards);
              }
              // The player passes on its own only when nothing is selectable, the timer is off, it
              // holds both turn and initiative, the combat step is not fate, attrition, force,
              // loss or regroup, and no tutorial is running.
              if (!hasSelectableCards && !this.timerActivated && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP && TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP && TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP && TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP  && !BattleTutorial.tutorialEnabled) {

                Debug.Log("First player passes automatically");
                flagActivatePassButton = false;
                this.pass(false);
              }
          }
          if (flagActivatePassButton) {
            this.setPassButtonActivated(true);
          }
        }
      }
    }
  }

  /// <summary>
  /// Marks each candidate that the pending targeting action accepts, and returns whether at least
  /// one was marked.
  /// </summary>
  private bool checkTargets(List<Card> allCards) {
    bool result;
    result = false;
    foreach (Card card in allCards) {
      if (this.actionWaitingForTarget.checkTarget(card)) {
        card.setCanBeTargeted(true, this.firstPlayer);
        result = true;
      }
    }
    return result;
  }

  /// <summary>
  /// For each card, tests every action in list order and then every activated ability. Matches are
  /// marked selectable, and their indexes are recorded on the card. Returns whether anything
  /// matched.
  /// </summary>
  private bool checkActions(List<Card> allCards) {
    bool result = false;
    foreach (Card card in allCards) {
      int actionIndex = 0;
      foreach (Action action in this.actions) {
        if (action.check(card)) {

          // These battle and activation actions are performed as soon as any card passes their
          // check. The scan then stops, so later cards are not marked in this pass.
          if (action == this.drawBattleDestinyAction) {
            result = true;
            action.perform(card);
            return true;
          }
          if (action == this.sufferAttritionAction) {
            result = true;
            action.perform(card);
            return true;
          }
          if (action == this.battlePowerAction) {
            result = true;
            action.perform(card);
            return true;
          }
          if (action == this.sufferCasualtiesAction) {
            result = true;
            action.perform(card);
            return true;
          }
          if (action == this.endBattleAction) {
            result = true;
            action.perform(card);
            return true;
          }
          else if(action == this.activationAction) {
            result = true;
            action.perform(card);
            return true;
          }

          result = true;
          card.setCanBeSelected(true, this.firstPlayer);
          // The recorded index is the action's position in this.actions, counted for every action,
          // not only for matching ones.
          card.addApplicableAction(actionIndex, this.firstPlayer);
        }
        actionIndex++;
      }
      int abilityIndex = 0;
      foreach (ActivatedAbility activatedAbility in card.activatedAbilities) {
        // A new instance replaces the activateAbilityAction field for each ability checked. After
        // a scan the field holds the one built for the last ability examined, and the next refresh
        // resets that instance's effects.
        this.activateAbilityAction = new ActivateAbilityAction((SmartPlayer)this);
        this.activateAbilityAction.setAbility(activatedAbility);
        if (this.activateAbilityAction.check(card)) {
          card.setCanBeSelected(true, this.firstPlayer);
          result = true;
          card.addActivableAbility(abilityIndex, this.firstPlayer);
        }
        abilityIndex++;
      }
    }
    return result;
  }

  /// <summary>
  /// Replaces showCards with the given cards that are neither in play nor in hand. These cards then
  /// join the candidate lists used for targeting and actions.
  /// </summary>
  public void showCardsToSelect(IList<Card> cards) {
    this.showCards.Clear();
    foreach (Card card in cards) {
      if (!card.isInPlay && !this.hand.Contains(card)) {
        this.showCards.Add(card);
      }
    }
  }

  /// <summary>
  /// Reserve lights turn off once the activation action is done and turn on during the first
  /// player's production phase while the main deck has cards; in any other state they keep their
  /// last intensity.
  /// </summary>
  private void UpdateDeckLights() {
    if (this.activationActionPerformed) {
      foreach (Light light in this.reserveLights) {
        light.intensity = 0f;
      }
    }
    else if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && mainDeck.Count > 0) {
      foreach (Light light in this.reserveLights) {
        light.intensity = 5f;
      }
    }

    if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && resourcePile.Count > 0 && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN) {
      foreach (Light light in this.activeLights) {
        light.intensity = 5f;
      }
    }
    else {
      foreach (Light light in this.activeLights) {
        light.intensity = 0f;
      }
    }
  }

  /// <summary>
  /// Creates the six default location cards by name and adds each one both to tableLocations and to
  /// cardsInPlay, so they take part in refreshes and candidate lists like any other card in play.
  /// </summary>
  public void startLocations() {
    Card airCenterFlank = this.createCard("AirCenterFlank");
    this.tableLocations.Add(airCenterFlank);
    this.cardsInPlay.Add(airCenterFlank);
    Card groundCenterFlank = this.createCard("GroundCenterFlank");
    this.tableLocations.Add(groundCenterFlank);
    this.cardsInPlay.Add(groundCenterFlank);
    Card groundLeftFlank = this.createCard("GroundLeftFlank");
    this.tableLocations.Add(groundLeftFlank);
    this.cardsInPlay.Add(groundLeftFlank);
    Card airRightFlank = this.createCard("AirRightFlank");
    this.tableLocations.Add(airRightFlank);
    this.cardsInPlay.Add(airRightFlank);
    Card airLeftFlank = this.createCard("AirLeftFlank");
    this.tableLocations.Add(airLeftFlank);
    this.cardsInPlay.Add(airLeftFlank);
    Card groundRightFlank = this.createCard("GroundRightFlank");
    this.tableLocations.Add(groundRightFlank);
    this.cardsInPlay.Add(groundRightFlank);
  }
}
