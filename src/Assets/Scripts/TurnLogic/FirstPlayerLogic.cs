using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FirstPlayerLogic : SmartPlayer {

  public bool updateDebug;
  public List<Light> reserveLights = new List<Light>();
  public List<Light> activeLights = new List<Light>();
  
  // Use this for initialization
  void Awake() {
    this.gameConceded = false;
    if (this.networkmanagergame == null) {
      this.networkmanagergame = GameObject.Find("/Table").GetComponent<NetworkManagerGame>();
    }
    if (this.networkmanagergame.isNonMasterClientInRoom()) {
      this.enabled = false;
    }
  }

  public override void PlayerUpdate() {
    this.timerActivated = this.stopTimerButton.getActivation(true);
    if (this.initialActionsPerformed && this.winGameAction != null && this.winGameAction.check(null)) {
      this.winGameAction.perform(null);
    }

    if (TurnHelper.combatStep != TurnHelper.CombatStep.NONE && GameHelper.combatLocation == null) {
      foreach (Location location in this.table.locations) {
        if (location.battleHere) {
          GameHelper.combatLocation = location;
        }
      }
    }
    if (!this.initialActionsPerformed && GameHelper.gameType != GameHelper.GameType.CHALLENGE) {
      bool flagProceed;
      flagProceed = false;
      if ((this.discardPile.ready && this.mainDeck.ready && this.hand.ready && this.tableLocations.ready && this.consumedPile.ready &&
          this.opponent.hand.ready && this.opponent.discardPile.ready && this.opponent.mainDeck.ready && opponent.consumedPile.ready) 
          || this.table.textAssetName != "" || GameHelper.usingAI || GameHelper.gameType == GameHelper.GameType.CHALLENGE) {
        flagProceed = true;
      }

      if (flagProceed) {
        if (GameHelper.gameType == GameHelper.GameType.PRESET || GameHelper.gameType == GameHelper.GameType.TUTORIAL) {
          this.initialActionsPerformed = true;
        }
        else if (this.hasToStartLocations) {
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
          if (this.shuffleDeck) {
            this.mainDeck.shuffle();
          }
          this.hasToShuffleDeck = false;
          this.mainDeck.enforceOrganize();
          this.hasToChooseWhoGoesFirst = true;
        }
        else if (this.hasToChooseWhoGoesFirst) {
          if (GameHelper.gameType != GameHelper.GameType.SKIRMISH || (GameHelper.gameType == GameHelper.GameType.SKIRMISH && GameHelper.skirmishLoaded)) {
            this.hasToChooseWhoGoesFirst = false;
            TurnHelper.whoGoesFirstChoosen = true;
            TurnHelper.whoGoesFirst();
          }
        }
        else if (this.hasToDrawHand) {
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
      if (!this.invoking && !this.opponent.invoking && !Stack.resolveStack) {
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
          if (this.timeConsumed) {
            this.pass(false);
          }
          bool flagActivatePassButton;
          flagActivatePassButton = true;
          this.setPassButtonActivated(false);
          TurnHelper.player1LogicHasToBeUpdated = false;
          this.unsetSelectableCards();
          this.unsetTargeteableCards();
          foreach (Action action in this.actions) {
            if (!action.isStacked() && !action.isPerforming() && !action.hasTriggeredSomething() && !action.isResolving() && !action.waitingForChoosing) {
              action.reset();
            }
            action.resetEffects(this.firstPlayer, false);
          }
          foreach (Action action2 in this.opponent.actions) {
            action2.resetEffects(this.firstPlayer, false);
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
          foreach (Card card2 in this.opponent.cardsInPlay) {
            card2.reset(false, this.firstPlayer);
          }
          int i;
          for (i = 0; i < this.cardsInPlay.Count; ) {
            int num;
            num = this.cardsInPlay.Count;
            Card card3;
            card3 = this.cardsInPlay[i];
            card3.resolveOngoingEffects();
            if (num == this.cardsInPlay.Count) {
              card3.attachTriggers();
              i++;
            }
          }
          this.updateCards();
          if (TurnHelper.chooseInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
              this.actionWaitingForChoosing.cancel(false);
              this.actionWaitingForChoosing.reset();
              this.actionWaitingForChoosing = null;
            }
          }
          else if (TurnHelper.targetInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
              if (!this.actionWaitingForTarget.uncancelable) {
                this.actionWaitingForTarget.cancel(true);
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
                foreach (Action action3 in this.stack.actions) {
                  if (action3.source != null) {
                    allCards.Add(action3.source);
                  }
                }
                this.checkTargets(allCards);
                foreach (Card card4 in allCards) {
                  if (card4.canBeTargeted) {
                    this.actionWaitingForTarget.setTarget(card4);
                    break;
                  }
                }
              }
            }
            else {
              List<Card> allCards2;
              allCards2 = new List<Card>();
              allCards2.AddRange(this.cardsInPlay);
              if (this.resourcePile.Count > 0) {
                allCards2.Add(this.resourcePile.Top());
              }
              if (this.mainDeck.Count > 0) {
                allCards2.Add(this.mainDeck.Top());
              }
              if (this.consumedPile.Count > 0) {
                allCards2.Add(this.consumedPile.Top());
              }
              allCards2.AddRange(this.opponent.cardsInPlay);
              allCards2.AddRange(this.hand);
              allCards2.AddRange(this.showCards);
              foreach (Action action4 in this.stack.actions) {
                if (action4.source != null) {
                  allCards2.Add(action4.source);
                }
              }
              this.checkTargets(allCards2);
            }
          }
          else if (TurnHelper.discardInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            if (this.timeConsumed) {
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
              this.loseEnergyAction.perform(null);
            }
          }
          else if (TurnHelper.triggerInitiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            this.unsetTargeteableCards();
          }
          else if (TurnHelper.phase == TurnHelper.Phase.ENDTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) {
            this.recycle();
            this.activationActionPerformed = false;
            this.addPoolCardAction.cardAdded = false;
            foreach (Card card5 in this.cardsInPlay) {
              card5.reset(true, this.firstPlayer);
            }
            foreach (Card card6 in this.opponent.cardsInPlay) {
              card6.reset(true, this.firstPlayer);
            }
            foreach (Action action5 in this.actions) {
              action5.resetEffects(this.firstPlayer, true);
            }
            foreach (Action action6 in this.opponent.actions) {
              action6.resetEffects(this.firstPlayer, true);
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
            bool flag;
            flag = false;
            this.discardPile.enforceOrganize();
            bool flag2;
            flag2 = false;
            if (TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && TurnHelper.combatStep != TurnHelper.CombatStep.NONE && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP) {
              foreach (Location location in this.table.locations) {
                if (location.battleHere && (location.unitsHerePlayer1.Count == 0 || location.unitsHerePlayer2.Count == 0)) {
                  flag2 = true;
                }
              }
            }
            if (flag2) {
              TurnHelper.abortBattle();
            }
              List<Card> allCards3;
              allCards3 = new List<Card>();
              allCards3.AddRange(this.cardsInPlay);
              if (this.resourcePile.Count > 0) {
                allCards3.Add(this.resourcePile.Top());
              }
              if (this.mainDeck.Count > 0) {
                allCards3.Add(this.mainDeck.Top());
              }
              if (this.consumedPile.Count > 0) {
                allCards3.Add(this.consumedPile.Top());
              }
              allCards3.AddRange(this.opponent.cardsInPlay);
              allCards3.AddRange(this.hand);
              allCards3.AddRange(this.showCards);
              foreach (Action action7 in this.stack.actions) {
                if (action7.source != null) {
                  allCards3.Add(action7.source);
                }
              }
              if (this.actionWaitingForTarget != null) {
                flag = this.checkTargets(allCards3);
              }
              else {
                flag = this.checkActions(allCards3);
              }
              if (!flag && !this.timerActivated && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP && TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP && TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP && TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP && TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP  && !BattleTutorial.tutorialEnabled) {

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

  private bool checkActions(List<Card> allCards) {
    bool result = false;
    foreach (Card card in allCards) {
      int num = 0;
      foreach (Action action in this.actions) {
        if (action.check(card)) {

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
          card.addApplicableAction(num, this.firstPlayer);
        }
        num++;
      }
      int num2 = 0;
      foreach (ActivatedAbility activatedAbility in card.activatedAbilities) {
        this.activateAbilityAction = new ActivateAbilityAction((SmartPlayer)this);
        this.activateAbilityAction.setAbility(activatedAbility);
        if (this.activateAbilityAction.check(card)) {
          card.setCanBeSelected(true, this.firstPlayer);
          result = true;
          card.addActivableAbility(num2, this.firstPlayer);
        }
        num2++;
      }
    }
    return result;
  }

  public void showCardsToSelect(IList<Card> cards) {
    this.showCards.Clear();
    foreach (Card card in cards) {
      if (!card.isInPlay && !this.hand.Contains(card)) {
        this.showCards.Add(card);
      }
    }
  }

  private void UpdateDeckLights() {
    if (this.activationActionPerformed) {
      foreach (Light light in this.reserveLights) {
        light.intensity = 0f;
      }
    }
    else if (TurnHelper.phase == TurnHelper.Phase.PRODUCTIONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && mainDeck.Count > 0) {
      foreach (Light light2 in this.reserveLights) {
        light2.intensity = 5f;
      }
    }

    if (TurnHelper.phase == TurnHelper.Phase.DRAWPHASE && resourcePile.Count > 0 && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN) {
      foreach (Light light3 in this.activeLights) {
        light3.intensity = 5f;
      }
    }
    else {
      foreach (Light light3 in this.activeLights) {
        light3.intensity = 0f;
      }
    }
  }

  public void startLocations() {
    Card card = this.createCard("AirCenterFlank");
    this.tableLocations.Add(card);
    this.cardsInPlay.Add(card);
    Card card2 = this.createCard("GroundCenterFlank");
    this.tableLocations.Add(card2);
    this.cardsInPlay.Add(card2);
    Card card3 = this.createCard("GroundLeftFlank");
    this.tableLocations.Add(card3);
    this.cardsInPlay.Add(card3);
    Card card4 = this.createCard("AirRightFlank");
    this.tableLocations.Add(card4);
    this.cardsInPlay.Add(card4);
    Card card5 = this.createCard("AirLeftFlank");
    this.tableLocations.Add(card5);
    this.cardsInPlay.Add(card5);
    Card card6 = this.createCard("GroundRightFlank");
    this.tableLocations.Add(card6);
    this.cardsInPlay.Add(card6);
  }
}
