/*
 * Runs a scripted, step-by-step tutorial on top of the card-game table scene, showing one
 * instruction window at a time. When the static flag is set, Awake switches shared game helpers
 * into tutorial mode, and Start hides the camera's energy rings, pushes both avatars sideways and
 * marks every pile ready. OnGUI then acts as a state machine: actualWindow indexes windowsArray,
 * and each call draws that step's window, moves the camera or light, marks cards and decides
 * whether both players must wait. Steps advance through changeWindow, which is called by OK
 * buttons, by checks on the zoomed card, or after a delay via Invoke. Localized texts load once on
 * the first OnGUI call, and the last step returns to the menu, records completion and posts it to
 * a server in a coroutine.
 */
using System;
using UnityEngine;

/// <summary>
/// Component for the basic tutorial scene; it holds all step state in instance fields and drives
/// everything from Awake, Start and OnGUI.
/// </summary>
public class BasicTutorial : MonoBehaviour {
    /// <summary>
    /// Prefix for the numbered window tags; getLanguageTags appends "windowN/header" or
    /// "windowN/lineK" to it, e.g. "tutorial/basic/" + "window3/line1". The exit and cancel tags
    /// are looked up without it.
    /// </summary>
    private string path = "tutorial/basic/";

    /// <summary>
    /// Static, so its value outlives the scene; it must already be true when this scene's Awake
    /// runs, or Awake skips setup and Start disables the object. next() sets it back to false
    /// before leaving for the menu.
    /// </summary>
    public static bool tutorialEnabled = false;

    /// <summary>
    /// Localized cancel label, filled by getLanguageTags from the unprefixed "cancel" tag.
    /// </summary>
    private string lblCancel;
    /// <summary>
    /// Source of every localized string; getFromTag is called once per text in getLanguageTags.
    /// </summary>
    public Language language;

    /// <summary>
    /// Set on the first OnGUI call so getLanguageTags runs exactly once.
    /// </summary>
    private bool textReady;
    /// <summary>
    /// Shared drawing helper; every window callback starts with MechanicTop, passing a window
    /// width.
    /// </summary>
    private NecromancerGui gui = new NecromancerGui();

    //window 1
    private string win1header;
    private string win1line1;
    private string win1line2;

    //window 2
    private string win2header;
    private string win2line1;
    private string win2line2;

    //window 3
    private string win3header;
    private string win3line1;

    //window 4
    private string win4header;
    private string win4line1;
    private string win4line2;

    //window 5
    private string win5header;
    private string win5line1;

    //window 6
    private string win6defaultLine1;
    private string win6defaultLine2;

    /// <summary>
    /// Header and line for each unit part; unitParts picks one pair by the key stored in
    /// unitPartsText ("Cost", "Fate", "Art", "Type", "Force", "Skill", "Armor" or "Text").
    /// </summary>
    private string win6headerCost;
    private string win6line1Cost;

    private string win6headerFate;
    private string win6line1Fate;

    private string win6headerArt;
    private string win6line1Art;

    private string win6headerType;
    private string win6line1Type;

    private string win6headerForce;
    private string win6line1Force;

    private string win6headerSkill;
    private string win6line1Skill;

    private string win6headerArmor;
    private string win6line1Armor;

    private string win6headerText;
    private string win6line1Text;

    //window 7
    private string win7header;
    private string win7line1;
    private string win7line2;
    private string win7line3;
    private string win7line4;

    //window 8
    private string win8header;
    private string win8line1;
    private string win8line2;
    private string win8line3;
    private string win8line4;

    //window 9
    private string win9header;
    private string win9line1;
    private string win9line2;
    private string win9line3;
    private string win9line4;

    //window 10
    private string win10header;
    private string win10line1;

    //window 11
    private string win11header;
    private string win11line1;

    //window 12
    private string win12header;
    private string win12line1;

    //window 13
    private string win13header;
    private string win13line1;
    private string win13line2;

    //window 14
    private string win14header;
    private string win14line1;
    private string win14line2;

    //window 15
    private string win15header;
    private string win15line1;

    //window 16
    private string win16header;
    private string win16line1;

    //window 17
    private string win17header;
    private string win17line1;

    //window 18
    private string win18header;
    private string win18line1;

    //exit window
    private string exitHeader;
    private string exitLine1;

    /// <summary>
    /// Awake points this table at the tutorial preset text asset.
    /// </summary>
    public Table table;
    private Vector3 defaultCameraPosition = new Vector3(0, 4.487833F, -5.8F);

    private Quaternion defaultCameraRotation = Quaternion.Euler(51, 0, 0);
    /// <summary>
    /// Applied to GUI.skin on every OnGUI call, so the named styles used by the windows
    /// ("BoldText", "Divider", "MediumBlackFont" and others) come from this skin.
    /// </summary>
    public GUISkin GUISkin;
    /// <summary>
    /// The learner's side; its hand, piles and table locations are read and changed throughout the
    /// steps.
    /// </summary>
    public SmartPlayer firstPlayer;
    public SmartPlayer opponentPlayer;
    /// <summary>
    /// Steps set desiredPosition/desiredRotation to frame part of the table, or call moveToDefault.
    /// </summary>
    public MainCamera camera;
    public PlayerGUI playerGUI;
    public Transform playerAvatar;
    public Transform controlButtons;
    public Transform opponentAvatar;
    /// <summary>
    /// Captured in Start before the avatars are shifted, so the "avatar" step can lerp them back to
    /// these positions.
    /// </summary>
    private Vector3 defaultPlayerAvatarPosition;
    private Vector3 defaultControlButtonsPosition;
    private Vector3 defaultOpponentAvatarPosition;

    //gui windows
    private Rect introWindow;

    private Rect resourcesWindow;
    private Rect handWindow;
    private Rect cardTypesWindow;
    private Rect unitZoomWindow;
    private Rect unitPartsWindow;
    private Rect gearZoomWindow;
    private Rect gearPartsWindow;
    private Rect weaponZoomWindow;
    private Rect weaponPartsWindow;
    private Rect disruptZoomWindow;
    private Rect disruptPartsWindow;
    private Rect locationsWindow;
    private Rect groundWindow;
    private Rect airWindow;
    private Rect flankWindow;
    private Rect moveAreasWindow;
    private Rect avatarWindow;
    private Rect goalWindow;
    private Rect chatWindow;
    private Rect nextWindow;
    private Rect exitWindow;
    private bool showExitWindow = false;

    /// <summary>
    /// Zoom view whose Empty() and getCard() are polled in the zoom steps to detect which card the
    /// player opened or closed.
    /// </summary>
    public ZoomCard zoomCard;

    /// <summary>
    /// Ordered step names; actualWindow indexes this array, and OnGUI matches the entry against
    /// each known name. An entry that matches no name is parsed as a delay in seconds. There are 22
    /// entries, so the tutorial ends when changeWindow raises actualWindow to 22.
    /// </summary>
    private string[] windowsArray = {
		"intro",
		"resources", 
		"waitForDrawHand",
		"hand", 
		"cardTypes",
        "unitZoom", 
        "unitZoomOut",
		"gearZoom",
        "gearZoomOut",
		"weaponZoom",
        "weaponZoomOut",
		"disruptZoom",
        "disruptZoomOut",
		"locations",
		"ground",
		"air",
		"flank",
		"moveAreas",
		"avatar",
		"goal",
		"chat",
		"next"}
		;

    /// <summary>
    /// Index of the current step in windowsArray; it only grows, one per changeWindow call.
    /// </summary>
    public int actualWindow = 0;
    /// <summary>
    /// Set once a timed step has scheduled its delayed changeWindow, so the Invoke is queued only
    /// once; changeWindow clears it.
    /// </summary>
    private bool waiting = false;
    /// <summary>
    /// Once set, OnGUI skips all step logic and windowsArray is no longer indexed.
    /// </summary>
    private bool tutorialEnded = false;
    /// <summary>
    /// Read at the end of every OnGUI call: true puts both players into Wait, false calls endWait
    /// on both.
    /// </summary>
    private bool playerHalt = false;
    /// <summary>
    /// Guards the zoom-out steps so changeWindow is queued with Invoke only once. OnGUI can run
    /// several times within the 0.5 s delay, and without this flag each run would queue another
    /// call and skip several steps.
    /// </summary>
    private bool zoomOut = false;
    /// <summary>
    /// Makes the avatar setup in avatar() run only on its first call.
    /// </summary>
    private bool showavatar = false;
    public GameObject avatarplayer;
    public GameObject controlbuttons;

    /// <summary>
    /// Counts OnGUI calls during the drawing step; a card is drawn whenever the count is a multiple
    /// of 21.
    /// </summary>
    private int initialHandTimer = 0;

    /// <summary>
    /// Dimmed by 0.01 per OnGUI call while a card's parts are explained (down to about 0.1) and
    /// raised again by 0.01 per call in the next zoom or locations step (up to about 0.8).
    /// </summary>
    public Light light;
    /// <summary>
    /// Runs before Start in every component, so the game type, preset text asset and menu
    /// destination are in place before the rest of the scene starts. Nothing changes when the
    /// tutorial flag is off.
    /// </summary>
    private void Awake() {
        if (tutorialEnabled) {
            GameHelper.gameType = GameHelper.GameType.TUTORIAL;
            table.textAssetName = "BasicTutorialPreset";
            // Hides the player name until the avatar step turns it back on.
            PlayersAvatar.showPlayerName = false;
            MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
        }
    }

    /// <summary>
    /// Fills every text field from the language tables. It is called from OnGUI on the first call,
    /// so every window callback runs only after these strings are set.
    /// </summary>
    void getLanguageTags() {
        win1header = language.getFromTag(path + "window1/header");

        win1line1 = language.getFromTag(path + "window1/line1");
        win1line2 = language.getFromTag(path + "window1/line2");

        win2header = language.getFromTag(path + "window2/header");

        win2line1 = language.getFromTag(path + "window2/line1");
        win2line2 = language.getFromTag(path + "window2/line2");

        win3header = language.getFromTag(path + "window3/header");

        win3line1 = language.getFromTag(path + "window3/line1");

        win4header = language.getFromTag(path + "window4/header");

        win4line1 = language.getFromTag(path + "window4/line1");
        win4line2 = language.getFromTag(path + "window4/line2");

        win5header = language.getFromTag(path + "window5/header");

        win5line1 = language.getFromTag(path + "window5/line1");

        win6defaultLine1 = language.getFromTag(path + "window6/defaultLine1");
        win6defaultLine2 = language.getFromTag(path + "window6/defaultLine2");

        win6headerCost = language.getFromTag(path + "window6/headerCost");
        win6line1Cost = language.getFromTag(path + "window6/line1Cost");

        win6headerFate = language.getFromTag(path + "window6/headerFate");
        win6line1Fate = language.getFromTag(path + "window6/line1Fate");

        win6headerArt = language.getFromTag(path + "window6/headerArt");
        win6line1Art = language.getFromTag(path + "window6/line1Art");

        win6headerType = language.getFromTag(path + "window6/headerType");
        win6line1Type = language.getFromTag(path + "window6/line1Type");

        win6headerForce = language.getFromTag(path + "window6/headerForce");
        win6line1Force = language.getFromTag(path + "window6/line1Force");

        win6headerSkill = language.getFromTag(path + "window6/headerSkill");
        win6line1Skill = language.getFromTag(path + "window6/line1Skill");

        win6headerArmor = language.getFromTag(path + "window6/headerArmor");
        win6line1Armor = language.getFromTag(path + "window6/line1Armor");

        win6headerText = language.getFromTag(path + "window6/header");
        win6line1Text = language.getFromTag(path + "window6/line1Text");

        win7header = language.getFromTag(path + "window7/header");

        win7line1 = language.getFromTag(path + "window7/line1");
        win7line2 = language.getFromTag(path + "window7/line2");
        win7line3 = language.getFromTag(path + "window7/line3");
        win7line4 = language.getFromTag(path + "window7/line4");

        win8header = language.getFromTag(path + "window8/header");

        win8line1 = language.getFromTag(path + "window8/line1");
        win8line2 = language.getFromTag(path + "window8/line2");
        win8line3 = language.getFromTag(path + "window8/line3");
        win8line4 = language.getFromTag(path + "window8/line4");

        win9header = language.getFromTag(path + "window9/header");

        win9line1 = language.getFromTag(path + "window9/line1");
        win9line2 = language.getFromTag(path + "window9/line2");
        win9line3 = language.getFromTag(path + "window9/line3");
        win9line4 = language.getFromTag(path + "window9/line4");

        win10header = language.getFromTag(path + "window10/header");

        win10line1 = language.getFromTag(path + "window10/line1");

        win11header = language.getFromTag(path + "window11/header");

        win11line1 = language.getFromTag(path + "window11/line1");

        win12header = language.getFromTag(path + "window12/header");

        win12line1 = language.getFromTag(path + "window12/line1");

        win13header = language.getFromTag(path + "window13/header");

        win13line1 = language.getFromTag(path + "window13/line1");
        win13line2 = language.getFromTag(path + "window13/line2");

        win14header = language.getFromTag(path + "window14/header");

        win14line1 = language.getFromTag(path + "window14/line1");
        win14line2 = language.getFromTag(path + "window14/line2");

        win15header = language.getFromTag(path + "window15/header");

        win15line1 = language.getFromTag(path + "window15/line1");

        win16header = language.getFromTag(path + "window16/header");

        win16line1 = language.getFromTag(path + "window16/line1");

        win17header = language.getFromTag(path + "window17/header");

        win17line1 = language.getFromTag(path + "window17/line1");

        win18header = language.getFromTag(path + "window18/header");

        win18line1 = language.getFromTag(path + "window18/line1");

        // The exit and cancel texts use their own tags rather than the basic-tutorial prefix.
        exitHeader = language.getFromTag("tutorial/exit/header");
        exitLine1 = language.getFromTag("tutorial/exit/line1");

        lblCancel = language.getFromTag("cancel");
    }

    /// <summary>
    /// If the tutorial is off, the whole object is deactivated so OnGUI never runs. Otherwise it
    /// prepares the table: it hides the energy rings, captures and then offsets the avatar
    /// positions, and marks every pile ready.
    /// </summary>
    void Start() {
        if (!tutorialEnabled) {
            gameObject.active = false;
            return;
        }
        {
            EnergyRing[] children = camera.GetComponentsInChildren<EnergyRing>();
            foreach (EnergyRing child in children) {
                child.gameObject.SetActiveRecursively(false);
            }
        }
        // Marks the other player ready so turn logic does not wait for a real opponent.
        TurnHelper.otherPlayerReady = true;
        defaultPlayerAvatarPosition = playerAvatar.position;
        defaultControlButtonsPosition = controlButtons.position;
        defaultOpponentAvatarPosition = opponentAvatar.position;
        // Shifts the player avatar 2 units right and the opponent 2 units left; the "avatar" step
        // lerps both back to the positions captured just above.
        playerAvatar.position = new Vector3(playerAvatar.position.x + 2, playerAvatar.position.y, playerAvatar.position.z);
        opponentAvatar.position = new Vector3(opponentAvatar.position.x - 2, opponentAvatar.position.y, opponentAvatar.position.z);

        // Every pile of both players is flagged ready, along with the learner's table locations.
        firstPlayer.mainDeck.ready = true;
        firstPlayer.hand.ready = true;
        firstPlayer.resourcePile.ready = true;
        firstPlayer.consumedPile.ready = true;
        firstPlayer.discardPile.ready = true;
        firstPlayer.tableLocations.ready = true;

        opponentPlayer.mainDeck.ready = true;
        opponentPlayer.hand.ready = true;
        opponentPlayer.resourcePile.ready = true;
        opponentPlayer.consumedPile.ready = true;
        opponentPlayer.discardPile.ready = true;

        // Resets the draw counter and zoom guard so the drawing and zoom steps start from their
        // first state.
        initialHandTimer = 0;
        zoomOut = false;
    }

    /// <summary>
    /// Moves to the next step. It is called directly by OK buttons and zoom checks, and by name
    /// through Invoke, so the string "changeWindow" used there must match this method's name.
    /// Clearing waiting and zoomOut lets the new step schedule its own delayed advance. Example:
    /// from index 21 ("next") the index becomes 22, which equals windowsArray.Length, so the
    /// tutorial ends and the players are released.
    /// </summary>
    private void changeWindow() {
        actualWindow++;
        waiting = false;
        zoomOut = false;

        if (actualWindow >= windowsArray.Length) {
            tutorialEnded = true;
            playerHalt = false;
        }
    }


    /// <summary>
    /// Key of the unit part chosen with the buttons in the unitZoomOut step; empty until a button
    /// is pressed, and read by unitParts to pick the text pair.
    /// </summary>
    string unitPartsText = string.Empty;

    /// <summary>
    /// Unity can call OnGUI several times per frame, so every per-call change here (light steps,
    /// the draw counter, avatar lerps) advances per call rather than per frame. The texts are
    /// loaded first, then the current step is run, and finally playerHalt is applied to both
    /// players.
    /// </summary>
    void OnGUI() {
        if (!textReady) {
            textReady = true;
            getLanguageTags();
        }
        GUI.skin = GUISkin;
        // Step logic is skipped while the game menu or loading screen is up, after the end, or
        // when the tutorial is off. The halt block at the end still runs with the last playerHalt
        // value.
        if (!tutorialEnded && !GameHelper.displayingGameMenu && tutorialEnabled && !LoadingScreen.loadingScreen) {
            // The deck and resource halos and the pass button are switched off on every call, so
            // only highlights started by the current step stay visible. The resources step
            // restarts the deck halo right after this.
            firstPlayer.mainDeck.stopEmittingHalo(firstPlayer.firstPlayer);
            firstPlayer.resourcePile.stopEmittingHalo(firstPlayer.firstPlayer);
            firstPlayer.setPassButtonActivated(false);

            if (windowsArray[actualWindow] == "intro") {
                playerHalt = true;
                introWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 220,
                    400, 360);
                // Every step uses window id 0 and only one step's window is drawn per call.
                introWindow = GUI.Window(0, introWindow, intro, string.Empty);
                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));

                GUI.EndGroup();
                // Keeps both main decks organized while the intro is shown.
                firstPlayer.mainDeck.enforceOrganize();
                opponentPlayer.mainDeck.enforceOrganize();

                // Moves cards from the hand back into the main deck on each call while the intro
                // is open, so the hand is later refilled by the waitForDrawHand step.
                for (int i = 0; i < firstPlayer.hand.Count(); i++) {
                    firstPlayer.mainDeck.Add(firstPlayer.hand[i]);
                    firstPlayer.hand.Remove(firstPlayer.hand[i]);
                }
            } else if (windowsArray[actualWindow] == "resources") {
                playerHalt = true;
                resourcesWindow = new Rect(
                    Screen.width / 2 - 300,
                    Screen.height / 2 - 220,
                    400, 420);
                resourcesWindow = GUI.Window(0, resourcesWindow, resources, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();
                // Highlights the player's main deck and moves the camera toward it while drawing
                // resources is explained.
                firstPlayer.mainDeck.startEmittingHalo(firstPlayer.firstPlayer);
                camera.desiredPosition = new Vector3(2.8F, 2.9F, -6.3F);
                camera.desiredRotation = Quaternion.Euler(51, 0, 0);
            } else if (windowsArray[actualWindow] == "waitForDrawHand") {
                playerHalt = false;

                if (firstPlayer.hand.Count() < 8) {
                    if (initialHandTimer % 21 == 0) {
                        firstPlayer.DrawCardFromReserve();
                    }
                    initialHandTimer++;
                }
                // Advances as soon as the hand reaches 8. The counter is not reset, since this
                // step is never revisited.
                if (firstPlayer.hand.Count() == 8) {
                    changeWindow();
                }
                camera.moveToDefault();

                //hand
            } else if (windowsArray[actualWindow] == "hand") {
                playerHalt = true;
                handWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 340);
                handWindow = GUI.Window(0, handWindow, hand, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();
                //cardTypes

            } else if (windowsArray[actualWindow] == "cardTypes") {
                playerHalt = true;
                cardTypesWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 370);
                cardTypesWindow = GUI.Window(0, cardTypesWindow, cardTypes, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                //zoomCard unit

            } else if (windowsArray[actualWindow] == "unitZoom") {

                playerHalt = true;
                unitZoomWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 320);
                unitZoomWindow = GUI.Window(0, unitZoomWindow, unitZoom, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                //Mark all unit cards
                foreach (Card c in firstPlayer.hand) {
                    if (c.type == Card.Type.UNIT) {
                        c.mark();
                    }

                }
                if (!zoomCard.Empty() && zoomCard.getCard().type == Card.Type.UNIT) {
                    changeWindow();
                }
            } else if (windowsArray[actualWindow] == "unitZoomOut") {
                if (light.intensity > 0.1F) {
                    light.intensity -= 0.01F;
                }
                playerHalt = true;

                unitPartsWindow = new Rect(
                    2,
                    Screen.height / 2 - 220,
                    350, 280);
                unitPartsWindow = GUI.Window(0, unitPartsWindow, unitParts, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                playerHalt = true;

                // Only the first time either condition holds queues the delayed advance; zoomOut
                // stays true until changeWindow clears it.
                if (zoomCard.Empty() && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                if (!zoomCard.Empty() && zoomCard.getCard().type != Card.Type.UNIT && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }

                //Unmark all unit cards
                foreach (Card c in firstPlayer.hand) {
                    c.unmark();
                }

                // Part buttons are placed relative to the screen size around the zoomed card.
                // Their labels are fixed strings, and the keys they store must match the
                // comparisons in unitParts.
                if (GUI.Button(new Rect(
                  Screen.width / 2 - 250, 50,
                  80, 30), "Cost")) {
                    unitPartsText = "Cost";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 + 150, Screen.height / 2 + 70,
                    80, 30), "Type")) {
                    unitPartsText = "Type";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 - 340, Screen.height / 2 + 60,
                        160, 30), "Art and collector info")) {
                    unitPartsText = "Art";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 + 150, 50,
                    80, 30), "Fate")) {
                    unitPartsText = "Fate";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 - 130, Screen.height - 50,
                    80, 30), "Force")) {
                    unitPartsText = "Force";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 - 40, Screen.height - 50,
                    80, 30), "Skill")) {
                    unitPartsText = "Skill";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 + 50, Screen.height - 50,
                    80, 30), "Armor")) {
                    unitPartsText = "Armor";
                }

                if (GUI.Button(new Rect(
                    Screen.width / 2 + 150, Screen.height / 2 + 150,
                    100, 30), "Text box")) {
                    unitPartsText = "Text";
                }

                //gearCard zoom

            } else if (windowsArray[actualWindow] == "gearZoom") {
                if (light.intensity < 0.8F) {
                    light.intensity += 0.01F;
                }
                playerHalt = true;
                gearZoomWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 320);
                gearZoomWindow = GUI.Window(0, gearZoomWindow, gearZoom, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                //Mark all GEAR cards
                foreach (Card c in firstPlayer.hand) {
                    if (c.type == Card.Type.GEAR) {
                        c.mark();
                    }

                }
                if (!zoomCard.Empty() && zoomCard.getCard().type == Card.Type.GEAR) {
                    changeWindow();
                }
            } else if (windowsArray[actualWindow] == "gearZoomOut") {
                if (light.intensity > 0.1F) {
                    light.intensity -= 0.01F;
                }
                playerHalt = true;

                gearPartsWindow = new Rect(
                    2,
                    Screen.height / 2 - 220,
                    400, 320);
                gearPartsWindow = GUI.Window(0, gearPartsWindow, gearParts, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                playerHalt = true;
                if (zoomCard.Empty() && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                if (!zoomCard.Empty() && zoomCard.getCard().type != Card.Type.GEAR && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                //Un-mark all cards
                foreach (Card c in firstPlayer.hand) {
                    c.unmark();
                }

                //weaponCard zoom

            } else if (windowsArray[actualWindow] == "weaponZoom") {
                if (light.intensity < 0.8F) {
                    light.intensity += 0.01F;
                }
                playerHalt = true;
                weaponZoomWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 320);
                weaponZoomWindow = GUI.Window(0, weaponZoomWindow, weaponZoom, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                //Mark all WEAPON cards
                foreach (Card c in firstPlayer.hand) {
                    if (c.type == Card.Type.WEAPON) {
                        c.mark();
                    }

                }
                if (!zoomCard.Empty() && zoomCard.getCard().type == Card.Type.WEAPON) {
                    changeWindow();
                }
            } else if (windowsArray[actualWindow] == "weaponZoomOut") {
                if (light.intensity > 0.1F) {
                    light.intensity -= 0.01F;
                }
                playerHalt = true;

                weaponPartsWindow = new Rect(
                    2,
                    Screen.height / 2 - 220,
                    400, 340);
                weaponPartsWindow = GUI.Window(0, weaponPartsWindow, weaponParts, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                playerHalt = true;
                if (zoomCard.Empty() && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                if (!zoomCard.Empty() && zoomCard.getCard().type != Card.Type.WEAPON && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                //Un-mark all cards
                foreach (Card c in firstPlayer.hand) {
                    c.unmark();
                }

                //disruptCard zoom

            } else if (windowsArray[actualWindow] == "disruptZoom") {
                if (light.intensity < 0.8F) {
                    light.intensity += 0.01F;
                }
                playerHalt = true;
                disruptZoomWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 250,
                    400, 320);
                disruptZoomWindow = GUI.Window(0, disruptZoomWindow, disruptZoom, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                //Mark all DISRUPT cards
                foreach (Card c in firstPlayer.hand) {
                    if (c.type == Card.Type.DISRUPT) {
                        c.mark();
                    }

                }
                if (!zoomCard.Empty() && zoomCard.getCard().type == Card.Type.DISRUPT) {
                    changeWindow();
                }
            } else if (windowsArray[actualWindow] == "disruptZoomOut") {
                if (light.intensity > 0.1F) {
                    light.intensity -= 0.01F;
                }
                playerHalt = true;

                disruptPartsWindow = new Rect(
                    2,
                    Screen.height / 2 - 220,
                    400, 430);
                disruptPartsWindow = GUI.Window(0, disruptPartsWindow, disruptParts, string.Empty);

                GUI.BeginGroup(new Rect(
                    0,
                    0,
                    100, 100));
                GUI.EndGroup();

                playerHalt = true;
                if (zoomCard.Empty() && zoomOut == false) {
                    Invoke("changeWindow", 0.5F);
                    zoomOut = true;
                }
                //Un-mark all cards
                foreach (Card c in firstPlayer.hand) {
                    c.unmark();
                }

                //Locations
            } else if (windowsArray[actualWindow] == "locations") {
                if (light.intensity < 0.8F) {
                    light.intensity += 0.01F;
                }
                playerHalt = true;

                locationsWindow = new Rect(
                    Screen.width / 2 - 225,
                    Screen.height / 2 - 20,
                    450, 320);
                locationsWindow = GUI.Window(0, locationsWindow, locations, string.Empty);

                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
                camera.desiredPosition = new Vector3(0, 5F, -2.8F);
                camera.desiredRotation = Quaternion.Euler(68, 0, 0);
            } else if (windowsArray[actualWindow] == "ground") {
                playerHalt = true;

                groundWindow = new Rect(
                    Screen.width / 2 - 400,
                    Screen.height / 2 - 175,
                    400, 350);
                groundWindow = GUI.Window(0, groundWindow, ground, string.Empty);


                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
                camera.desiredPosition = new Vector3(0.13F, 2.94F, -0.95F);
                camera.desiredRotation = Quaternion.Euler(75, 0, 0);
            } else if (windowsArray[actualWindow] == "air") {
                playerHalt = true;

                airWindow = new Rect(
                    Screen.width / 2 - 400,
                    Screen.height / 2 - 175,
                    400, 350);
                airWindow = GUI.Window(0, airWindow, air, string.Empty);


                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
                camera.desiredPosition = new Vector3(-1.42F, 2.94F, -0.95F);
                camera.desiredRotation = Quaternion.Euler(75, 0, 0);
            } else if (windowsArray[actualWindow] == "flank") {
                playerHalt = true;

                flankWindow = new Rect(
                    Screen.width / 2 - 225,
                    Screen.height / 2 - 20,
                    450, 320);
                flankWindow = GUI.Window(0, flankWindow, flank, string.Empty);

                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.desiredPosition = new Vector3(0, 5F, -2.8F);
                camera.desiredRotation = Quaternion.Euler(68, 0, 0);

                GUI.Label(new Rect(100, 100, 200, 50), "Left flank", "MediumBlackFont");
                GUI.Label(new Rect(Screen.width / 2 - 100, 100, 200, 50), "Center flank", "MediumBlackFont");
                GUI.Label(new Rect(Screen.width - 300, 100, 200, 50), "Right flank", "MediumBlackFont");

                //Move Areas
            } else if (windowsArray[actualWindow] == "moveAreas") {
                playerHalt = true;

                moveAreasWindow = new Rect(
                    Screen.width / 2 - 500,
                    Screen.height / 2 - 100,
                    400, 350);
                moveAreasWindow = GUI.Window(0, moveAreasWindow, moveAreas, string.Empty);


                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.moveToDefault();
            } else if (windowsArray[actualWindow] == "avatar") {
                playerAvatar.position = Vector3.Lerp(playerAvatar.position, defaultPlayerAvatarPosition, Time.deltaTime * 7);
                opponentAvatar.position = Vector3.Lerp(opponentAvatar.position, defaultOpponentAvatarPosition, Time.deltaTime * 7);
                playerHalt = true;
                avatarWindow = new Rect(
                    Screen.width / 2 - 350,
                    Screen.height / 2 - 250,
                    600, 500);
                avatarWindow = GUI.Window(0, avatarWindow, avatar, string.Empty);

                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.moveToDefault();
            } else if (windowsArray[actualWindow] == "goal") {
                playerHalt = true;

                goalWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 175,
                    400, 350);
                goalWindow = GUI.Window(0, goalWindow, goal, string.Empty);


                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.moveToDefault();
            } else if (windowsArray[actualWindow] == "chat") {
                playerHalt = true;

                chatWindow = new Rect(
                    Screen.width / 2 - 300,
                    Screen.height / 2 - 175,
                    400, 330);
                chatWindow = GUI.Window(0, chatWindow, chat, string.Empty);

                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.moveToDefault();
            } else if (windowsArray[actualWindow] == "next") {
                playerHalt = true;

                nextWindow = new Rect(
                    Screen.width / 2 - 200,
                    Screen.height / 2 - 175,
                    400, 300);
                nextWindow = GUI.Window(0, nextWindow, next, string.Empty);

                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();

                camera.moveToDefault();
            } else if (float.Parse(windowsArray[actualWindow]) > 0) {

                playerHalt = false;
                if (!waiting) {
                    Invoke("changeWindow", float.Parse(windowsArray[actualWindow]));
                    waiting = true;
                }
            } else {
                playerHalt = false;
            }
        }
        // Applied on every call, including after the end, when changeWindow has already set
        // playerHalt to false.
        if (playerHalt) {
            firstPlayer.Wait();
            opponentPlayer.Wait();
        } else {
            firstPlayer.endWait();
            opponentPlayer.endWait();
        }
    }

    /// <summary>
    /// Window callback invoked by GUI.Window from OnGUI: header, divider, two lines and a centered
    /// OK button that advances to the next step. The other OK windows follow the same layout.
    /// </summary>
    private void intro(int WindowID) {
        gui.MechanicTop(introWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win1header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win1line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win1line2, "BoldText");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Besides advancing, the OK button asks TurnHelper to update both players' logic, which the
    /// draw step that follows relies on to run.
    /// </summary>
    private void resources(int WindowID) {
        gui.MechanicTop(resourcesWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win2header);
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.Label(win2line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win2line2, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
            TurnHelper.updatePlayersLogic();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Hand explanation window; OK advances.
    /// </summary>
    private void hand(int WindowID) {
        gui.MechanicTop(handWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win3header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win3line1, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Card types explanation window; OK advances.
    /// </summary>
    private void cardTypes(int WindowID) {
        gui.MechanicTop(cardTypesWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win4header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win4line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win4line2, "BoldText");
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Has no button: the step advances from OnGUI once a unit card is zoomed.
    /// </summary>
    private void unitZoom(int WindowID) {
        gui.MechanicTop(unitZoomWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win5header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win5line1, "BoldText");
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Picks the text pair by unitPartsText. The empty key shows the default lines, each part key
    /// shows its header and line, and any other key shows only the top spacing.
    /// </summary>
    private void unitParts(int WindowID) {
        gui.MechanicTop(unitPartsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        if (unitPartsText == string.Empty) {
            GUILayout.Label(win6defaultLine1, "BoldText");
            GUILayout.Space(15);
            GUILayout.Label(win6defaultLine2, "BoldText");

            GUILayout.Label(string.Empty, "Divider");
        } else if (unitPartsText == "Cost") {
            GUILayout.Label(win6headerCost, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Cost, "BoldText");

        } else if (unitPartsText == "Fate") {
            GUILayout.Label(win6headerFate, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Fate, "BoldText");

        } else if (unitPartsText == "Art") {
            GUILayout.Label(win6headerArt, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Art, "BoldText");

        } else if (unitPartsText == "Type") {
            GUILayout.Label(win6headerType, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Type, "BoldText");

        } else if (unitPartsText == "Force") {
            GUILayout.Label(win6headerForce, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Force, "BoldText");

        } else if (unitPartsText == "Skill") {
            GUILayout.Label(win6headerSkill, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Skill, "BoldText");
        } else if (unitPartsText == "Armor") {
            GUILayout.Label(win6headerArmor, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Armor, "BoldText");
        } else if (unitPartsText == "Text") {
            GUILayout.Label(win6headerText, "Label");
            GUILayout.Space(15);
            GUILayout.Label(win6line1Text, "BoldText");
        }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Instruction to zoom a gear card; like the other zoom windows it has no button.
    /// </summary>
    private void gearZoom(int WindowID) {
        gui.MechanicTop(unitZoomWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win7header);
        GUILayout.Space(15);
        GUILayout.Label(win7line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win7line2, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Gear part texts under the gear header; the step ends from OnGUI when the zoom changes.
    /// </summary>
    private void gearParts(int WindowID) {
        gui.MechanicTop(gearPartsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win7header, "Label");
        GUILayout.Label(win7line3, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win7line4, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Instruction to zoom a weapon card; the step advances from OnGUI.
    /// </summary>
    private void weaponZoom(int WindowID) {
        gui.MechanicTop(weaponZoomWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win8header);
        GUILayout.Space(15);
        GUILayout.Label(win8line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win8line2, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Weapon part texts, shown while the weapon card stays zoomed.
    /// </summary>
    private void weaponParts(int WindowID) {
        gui.MechanicTop(weaponPartsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win8header, "Label");
        GUILayout.Space(15);
        GUILayout.Label(win8line3, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win8line4, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Instruction to zoom a disrupt card; the step advances from OnGUI.
    /// </summary>
    private void disruptZoom(int WindowID) {
        gui.MechanicTop(disruptZoomWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win9header);
        GUILayout.Space(15);
        GUILayout.Label(win9line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win9line2, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Disrupt part texts, shown until the zoom view is closed.
    /// </summary>
    private void disruptParts(int WindowID) {
        gui.MechanicTop(disruptPartsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);

        GUILayout.Label(win9header, "Label");
        GUILayout.Space(15);
        GUILayout.Label(win9line3, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win9line4, "BoldText");

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Locations overview; OK advances.
    /// </summary>
    private void locations(int WindowID) {
        gui.MechanicTop(locationsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win10header);
        GUILayout.Space(15);
        GUILayout.Label(win10line1, "BoldText");
        GUILayout.Space(25);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Highlights table location 1 while the ground text is shown; the halo is started on every
    /// draw and stopped only when OK is pressed.
    /// </summary>
    private void ground(int WindowID) {
        gui.MechanicTop(groundWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win11header);

        GUILayout.Space(15);
        GUILayout.Label(win11line1, "BoldText");
        GUILayout.Space(25);
        firstPlayer.tableLocations[1].startEmitHalo();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            firstPlayer.tableLocations[1].stopEmitHalo();
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Same as ground but for location 0; its OK button is full width because it has no width
    /// option or flexible spaces.
    /// </summary>
    private void air(int WindowID) {
        gui.MechanicTop(airWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win12header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win12line1, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        firstPlayer.tableLocations[0].startEmitHalo();

        if (GUILayout.Button("OK")) {
            firstPlayer.tableLocations[0].stopEmitHalo();
            changeWindow();
        }

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Colours the learner's table locations by flank: 0 and 1 blue, 2 and 4 green, 3 and 5 red.
    /// This needs at least six locations. All six halos are stopped before advancing.
    /// </summary>
    private void flank(int WindowID) {
        gui.MechanicTop(introWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win13header);
        GUILayout.Space(15);
        GUILayout.Label(win13line1, "BoldText");
        GUILayout.Space(15);
        GUILayout.Label(win13line2, "BoldOutlineText");
        GUILayout.Label(string.Empty, "Divider");

        firstPlayer.tableLocations[0].startEmitHalo(Color.blue);
        firstPlayer.tableLocations[1].startEmitHalo(Color.blue);
        firstPlayer.tableLocations[2].startEmitHalo(Color.green);
        firstPlayer.tableLocations[4].startEmitHalo(Color.green);
        firstPlayer.tableLocations[3].startEmitHalo(Color.red);
        firstPlayer.tableLocations[5].startEmitHalo(Color.red);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            firstPlayer.tableLocations[0].stopEmitHalo();
            firstPlayer.tableLocations[1].stopEmitHalo();
            firstPlayer.tableLocations[2].stopEmitHalo();
            firstPlayer.tableLocations[3].stopEmitHalo();
            firstPlayer.tableLocations[5].stopEmitHalo();
            firstPlayer.tableLocations[4].stopEmitHalo();
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Movement areas text; OK advances.
    /// </summary>
    private void moveAreas(int WindowID) {
        gui.MechanicTop(introWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win14header);

        GUILayout.Space(15);
        GUILayout.Label(win14line1, "BoldText");
        GUILayout.Space(10);
        GUILayout.Label(win14line2, "BoldText");
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// On the first draw only, it activates the avatar and control-button objects and turns the
    /// player name display back on. It then hides the control button found at the fixed path
    /// "/ControlButtons/OpponentLostButton", if that object exists.
    /// </summary>
    private void avatar(int WindowID) {
        if (!showavatar) {
            showavatar = true;
            avatarplayer.SetActiveRecursively(true);
            controlbuttons.SetActiveRecursively(true);
            GameObject opponentLostButton = GameObject.Find("/ControlButtons/OpponentLostButton");
            if (opponentLostButton != null) {
                opponentLostButton.active = false;
            }
            PlayersAvatar.showPlayerName = true;
        }

        gui.MechanicTop(avatarWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win15header);

        GUILayout.Space(15);
        GUILayout.Label(win15line1, "BoldText");
        GUILayout.Label(string.Empty, "Divider");
        // An empty label drawn with the "AvatarTutorial" style, so whatever that skin style shows
        // fills this space.
        GUILayout.Label(string.Empty, "AvatarTutorial");

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Goal text; OK advances.
    /// </summary>
    private void goal(int WindowID) {
        gui.MechanicTop(introWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win16header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win16line1, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Chat text; OK advances.
    /// </summary>
    private void chat(int WindowID) {
        gui.MechanicTop(chatWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win17header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win17line1, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            changeWindow();
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// OK ends the tutorial. It clears the static tutorial flags so the next scene does not start
    /// tutorial mode, sends the menu to the tutorial destination and requests the "Menu" scene. It
    /// also starts the coroutine that reports completion to the server, and records the completion
    /// locally along with achievement 0.
    /// </summary>
    private void next(int WindowID) {
        gui.MechanicTop(introWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(win18header);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label(win18line1, "BoldText");

        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            ToTutorial.showMenu = true;
            tutorialEnabled = false;
            GameHelper.onTutorial = false;
            MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
            Application.LoadLevel("Menu");
            StartCoroutine("SaveTutorialDone");
            UserData.setTutorialComplete(1);
            UserData.grantAchievement(0);//tutorial
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Posts a form with a hash field, the tutorial name and the user id, yields until the request
    /// finishes, then prints either the error or the response text.
    /// </summary>
    private System.Collections.IEnumerator SaveTutorialDone() {
        //php saveTutorialDone
        string saveTutoURL = "http://www.cardgame-server.example/scripts/saveTutorialDone.php";
        string hash = "YOUR_FORM_HASH";

        WWWForm form = new WWWForm();
        form.AddField("myform_hash", hash);
        form.AddField("myform_tutorialID", "Basic Tutorial");
        form.AddField("myform_userID", UserData.userID);

        WWW w = new WWW(saveTutoURL, form);
        yield return w;

        // A non-null error means the request failed; the response body is read only on success.
        if (w.error != null)
            print(w.error);
        else {
            string result = w.data;
            print(result);
            w.Dispose();
        }
    }
}
