/*
 * Runs a scripted battle tutorial as a step machine over a fixed list of step names. The
 * constructor sets that list and the default camera pose. Awake resets the shared game helpers and
 * loads the tutorial preset when the static tutorialEnabled flag is set, and Start either switches
 * the object off or prepares the scene. While the tutorial runs, each OnGUI call reads the current
 * step name at actualWindow, draws that step's window, aims the camera and moves on through
 * changeWindow, which fires on an OK button, a game-state check or a delayed Invoke. The waiting
 * flag stops delayed calls from being scheduled twice in one step, and playerHalt decides at the
 * end of OnGUI whether the player is paused.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// The step list, the player and opponent, the table, the camera and every on-screen text are wired
/// together here. The only way forward is actualWindow, which changeWindow raises by one, so a step
/// can finish through a button, through game state reaching a set point, or through a timer.
/// </summary>
public class BattleTutorial : MonoBehaviour {
        /// <summary>
        /// Unity calls this constructor when it creates the component, so only plain field setup
        /// belongs here. Scene objects such as the player, table and camera are not usable yet and
        /// are used from Awake and Start on.
        /// </summary>
        public BattleTutorial() {
            // The prefix for every localized key this tutorial reads. For example, window3's line1
            // is looked up as this prefix followed by "window3/line1".
            path = "tutorial/extractAndCombat/";
            gui = new NecromancerGui();
            // The camera returns to this pose in most combat steps. Steps that zoom in on a deck
            // or pile set their own position and rotation instead.
            defaultCameraPosition = new Vector3(0f, 4.487833f, -5.8f);
            defaultCameraRotation = Quaternion.Euler(51f, 0f, 0f);
            // The order of these names is the order of the tutorial. OnGUI compares the entry at
            // actualWindow against each name in turn. An entry that matches no branch is read with
            // float.Parse as a delay in seconds, so a new entry must either be handled in OnGUI or
            // be a number.
            windowsArray = new string[] {
                "intro",
                "extract1",
                "discard",
                "opponentDiscards1",
                "extract2",
                "opponentDiscards2",
                "battle",
                "initBattle",
                "battlePanel",
                "interrupts1",
                "fate",
                "showFatePlayer1",
                "showFatePlayer2",
                "fateEffect",
                "damageUnits",
                "opponentDamageUnits",
                "waitForOpponentToDamage",
                "interrupts2",
                "power",
                "showPower",
                "powerEffect",
                "absorbCombatDamage",
                "interrupts3",
                "regroup",
                "opponentRegroup",
                "end" };
        }
        /// <summary>
        /// Static, so it keeps its value across scene loads. It must be true before this scene's
        /// Awake runs for the tutorial to set itself up, and the end and exit windows set it back
        /// to false before returning to the menu.
        /// </summary>
        public static bool tutorialEnabled = false;
        /// <summary>
        /// Awake runs before any Start in the scene, so the shared helpers are reset and the
        /// table's preset name is chosen before the other components begin their own setup.
        /// </summary>
        private void Awake() {
            if (tutorialEnabled) {
                GameHelper.gameType = GameHelper.GameType.TUTORIAL;
                // Names the text asset the table loads its starting layout from. The scripted
                // steps depend on that layout, for example on card counts and on the unit damaged
                // later on.
                table.textAssetName = "ExtractCombatTutorialPreset";
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
                TurnHelper.reset();
                GameHelper.Reset();
                Stack.Reset();
            }
        }
        /// <summary>
        /// Fills every tutorial string from the language component. OnGUI calls it once, on its
        /// first call, through the textReady flag, so the language component is already initialized
        /// by then.
        /// </summary>
        private void getLanguageTags() {
            this.win1header = this.language.getFromTag(this.path + "window1/header");
            this.win1line1 = this.language.getFromTag(this.path + "window1/line1");
            this.win2header = this.language.getFromTag(this.path + "window2/header");
            this.win2line1 = this.language.getFromTag(this.path + "window2/line1");
            this.win2line2 = this.language.getFromTag(this.path + "window2/line2");
            this.win3header = this.language.getFromTag(this.path + "window3/header");
            this.win3line1 = this.language.getFromTag(this.path + "window3/line1");
            this.win4header = this.language.getFromTag(this.path + "window4/header");
            this.win4line1 = this.language.getFromTag(this.path + "window4/line1");
            this.win4line2 = this.language.getFromTag(this.path + "window4/line2");
            this.win5header = this.language.getFromTag(this.path + "window5/header");
            this.win5line1 = this.language.getFromTag(this.path + "window5/line1");
            this.win5line2 = this.language.getFromTag(this.path + "window5/line2");
            // Window 6 and some later windows have no header of their own. Their window functions
            // reuse an earlier header, such as win5header or win14header.
            this.win6line1 = this.language.getFromTag(this.path + "window6/line1");
            this.win6line2 = this.language.getFromTag(this.path + "window6/line2");
            this.win7header = this.language.getFromTag(this.path + "window7/header");
            this.win7line1 = this.language.getFromTag(this.path + "window7/line1");
            this.win8header = this.language.getFromTag(this.path + "window8/header");
            this.win8line1 = this.language.getFromTag(this.path + "window8/line1");
            this.win8line2 = this.language.getFromTag(this.path + "window8/line2");
            this.win8line3 = this.language.getFromTag(this.path + "window8/line3");
            this.win9header = this.language.getFromTag(this.path + "window9/header");
            this.win9line1 = this.language.getFromTag(this.path + "window9/line1");
            this.win9line2 = this.language.getFromTag(this.path + "window9/line2");
            this.win9line3 = this.language.getFromTag(this.path + "window9/line3");
            this.win10line1 = this.language.getFromTag(this.path + "window10/line1");
            this.win10line2 = this.language.getFromTag(this.path + "window10/line2");
            this.win11header = this.language.getFromTag(this.path + "window11/header");
            this.win11line1 = this.language.getFromTag(this.path + "window11/line1");
            this.win11line2 = this.language.getFromTag(this.path + "window11/line2");
            this.win11line3 = this.language.getFromTag(this.path + "window11/line3");
            this.win12line1 = this.language.getFromTag(this.path + "window12/line1");
            this.win12line2 = this.language.getFromTag(this.path + "window12/line2");
            this.win13header = this.language.getFromTag(this.path + "window13/header");
            this.win13line1 = this.language.getFromTag(this.path + "window13/line1");
            this.win13line2 = this.language.getFromTag(this.path + "window13/line2");
            this.win13line3 = this.language.getFromTag(this.path + "window13/line3");
            this.win14header = this.language.getFromTag(this.path + "window14/header");
            this.win14line1 = this.language.getFromTag(this.path + "window14/line1");
            this.win14line2 = this.language.getFromTag(this.path + "window14/line2");
            this.win15line1 = this.language.getFromTag(this.path + "window15/line1");
            this.win15line2 = this.language.getFromTag(this.path + "window15/line2");
            this.win16line1 = this.language.getFromTag(this.path + "window16/line1");
            this.win17line1 = this.language.getFromTag(this.path + "window17/line1");
            this.win17line2 = this.language.getFromTag(this.path + "window17/line2");
            this.win17line3 = this.language.getFromTag(this.path + "window17/line3");
            this.win18header = this.language.getFromTag(this.path + "window18/header");
            this.win18line1 = this.language.getFromTag(this.path + "window18/line1");
            this.win18line2 = this.language.getFromTag(this.path + "window18/line2");
            this.win18line3 = this.language.getFromTag(this.path + "window18/line3");
            this.win19line1 = this.language.getFromTag(this.path + "window19/line1");
            // The exit texts and the cancel label sit outside the tutorial prefix, so other
            // tutorials can share them.
            this.exitHeader = this.language.getFromTag("tutorial/exit/header");
            this.exitLine1 = this.language.getFromTag("tutorial/exit/line1");
            this.lblCancel = this.language.getFromTag("cancel");
        }
        /// <summary>
        /// When the tutorial is off, the whole object is switched off, which also stops its OnGUI.
        /// When it is on, the scene is adjusted for the scripted match.
        /// </summary>
        private void Start() {
            if (!BattleTutorial.tutorialEnabled) {
                this.gameObject.active = false;
            } else {
                // Switches off every EnergyRing under the camera, together with its children, for
                // the length of the tutorial.
                EnergyRing[] rings = this.camera.GetComponentsInChildren<EnergyRing>();
                foreach (EnergyRing ring in rings) {
                    ring.gameObject.SetActiveRecursively(false);
                }
                // Marks the opponent as ready so the turn logic does not wait for a second player
                // who is only scripted here.
                TurnHelper.otherPlayerReady = true;
                // Moves the opponent's discard pile to a fixed spot on the table. The camera
                // positions used in the discard steps aim at that area.
                this.opponent.discardPile.transform.position = new Vector3(-6.7f, -0.25f, 3.76f);
            }
        }
        /// <summary>
        /// Moves to the next step and clears the per-step flags, so the next step can schedule its
        /// own timers. OnGUI calls it directly, the window buttons call it, and Invoke calls it by
        /// name after a delay.
        /// </summary>
        private void changeWindow() {
            this.actualWindow = this.actualWindow + 1;
            this.waiting = false;
            this.unmarkedDone = false;
            // Once the index passes the last entry, tutorialEnded stops OnGUI from indexing
            // windowsArray again. Clearing playerHalt means the final block in OnGUI lets the
            // player act freely. With the 26 entries here, the call made from "end" would set
            // actualWindow to 26 and end the tutorial.
            if (this.actualWindow >= this.windowsArray.Length) {
                this.tutorialEnded = true;
                this.playerHalt = false;
            }
        }
        /// <summary>
        /// Clears the selection and targeting flags and the visual mark on every card in the
        /// player's hand.
        /// </summary>
        private void unmarkCards() {
            foreach (Card card in this.player.hand) {
                card.canBeSelected = false;
                card.canBeTargeted = false;
                card.unmark();
            }
        }
        /// <summary>
        /// Same as unmarkCards(), but any hand card whose name equals the given string keeps its
        /// flags and mark. That way a single card can stay playable while the rest of the hand is
        /// locked.
        /// </summary>
        private void unmarkCards(string exception) {
            foreach (Card card in this.player.hand) {
                if (card.name != exception) {
                    card.canBeSelected = false;
                    card.canBeTargeted = false;
                    card.unmark();
                }
            }
        }
        /// <summary>
        /// Invoke can only call methods on this component by name, so this wrapper lets a timer
        /// trigger the static TurnHelper.updatePlayersLogic.
        /// </summary>
        private void updatePlayerLogic() {
            TurnHelper.updatePlayersLogic();
        }
        private string lblCancel;
        public Language language;
        /// <summary>
        /// Set on the first OnGUI call so the localized strings are fetched once and not every
        /// frame.
        /// </summary>
        private bool textReady;
        /// <summary>
        /// Localized texts, one group per tutorial window. They are empty until the first OnGUI
        /// call runs getLanguageTags.
        /// </summary>
        private string win1header;
        private string win1line1;
        private string win2header;
        private string win2line1;
        private string win2line2;
        private string win3header;
        private string win3line1;
        private string win4header;
        private string win4line1;
        private string win4line2;
        private string win5header;
        private string win5line1;
        private string win5line2;
        private string win6line1;
        private string win6line2;
        private string win7header;
        private string win7line1;
        private string win8header;
        private string win8line1;
        private string win8line2;
        private string win8line3;
        private string win9header;
        private string win9line1;
        private string win9line2;
        private string win9line3;
        private string win10line1;
        private string win10line2;
        private string win11header;
        private string win11line1;
        private string win11line2;
        private string win11line3;
        private string win12line1;
        private string win12line2;
        private string win13header;
        private string win13line1;
        private string win13line2;
        private string win13line3;
        private string win14header;
        private string win14line1;
        private string win14line2;
        private string win15line1;
        private string win15line2;
        private string win16line1;
        private string win17line1;
        private string win17line2;
        private string win17line3;
        private string win18header;
        private string win18line1;
        private string win18line2;
        private string win18line3;
        private string win19line1;
        private string exitHeader;
        private string exitLine1;
        public GUISkin GUISkin;
        /// <summary>
        /// The scene's two players. Some steps also reach the opponent as player.opponent, so both
        /// references are expected to point at the same side.
        /// </summary>
        public SmartPlayer player;
        public SmartPlayer opponent;
        public PlayerGUI playerGUI;
        public Table table;
        public MainCamera camera;
        /// <summary>
        /// Screen rectangles for each step window. OnGUI rebuilds them on every call from the
        /// current screen size, and the window functions read their width to size the window
        /// header.
        /// </summary>
        private Rect introWindow;
        private Rect extract1Window;
        private Rect extract2Window;
        private Rect discardWindow;
        private Rect battleWindow;
        private Rect initBattleWindow;
        private Rect battlePanelWindow;
        private Rect interrupts1Window;
        private Rect fateWindow;
        private Rect fateEffectWindow;
        private Rect damageUnitsWindow;
        private Rect opponentDamageUnitsWindow;
        private Rect interrupts2Window;
        private Rect powerWindow;
        private Rect powerEffectWindow;
        private Rect absorbCombatDamageWindow;
        private Rect interrupts3Window;
        private Rect regroupWindow;
        private Rect endWindow;
        private Rect exitWindow;
        /// <summary>
        /// Controls the exit confirmation window. The cancel button in exit clears it.
        /// </summary>
        private bool showExitWindow;
        private string path;
        /// <summary>
        /// Index into windowsArray for the current step. Only changeWindow raises it, and OnGUI
        /// reads it only while tutorialEnded is false, which keeps it inside the array.
        /// </summary>
        public int actualWindow;
        private NecromancerGui gui;
        /// <summary>
        /// True once the current step has scheduled its Invoke calls or run its one-off logic
        /// update. OnGUI runs several times per frame, so without this flag the timers would be
        /// queued again on every call. changeWindow clears it.
        /// </summary>
        private bool waiting;
        private Vector3 defaultCameraPosition;
        private Quaternion defaultCameraRotation;
        /// <summary>
        /// Set by changeWindow when the last step is passed. OnGUI then stops drawing tutorial
        /// windows.
        /// </summary>
        private bool tutorialEnded;
        /// <summary>
        /// Recomputed by the active step on each OnGUI call. When true, the final block of OnGUI
        /// marks the turn as not updated and puts the player on hold; when false, it releases the
        /// player.
        /// </summary>
        private bool playerHalt;
        /// <summary>
        /// Set in the showFatePlayer1 step. Because the field is private and nothing else in this
        /// class clears it, the hold and release block at the end of OnGUI stops running from that
        /// step on.
        /// </summary>
        private bool drawingFate;
        /// <summary>
        /// Cleared on every step change by changeWindow.
        /// </summary>
        private bool unmarkedDone;
        private string[] windowsArray;
        /// <summary>
        /// Drives the tutorial. On each GUI event it loads the texts if needed, applies the skin
        /// and, unless the game menu or loading screen is up, runs the branch for the current step
        /// name. Then it applies playerHalt to the player. Steps that wait for game state check
        /// their condition on every call and call changeWindow as soon as it holds.
        /// </summary>
        private void OnGUI() {
            if (!this.textReady) {
                this.textReady = true;
                this.getLanguageTags();
            }
            GUI.skin = this.GUISkin;
            // All four conditions must hold for a step to run. While the in-game menu or the
            // loading screen is open, the step is frozen but the final hold and release block
            // still runs.
            if (!this.tutorialEnded && !GameHelper.displayingGameMenu && BattleTutorial.tutorialEnabled && !LoadingScreen.loadingScreen) {
                // The pass button is switched off at the start of every call, and only the
                // interrupt steps switch it back on. So the player can pass only where the
                // tutorial expects a pass.
                this.player.setPassButtonActivated(false);
                if (this.windowsArray[this.actualWindow] == "intro") {
                    this.playerHalt = false;
                    // Width and height are fixed, and the left edge is half the screen width minus
                    // half the window width, so the window is centred. On a 1280x720 screen, for
                    // example, this gives x = 640 - 200 = 440 and y = 360 - 150 = 210. The integer
                    // division happens before the cast to float.
                    this.introWindow = new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), 400f, 350f);
                    // All step windows use ID 0, which works because only one step window is drawn
                    // per call. The returned rectangle is stored, but it is rebuilt from the
                    // screen size on the next call.
                    this.introWindow = GUI.Window(0, this.introWindow, new GUI.WindowFunction(this.intro), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    // After the player has more than 14 cards in play, the turn logic is updated
                    // once for this step, and waiting blocks any repeat until the next step.
                    if (!this.waiting && this.player.cardsInPlay.Count > 14) {
                        TurnHelper.updatePlayersLogic();
                        this.waiting = true;
                    }
                } else if (this.windowsArray[this.actualWindow] == "extract1") {
                    this.playerHalt = false;
                    // This step has no OK button in its window. It ends when the player's stack
                    // holds at least one entry, which happens once the player acts on the table.
                    this.extract1Window = new Rect((float)(Screen.width / 2 - 530), (float)(Screen.height / 2 - 190), 400f, 380f);
                    this.extract1Window = GUI.Window(0, this.extract1Window, new GUI.WindowFunction(this.extract1), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    // Moves the camera to a closer, steeper view during this step. The camera
                    // script moves toward these desired values, and later steps set them back to
                    // the default pose.
                    this.camera.desiredPosition = new Vector3(3f, 5f, -2.8f);
                    this.camera.desiredRotation = Quaternion.Euler(68f, 0f, 0f);
                    if (this.player.stack.Count > 0) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "discard") {
                    // The window is shown, and the player held, only while the opponent still has
                    // energy to lose. At zero the step only resets the camera and waits for the OK
                    // button. Since the window is not drawn in that case, the step cannot end
                    // until energyToLose is positive again.
                    if (this.player.opponent.loseEnergyAction.energyToLose > 0) {
                        this.playerHalt = true;
                        this.discardWindow = new Rect((float)(Screen.width / 2 + 100), (float)(Screen.height / 2 - 220), 400f, 360f);
                        this.discardWindow = GUI.Window(0, this.discardWindow, new GUI.WindowFunction(this.discard), string.Empty);
                        GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                        GUI.EndGroup();
                    }
                    this.camera.moveToDefault();
                } else if (this.windowsArray[this.actualWindow] == "opponentDiscards1") {
                    this.playerHalt = false;
                    // Schedules the scripted opponent move once: one discard after 1.3 seconds,
                    // then both the step change and a turn logic update after 2 seconds. The
                    // camera moves toward the opponent's discard pile in the meantime.
                    if (!this.waiting) {
                        this.Invoke("opponentDiscards", 1.3f);
                        this.Invoke("changeWindow", 2f);
                        this.Invoke("updatePlayerLogic", 2f);
                        this.waiting = true;
                    }
                    this.camera.desiredPosition = new Vector3(-2.27f, 5.57f, -1.16f);
                    this.camera.desiredRotation = Quaternion.Euler(65f, 0f, 0f);
                } else if (this.windowsArray[this.actualWindow] == "extract2") {
                    this.playerHalt = false;
                    this.extract2Window = new Rect((float)(Screen.width / 2 + 100), (float)(Screen.height / 2 - 220), 400f, 400f);
                    this.extract2Window = GUI.Window(0, this.extract2Window, new GUI.WindowFunction(this.extract2), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = new Vector3(0f, 5f, -2.8f);
                    this.camera.desiredRotation = Quaternion.Euler(68f, 0f, 0f);
                    // Same pattern as extract1: the step ends as soon as the player's stack is not
                    // empty.
                    if (this.player.stack.Count > 0) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "opponentDiscards2") {
                    this.playerHalt = false;
                    // Only when the opponent has energy to lose, three discards are scheduled half
                    // a second apart, at 1.3, 1.8 and 2.3 seconds, and the step ends at 3.5
                    // seconds. If energyToLose is zero, nothing is scheduled and the step stays
                    // put.
                    if (this.player.opponent.loseEnergyAction.energyToLose > 0) {
                        if (!this.waiting) {
                            this.Invoke("opponentDiscards", 1.3f);
                            this.Invoke("opponentDiscards", 1.8f);
                            this.Invoke("opponentDiscards", 2.3f);
                            this.Invoke("changeWindow", 3.5f);
                            this.waiting = true;
                        }
                        this.camera.desiredPosition = new Vector3(-2.27f, 5.57f, -1.16f);
                        this.camera.desiredRotation = Quaternion.Euler(65f, 0f, 0f);
                    }
                } else if (this.windowsArray[this.actualWindow] == "battle") {
                    // The player is held while the battle explanation is open. The window's OK
                    // button switches the turn to the combat phase.
                    this.playerHalt = true;
                    this.battleWindow = new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 220), 400f, 350f);
                    this.battleWindow = GUI.Window(0, this.battleWindow, new GUI.WindowFunction(this.battle), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "initBattle") {
                    this.playerHalt = false;
                    this.initBattleWindow = new Rect((float)(Screen.width / 2 - 500), (float)(Screen.height / 2 - 220), 400f, 300f);
                    this.initBattleWindow = GUI.Window(0, this.initBattleWindow, new GUI.WindowFunction(this.initBattle), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    // Ends once the player's battle action has a source card, which is when the
                    // player has started a battle. Stack.resolveStack is set first so the stack
                    // resolves the battle action.
                    if (this.player.battleAction.source != null) {
                        Stack.resolveStack = true;
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "battlePanel") {
                    // Clears the player's card selection on every call, so nothing can be picked
                    // while the battle panel is explained.
                    this.player.unsetAllCards();
                    this.playerHalt = false;
                    this.battlePanelWindow = new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 220), 400f, 340f);
                    this.battlePanelWindow = GUI.Window(0, this.battlePanelWindow, new GUI.WindowFunction(this.battlePanel), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "interrupts1") {
                    this.player.unsetAllCards();
                    this.player.setPassButtonActivated(true);
                    this.playerHalt = false;
                    this.interrupts1Window = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 50), 400f, 370f);
                    this.interrupts1Window = GUI.Window(0, this.interrupts1Window, new GUI.WindowFunction(this.interrupts1), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.COMBATFATESTEP) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "fate") {
                    // The player is held while the fate rules are explained, and OK moves on to
                    // the scripted fate reveal.
                    this.playerHalt = true;
                    this.fateWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 185), 400f, 470f);
                    this.fateWindow = GUI.Window(0, this.fateWindow, new GUI.WindowFunction(this.fate), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "showFatePlayer1") {
                    // A one-pass step: it clears the player's invoking flag, sets drawingFate and
                    // moves straight on within the same call. From here on, the hold and release
                    // block at the end of OnGUI no longer runs.
                    this.player.invoking = false;
                    this.drawingFate = true;
                    this.changeWindow();
                } else if (this.windowsArray[this.actualWindow] == "showFatePlayer2") {
                    // Gives the fate reveal six seconds on screen before the next step.
                    if (!this.waiting) {
                        this.Invoke("changeWindow", 6f);
                        this.waiting = true;
                    }
                } else if (this.windowsArray[this.actualWindow] == "fateEffect") {
                    this.playerHalt = true;
                    // Clears card selection so the player can only press OK. OK passes for the
                    // player, so the combat continues past fate.
                    this.player.unsetAllCards();
                    this.fateEffectWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 100), 400f, 390f);
                    this.fateEffectWindow = GUI.Window(0, this.fateEffectWindow, new GUI.WindowFunction(this.fateEffect), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "damageUnits") {
                    this.playerHalt = false;
                    this.damageUnitsWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 100), 400f, 410f);
                    this.damageUnitsWindow = GUI.Window(0, this.damageUnitsWindow, new GUI.WindowFunction(this.damageUnits), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    // Ends when the player has dealt all the damage to assign: getAttrition(true)
                    // on the table location at index 1 must reach 0.
                    if (((Location)this.table.locations[1]).getAttrition(true) == 0) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "opponentDamageUnits") {
                    // Holds the player while the opponent's damage turn is explained. OK moves on
                    // to the scripted opponent response.
                    this.playerHalt = true;
                    this.opponentDamageUnitsWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 100), 400f, 360f);
                    this.opponentDamageUnitsWindow = GUI.Window(0, this.opponentDamageUnitsWindow, new GUI.WindowFunction(this.opponentDamageUnits), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "waitForOpponentToDamage") {
                    this.playerHalt = false;
                    this.player.unsetAllCards();
                    // Runs the scripted opponent damage after 2 seconds and moves on after 3
                    // seconds, so the result is visible for a second before the next window.
                    if (!this.waiting) {
                        this.Invoke("DamageToAbsorbBattleFate", 2f);
                        this.Invoke("changeWindow", 3f);
                        this.waiting = true;
                    }
                } else if (this.windowsArray[this.actualWindow] == "interrupts2") {
                    // The pass button is on for the whole step, but the window is drawn only
                    // during the third interrupt window of combat. The step ends at the force
                    // step.
                    this.player.setPassButtonActivated(true);
                    this.player.unsetAllCards();
                    this.playerHalt = false;
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP3) {
                        this.player.setPassButtonActivated(true);
                        this.interrupts2Window = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 60), 400f, 370f);
                        this.interrupts2Window = GUI.Window(0, this.interrupts2Window, new GUI.WindowFunction(this.interrupts2), string.Empty);
                        GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                        GUI.EndGroup();
                    }
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.FORCESTEP) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "power") {
                    // Holds the player while power is explained, with no camera change. OK moves
                    // to showPower.
                    this.playerHalt = true;
                    this.powerWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 150), 400f, 415f);
                    this.powerWindow = GUI.Window(0, this.powerWindow, new GUI.WindowFunction(this.power), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                } else if (this.windowsArray[this.actualWindow] == "showPower") {
                    this.playerHalt = false;
                    // A wait-only step with no window. It ends when combat reaches the loss step.
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.LOSSSTEP) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "powerEffect") {
                    this.playerHalt = true;
                    this.powerEffectWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 200), 400f, 450f);
                    this.powerEffectWindow = GUI.Window(0, this.powerEffectWindow, new GUI.WindowFunction(this.powerEffect), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                } else if (this.windowsArray[this.actualWindow] == "absorbCombatDamage") {
                    // The window has no button. The opponent takes its casualty at 3.3 seconds,
                    // and the step ends on its own at 4.5 seconds.
                    this.playerHalt = true;
                    this.absorbCombatDamageWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 200), 400f, 230f);
                    this.absorbCombatDamageWindow = GUI.Window(0, this.absorbCombatDamageWindow, new GUI.WindowFunction(this.absorbCombatDamageEffect), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    if (!this.waiting) {
                        this.Invoke("opponentAbsorbDamage", 3.3f);
                        this.Invoke("changeWindow", 4.5f);
                        this.waiting = true;
                    }
                } else if (this.windowsArray[this.actualWindow] == "interrupts3") {
                    // Same pattern as interrupts2, for the fifth interrupt window. The step ends
                    // at the regroup step.
                    this.player.setPassButtonActivated(true);
                    this.playerHalt = false;
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5) {
                        this.player.setPassButtonActivated(true);
                        this.interrupts3Window = new Rect((float)(Screen.width / 2 - 520), (float)(Screen.height / 2 - 50), 380f, 370f);
                        this.interrupts3Window = GUI.Window(0, this.interrupts3Window, new GUI.WindowFunction(this.interrupts3), string.Empty);
                        GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                        GUI.EndGroup();
                    }
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    if (TurnHelper.combatStep == TurnHelper.CombatStep.REGROUPSTEP) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "regroup") {
                    this.playerHalt = true;
                    this.regroupWindow = new Rect((float)(Screen.width / 2 - 400), (float)(Screen.height / 2 - 50), 400f, 360f);
                    this.regroupWindow = GUI.Window(0, this.regroupWindow, new GUI.WindowFunction(this.regroup), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    this.camera.desiredPosition = this.defaultCameraPosition;
                    this.camera.desiredRotation = this.defaultCameraRotation;
                    // Ends when the initiative passes to the second player, which the regroup step
                    // causes once the player finishes it.
                    if (TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN) {
                        this.changeWindow();
                    }
                } else if (this.windowsArray[this.actualWindow] == "opponentRegroup") {
                    this.playerHalt = false;
                    // Destroys the opponent's damaged units after 1.3 seconds and moves on at 3.5
                    // seconds.
                    if (!this.waiting) {
                        this.Invoke("opponentRegroup", 1.3f);
                        this.Invoke("changeWindow", 3.5f);
                        this.waiting = true;
                    }
                } else if (this.windowsArray[this.actualWindow] == "end") {
                    this.playerHalt = false;
                    this.endWindow = new Rect((float)(Screen.width / 2 - 200), (float)(Screen.height / 2 - 150), 400f, 330f);
                    this.endWindow = GUI.Window(0, this.endWindow, new GUI.WindowFunction(this.end), string.Empty);
                    GUI.BeginGroup(new Rect(0f, 0f, 100f, 100f));
                    GUI.EndGroup();
                    // The same one-time logic update as the intro step, guarded by the card count
                    // and the waiting flag.
                    if (!this.waiting && this.player.cardsInPlay.Count > 14) {
                        TurnHelper.updatePlayersLogic();
                        this.waiting = true;
                    }
                } else if (float.Parse(this.windowsArray[this.actualWindow]) > 0f) {
                    this.playerHalt = false;
                    if (!this.waiting) {
                        this.Invoke("changeWindow", float.Parse(this.windowsArray[this.actualWindow]));
                        this.waiting = true;
                    }
                }
            }
            // Applies the hold decision on every GUI call, including after the tutorial has ended.
            // While held, TurnHelper.updated is false and the player waits; otherwise the player
            // is released.
            if (!this.drawingFate) {
                if (this.playerHalt) {
                    TurnHelper.updated = false;
                    this.player.Wait();
                } else {
                    TurnHelper.updated = true;
                    this.player.endWait();
                }
            }
        }
        /// <summary>
        /// The scripted opponent damage step: every opponent card in play named "ShamanInitiate"
        /// takes damage. Then the opponent's pending target request is cleared, the opponent
        /// passes, and the turn moves to the next phase, so combat does not wait for an opponent
        /// choice.
        /// </summary>
        private void DamageToAbsorbBattleFate() {
            foreach (Card card in this.opponent.cardsInPlay) {
                if (card.name == "ShamanInitiate") {
                    card.damage();
                }
            }
            this.player.opponent.setActionWaitingForTarget(null, string.Empty);
            this.player.opponent.pass(true);
            TurnHelper.nextPhase();
        }
        /// <summary>
        /// Makes the opponent pay one point of energy loss with the top card of its main deck.
        /// opponentDiscards2 calls it three times for three discards.
        /// </summary>
        private void opponentDiscards() {
            this.opponent.loseEnergyAction.setTarget(this.opponent.mainDeck.Top());
        }
        /// <summary>
        /// Makes the opponent take one combat casualty, using the top card of its main deck as the
        /// target.
        /// </summary>
        private void opponentAbsorbDamage() {
            this.opponent.sufferCasualtiesAction.setTarget(this.opponent.mainDeck.Top());
        }
        /// <summary>
        /// Destroys every damaged unit the opponent has in play. Non-unit cards are skipped.
        /// </summary>
        private void opponentRegroup() {
            int i = 0;
            while (i < this.player.opponent.cardsInPlay.Count) {
                Card card = this.player.opponent.cardsInPlay[i];
                if (card.type == Card.Type.UNIT) {
                    Unit unit = (Unit)card;
                    if (unit.damaged) {
                        this.player.destroyAction.perform(unit);
                        // The index steps back after a destroy. If the destroy removed the unit
                        // from the list, the next card moves into slot i and is still checked. For
                        // example, with [damaged A, B], i goes 0, -1, 0, and B is checked at index
                        // 0.
                        i = i - 1;
                    }
                }
                i = i + 1;
            }
        }
        /// <summary>
        /// Every step window function follows the same layout: the mechanic header sized to the
        /// stored rectangle's width, a vertical column of labels split by Divider labels and, in
        /// some windows, an OK button. Unity calls it while drawing the window made in OnGUI.
        /// </summary>
        private void intro(int WindowID) {
            this.gui.MechanicTop(this.introWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win1header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win1line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            // OK ends the intro and also updates the turn logic at once, so the match can start
            // the first extract phase.
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
                TurnHelper.updatePlayersLogic();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Has no button. OnGUI ends this step once the player's stack fills.
        /// </summary>
        private void extract1(int WindowID) {
            this.gui.MechanicTop(this.extract1Window.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win2header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win2line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win2line2, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK ends the step. OnGUI draws this window only while the opponent has energy to lose.
        /// </summary>
        private void discard(int WindowID) {
            this.gui.MechanicTop(this.discardWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win3header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win3line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Explains the second extract. Like extract1 it has no button, and the stack check in
        /// OnGUI ends it.
        /// </summary>
        private void extract2(int WindowID) {
            this.gui.MechanicTop(this.extract2Window.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win4header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win4line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win4line2, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK puts the turn into the combat phase and updates the players' logic before moving on,
        /// so the next step sees combat already running.
        /// </summary>
        private void battle(int WindowID) {
            this.gui.MechanicTop(this.battleWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win5header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win5line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win5line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                TurnHelper.phase = TurnHelper.Phase.COMBATPHASE;
                TurnHelper.updatePlayersLogic();
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Reuses the window 5 header with window 6's lines. OnGUI ends it once a battle source is
        /// set.
        /// </summary>
        private void initBattle(int WindowID) {
            this.gui.MechanicTop(this.battleWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win5header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win6line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win6line2, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK is the only way past the battle panel explanation.
        /// </summary>
        private void battlePanel(int WindowID) {
            this.gui.MechanicTop(this.battlePanelWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win7header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win7line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the player moves on by passing, which lets combat reach the fate step.
        /// </summary>
        private void interrupts1(int WindowID) {
            this.gui.MechanicTop(this.interrupts1Window.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win8header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win8line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win8line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win8line3, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK leads into the scripted fate reveal, showFatePlayer1 and then showFatePlayer2.
        /// </summary>
        private void fate(int WindowID) {
            this.gui.MechanicTop(this.fateWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win9header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win9line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win9line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win9line3, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK passes for the player before the step changes, so the combat can go on to damage
        /// assignment.
        /// </summary>
        private void fateEffect(int WindowID) {
            this.gui.MechanicTop(this.fateWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win9header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win10line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win10line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.player.pass(true);
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the step ends when the attrition on the chosen location reaches zero.
        /// </summary>
        private void damageUnits(int WindowID) {
            this.gui.MechanicTop(this.fateWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win11header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win11line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win11line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win11line3, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK hands control to the scripted opponent damage in waitForOpponentToDamage.
        /// </summary>
        private void opponentDamageUnits(int WindowID) {
            this.gui.MechanicTop(this.opponentDamageUnitsWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win11header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win12line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win12line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the player passes until combat reaches the force step.
        /// </summary>
        private void interrupts2(int WindowID) {
            this.gui.MechanicTop(this.interrupts2Window.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win13header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win13line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win13line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win13line3, "BoldOutlineText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK leads to showPower, which waits for the loss step.
        /// </summary>
        private void power(int WindowID) {
            this.gui.MechanicTop(this.powerWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win14header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win14line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win14line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// OK moves on to the absorb step, whose timers run the opponent casualty.
        /// </summary>
        private void powerEffect(int WindowID) {
            this.gui.MechanicTop(this.powerEffectWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win14header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win15line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win15line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                this.changeWindow();
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the timers scheduled in OnGUI end this step.
        /// </summary>
        private void absorbCombatDamageEffect(int WindowID) {
            this.gui.MechanicTop(this.absorbCombatDamageWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win14header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win16line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the player passes until combat reaches the regroup step.
        /// </summary>
        private void interrupts3(int WindowID) {
            this.gui.MechanicTop(this.interrupts3Window.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win13header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win17line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win17line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win17line3, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// No button: the step ends when the initiative passes to the second player.
        /// </summary>
        private void regroup(int WindowID) {
            this.gui.MechanicTop(this.regroupWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win18header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win18line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win18line2, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win18line3, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Closing window, with the intro header and the final line.
        /// </summary>
        private void end(int WindowID) {
            this.gui.MechanicTop(this.endWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.win1header, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.win19line1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            // OK turns the tutorial off and sets the menu destination, then asks Unity to load the
            // Menu scene. It also records tutorial 4 as complete, grants achievement 3 and starts
            // the coroutine that reports completion to the server.
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                ToTutorial.showMenu = true;
                BattleTutorial.tutorialEnabled = false;
                GameHelper.onTutorial = false;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
                Application.LoadLevel("Menu");
                UserData.setTutorialComplete(4);
                UserData.grantAchievement(3);
                this.StartCoroutine("SaveTutorialDone");
            }
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Exit confirmation. OK leaves for the menu the same way end does but records nothing, and
        /// Cancel hides the window and updates the turn logic.
        /// </summary>
        private void exit(int WindowID) {
            this.gui.MechanicTop(this.exitWindow.width);
            GUILayout.BeginVertical(new GUILayoutOption[0]);
            GUILayout.Space(10f);
            GUILayout.Label(this.exitHeader, new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.Label(this.exitLine1, "BoldText", new GUILayoutOption[0]);
            GUILayout.Label(string.Empty, "Divider", new GUILayoutOption[0]);
            GUILayout.BeginHorizontal(new GUILayoutOption[0]);
            if (GUILayout.Button("OK", new GUILayoutOption[0])) {
                ToTutorial.showMenu = true;
                BattleTutorial.tutorialEnabled = false;
                GameHelper.onTutorial = false;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
                Application.LoadLevel("Menu");
            }
            if (GUILayout.Button(this.lblCancel, new GUILayoutOption[0])) {
                this.showExitWindow = false;
                TurnHelper.updatePlayersLogic();
            }
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
        /// <summary>
        /// Reports completion to the server as a form POST with three fields: a form hash, the
        /// tutorial name and the user ID. The coroutine yields until the request finishes, then
        /// prints either the error or the response text. The request is disposed only on success.
        /// </summary>
        private IEnumerator SaveTutorialDone() {
            System.String saveTutoURL = "http://www.cardgame.example/scripts/saveTutorialDone.php";
            System.String hash = "YOUR_FORM_HASH";
            WWWForm form = new WWWForm();
            form.AddField("myform_hash", hash);
            form.AddField("myform_tutorialID", "Battle Tutorial");
            form.AddField("myform_userID", UserData.userID);
            WWW w = new WWW(saveTutoURL, form);
            // Yielding the WWW object pauses the coroutine until the download finishes. The object
            // must stay alive until then, so it is disposed only after the result has been read.
            yield return w;
            if (w.error != null) {
                MonoBehaviour.print(w.error);
            } else {
                System.String result = w.data;
                MonoBehaviour.print(result);
                w.Dispose();
            }
        }
}
