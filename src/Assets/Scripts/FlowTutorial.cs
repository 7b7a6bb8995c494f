/*
 * Runs a scripted tutorial on top of a live match. Each OnGUI call looks up
 * windowsArray[actualWindow] and runs the matching branch, which shows one localized instruction
 * window, steers the camera, turns pile halos on or off and sets playerHalt. A step ends through
 * changeWindow, which is called from an OK button, from a game-state check (hand size, cards in
 * play, pool tokens, phase) or, for numeric entries such as "0.4", after that many seconds through
 * Invoke. At the end of every OnGUI call, playerHalt is turned into Wait or endWait on both
 * players and into TurnHelper.updated. The last window records the tutorial as complete, loads the
 * menu and posts a completion form to a server.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class FlowTutorial : MonoBehaviour {
	
	//<-------------------- TEXT ------------------->
	string path = "tutorial/cardsflow/";
	private string lblCancel;
	
	public Language language;
	/// <summary>
	/// The tags are loaded lazily on the first OnGUI call, so language must be assigned before the
	/// first GUI pass.
	/// </summary>
	private bool textReady = false;
	
	/// <summary>
	/// Localized texts are filled once by getLanguageTags. win8line1a and win8line1b are the text
	/// before and after the consumed-pile count, and the three window14 lines are split between the
	/// recycle and endTurn windows.
	/// </summary>
	private string win1header, win1line1, win1line2, win2header, win2line1, win2line2, win3header, win3line1, win4header, win4line1, win4line2, 
				win5header, win5line1, win6header, win6line1, win6line2, win7header, win7line1, win8header, win8line1a, win8line1b,
				win9header, win9line1, win10header, win10line1, win11header, win11line1, win11line2, win12header, win12line1, win12line2, 
				win13header, win13line1, win13line2, win14header, win14line1, win14line2, win14line3, win15header, win15line1, win15line2, exitHeader, exitLine1;
	
	/// <summary>
	/// Builds each key as path plus "windowN/header" or "windowN/lineN" and stores the lookup
	/// result, so a renamed tag only changes what getFromTag returns for that key.
	/// </summary>
	private void getLanguageTags () {
		win1header = language.getFromTag(path+"window1/header");
		win1line1  = language.getFromTag(path+"window1/line1");
		win1line2  = language.getFromTag(path+"window1/line2");
		
		win2header = language.getFromTag(path+"window2/header");
		win2line1  = language.getFromTag(path+"window2/line1");
		win2line2  = language.getFromTag(path+"window2/line2");
		
		win3header = language.getFromTag(path+"window3/header");
		win3line1  = language.getFromTag(path+"window3/line1");

		win4header = language.getFromTag(path+"window4/header");
		win4line1  = language.getFromTag(path+"window4/line1");
		win4line2  = language.getFromTag(path+"window4/line2");

		win5header = language.getFromTag(path+"window5/header");
		win5line1  = language.getFromTag(path+"window5/line1");
				
		win6header = language.getFromTag(path+"window6/header");
		win6line1  = language.getFromTag(path+"window6/line1");
		win6line2  = language.getFromTag(path+"window6/line2");
		
		win7header = language.getFromTag(path+"window7/header");
		win7line1  = language.getFromTag(path+"window7/line1");

		win8header = language.getFromTag(path+"window8/header");
		win8line1a  = language.getFromTag(path+"window8/line1a");
		win8line1b  = language.getFromTag(path+"window8/line1b");
		
		win9header = language.getFromTag(path+"window9/header");
		win9line1  = language.getFromTag(path+"window9/line1");

		win10header = language.getFromTag(path+"window10/header");
		win10line1  = language.getFromTag(path+"window10/line1");

		win11header = language.getFromTag(path+"window11/header");
		win11line1  = language.getFromTag(path+"window11/line1");
		win11line2  = language.getFromTag(path+"window11/line2");
		
		win12header = language.getFromTag(path+"window12/header");
		win12line1  = language.getFromTag(path+"window12/line1");
		win12line2  = language.getFromTag(path+"window12/line2");
				
		win13header = language.getFromTag(path+"window13/header");
		win13line1  = language.getFromTag(path+"window13/line1");
		win13line2  = language.getFromTag(path+"window13/line2");
		
		win14header = language.getFromTag(path+"window14/header");
		win14line1  = language.getFromTag(path+"window14/line1");
		win14line2  = language.getFromTag(path+"window14/line2");
		win14line3  = language.getFromTag(path+"window14/line3");

		win15header = language.getFromTag(path+"window15/header");
		win15line1  = language.getFromTag(path+"window15/line1");
		win15line2  = language.getFromTag(path+"window15/line2");

		exitHeader = language.getFromTag("tutorial/exit/header");
		exitLine1 = language.getFromTag("tutorial/exit/line1");
		lblCancel = language.getFromTag("cancel");
	}
	
	// Tutorial description
	// This tutorial teaches cards flow

	// Tutorial steps: 
	// 0. Draw an initial hand
	// 1. Describe the intro window 
	// 2. Describe production stage
	// 3. Describe the resource pile
	// 4. Describe the extraction stage
	// 5. Describe the pass button
	// 6. Describe the summon stage
	// 7. Describe the gear stage
	// 8. Describe the consumed pile
	// 9. Describe the combat stage
	// 10. Describe the move stage
	// 11. Describe the pool stage
	// 12. Describe the effect of a pool
	// 13. Describe the draw stage
	// 14. Describe the recycle stage
	// 15. Describe the end of a turn
	// 16. Describe the end of the game and congratulate
	
	public Table table;
	
	/// <summary>
	/// Applied to GUI.skin on every OnGUI call. The window functions use the named styles
	/// "Divider", "BoldText" and "BoldOutlineText", so the skin needs those styles.
	/// </summary>
	public GUISkin GUISkin;
	
	private NecromancerGui gui = new NecromancerGui();
	
	/// <summary>
	/// Static, so the value is shared by all instances and survives scene loads. This class only
	/// clears it, in end and exit.
	/// </summary>
	public static bool tutorialEnabled = false;
	
	public SmartPlayer player;
	public SmartPlayer opponent;
	public PlayerGUI playerGUI;
	public MainCamera camera;
	
	/// <summary>
	/// These rectangles are rebuilt on every OnGUI call from the current screen size. The window
	/// functions read their widths to size the header drawn by gui.MechanicTop.
	/// </summary>
	Rect introWindow;
	Rect productionWindow;
	Rect resourcePileWindow;
	Rect extractionWindow;
	Rect passWindow;
	Rect summonWindow;
	Rect gearWindow;
	Rect consumedWindow;
	Rect combatWindow;
	Rect moveWindow;
	Rect poolWindow;
	Rect poolEffectWindow;
	Rect drawWindow;
	Rect recycleWindow;
	Rect endTurnWindow;
	Rect endWindow;
	Rect exitWindow;
	
	bool showExitWindow = false;

	// Number of the actual window
	public int actualWindow = 0;
	
	// So that the didactic window doesn't appear twice
	private bool waiting = false;
	
	/// <summary>
	/// Camera pose that the pool step restores explicitly instead of calling moveToDefault.
	/// </summary>
	Vector3 defaultCameraPosition = new Vector3(0,4.487833f,-5.8f);
	Quaternion defaultCameraRotation = Quaternion.Euler(51,0,0);
		
	// Mapping windows
	private string[] windowsArray = {"waitForDrawHand", "intro", "production", "activationWindow", "0.4", "resourcePile", "extraction", "0.5", "pass", "summon", "gear", "consumed", 
		"combat", "move", "pool", "poolEffect", "draw", "recycle", "endTurn", "end"};
		
	/// <summary>
	/// Becomes true once actualWindow runs past the last entry of windowsArray. It keeps OnGUI from
	/// indexing past the end of the array.
	/// </summary>
	private bool tutorialEnded = false;	

	// With this we stop the game when a window is shown
	private bool playerHalt = false;	
	
	// For unmarking cards only once
	private bool unmarkedDone = false;
	
	// To draw 8 from the beginning
	int initialHandTimer = 0;
	
	/// <summary>
	/// When the tutorial is on, marks the game as a tutorial, makes table use the
	/// "FlowTutorialPreset" asset and resets the static turn, game and stack state so that nothing
	/// carries over from an earlier match.
	/// </summary>
	void Awake() {
		if (tutorialEnabled) {
			GameHelper.gameType = GameHelper.GameType.TUTORIAL;
			table.textAssetName = "FlowTutorialPreset";
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;	
			TurnHelper.reset();
			GameHelper.Reset();
			Stack.Reset();
		}
	}
	
	/// <summary>
	/// With the tutorial off, the whole object is disabled. Otherwise the energy rings under the
	/// camera are hidden, the other player is flagged ready, deck shuffling is turned off for
	/// player and the initial draw timer restarts at zero.
	/// </summary>
	void Start () {
		if (!tutorialEnabled) {
			this.gameObject.active = false;			
		}
		
		else {
			EnergyRing[] rings = camera.GetComponentsInChildren<EnergyRing>();
			foreach (EnergyRing ring in rings) {
				ring.gameObject.SetActiveRecursively(false);					
			}

			TurnHelper.otherPlayerReady = true;
			player.shuffleDeck = false;
			
			initialHandTimer = 0;


		}
	}

	// To change actualWindow

	private void changeWindow() {
		// Moves to the next entry. Clearing waiting lets the next numeric delay schedule its
		// Invoke, and clearing unmarkedDone lets unmarkCards run once more. There are 20 entries,
		// so after the 20th advance actualWindow equals 20, the tutorial ends and the halt is
		// released. Invoke calls this method by its name string, so renaming it breaks the delayed
		// steps.
		actualWindow++;
		waiting = false;
		unmarkedDone = false;
		
		if (actualWindow >= windowsArray.Length) {
			tutorialEnded = true;
			playerHalt = false;
		}
	}
	
	// to unmark cards
	
	private void unmarkCards () {
		// Makes every hand card unselectable and untargetable and unmarks it. It runs only once
		// per window unless a branch resets unmarkedDone.
		if (!unmarkedDone) {
			foreach (Card card in player.hand) {

				card.canBeSelected = false;		
				card.canBeTargeted = false;
				card.unmark();
			}
			
			unmarkedDone = true;
		}
	}

	/// <summary>
	/// Has no once-only flag, so it runs on every call. Only the card whose name equals exception
	/// is left as it is; the summon step uses this to keep "DefendYourMasters" playable.
	/// </summary>
	private void unmarkCards (string exception) {
		foreach (Card card in player.hand) {
			if (card.name != exception) {
				card.canBeSelected = false;		
				card.canBeTargeted = false;
				card.unmark();
			}
		}
	}

	// Show things
	void OnGUI () {
		// Loading here rather than in Awake or Start means language only has to be set before the
		// first GUI pass.
		if (!textReady) {
			textReady = true;
			getLanguageTags();
		}
		GUI.skin = GUISkin;
		
		// While the game menu or loading screen is up, no step logic runs. The halt block at the
		// bottom still applies whatever playerHalt was last set.
		if (!tutorialEnded && !GameHelper.displayingGameMenu && tutorialEnabled && !LoadingScreen.loadingScreen) {

			// Initial draw
			if (windowsArray[actualWindow] == "waitForDrawHand") {
		
				playerHalt = false;
				
				// Keeps the opponent's main deck size at zero on every call for the whole initial
				// draw.
				opponent.mainDeck.size = 0;
				
				if (player.hand.Count() < 8) {
					// OnGUI runs several times per frame, so the timer counts calls rather than
					// frames. A card is drawn when the timer is 0, 21, 42 and so on; with an empty
					// hand the eighth card comes at timer 147.
					if (initialHandTimer % 21 == 0) {
						player.DrawCardFromReserve();
					}
					initialHandTimer++;					
				}
				
				// Advances only when the hand holds exactly 8 cards.
				if (player.hand.Count() == 8) {
					changeWindow();
				}
			}
			
			// description of intro window
			else if (windowsArray[actualWindow] == "intro") {
			
				playerHalt = true;
						
				// An x offset of half the 400 width centres the window horizontally. For example,
				// on a 1280-wide screen x = 640 - 200 = 440.
				introWindow = new Rect(Screen.width / 2 - 200,Screen.height / 2 - 220, 400, 370);
				// Every step uses window ID 0. Only one branch runs per call, so the IDs never
				// clash. The returned rectangle is stored back into the field.
				introWindow = GUI.Window (0, introWindow, intro, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();

				// Called on every OnGUI call while the intro window is open.
				player.mainDeck.enforceOrganize();					
			}
		
			// description of the production phase
			else if (windowsArray[actualWindow] == "production") {
				
				playerHalt = true;
				
				
				productionWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 195, 400, 380);
				productionWindow = GUI.Window (0, productionWindow, production, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
			
				// Highlights the player's main deck and pans the camera toward it while production
				// is explained.
				player.mainDeck.startEmittingHalo(player.firstPlayer);
				
				camera.desiredPosition = new Vector3(4,2.9f,-6.3f);
				camera.desiredRotation =  Quaternion.Euler(51,0,0);
				
			}

			// description of activation window

			else if (windowsArray[actualWindow] == "activationWindow") {
				
				playerHalt = false;
				
				// Play is not halted here, so the player can act. The step advances once the
				// resource pile holds 4 or more cards or the activation action has been performed.
				if (player.resourcePile.Count >= 4 || player.activationActionPerformed) {
					changeWindow();					
				} 
			}			
						
			// description of the resource pile
			
			else if (windowsArray[actualWindow] == "resourcePile") {
				
				// we need to make sure the first player has some resources for the next few windows
				if (player.resourcePile.Count  < 4) {
					// Moves one top card per OnGUI call, so a pile of 2 reaches 4 after two calls.
					// Top() is read again for Remove, and Add does not change the main deck, so
					// the same card is added and then removed.
					player.resourcePile.Add(player.mainDeck.Top());
					player.mainDeck.Remove(player.mainDeck.Top());
				}
								
				playerHalt = true;
				
				resourcePileWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 175, 400, 330);
				resourcePileWindow = GUI.Window (0, resourcePileWindow, resourcePile, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				player.resourcePile.startEmittingHalo(player.firstPlayer);
				
				camera.desiredPosition = new Vector3(3.6f,2.9f,-6.3f);
				camera.desiredRotation = defaultCameraRotation;
				
			}
			
			// extraction stage
			else if (windowsArray[actualWindow] == "extraction") {
				
				playerHalt = true;
				
				// Same right-of-centre placement as the resource pile window, but 340 high to fit
				// the extra line.
				extractionWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 175, 400, 340);
				extractionWindow = GUI.Window (0, extractionWindow, extraction, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				
				// Returns the camera from the resource-pile view.
				camera.moveToDefault();
				
			}
			
			// description of the pass button
			
			else if (windowsArray[actualWindow] == "pass") {
				
				// Momentarily desactivated so that the player can pass the turn
				playerHalt = false;
				
				// Not halted, so the player can press the real pass button. The OK button in the
				// window only shows once the phase is SUMMONPHASE.
				passWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 175, 400, 320);
				passWindow = GUI.Window (0, passWindow, pass, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				// Clearing the flag here makes unmarkCards clear the hand on every call of this
				// step, not just the first.
				unmarkedDone = false;
				
				unmarkCards();
				
				camera.moveToDefault();
				
			}
			
			// description of the summon stage
			
			else if (windowsArray[actualWindow] == "summon") {
				
				// Everything in hand except "DefendYourMasters" is disabled on every call of the
				// summon step.
				unmarkCards("DefendYourMasters");
				
				playerHalt = false;
				
				summonWindow = new Rect(Screen.width / 2 - 450 ,Screen.height / 2 - 200, 400, 360);
				summonWindow = GUI.Window (0, summonWindow, summon, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				camera.moveToDefault();
				
				// This step has no OK button. It advances once the player has more than 6 cards in
				// play, that is from 7.
				if (player.cardsInPlay.Count > 6) {
					changeWindow();
				}
			}
			
			// description of the gear stage
			
			else if (windowsArray[actualWindow] == "gear") {
				
				// Halts play until the gear explanation is confirmed.
				playerHalt = true;
				
				gearWindow = new Rect(Screen.width / 2 - 300 ,Screen.height / 2 - 250, 400, 290);
				gearWindow = GUI.Window (0, gearWindow, gear, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				camera.moveToDefault();
				
			}
			
			// description of consumedCardsPile
			
			else if (windowsArray[actualWindow] == "consumed") {
				
				// Runs once for this window, because changeWindow cleared unmarkedDone on the way
				// in.
				unmarkCards();
				
				playerHalt = true;
				
				consumedWindow = new Rect(Screen.width / 2 - 500 ,Screen.height / 2 - 175, 400, 340);
				consumedWindow = GUI.Window (0, consumedWindow, consumed, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				// Highlights the consumed pile, whose count is shown in the window text, and pans
				// the camera to it.
				player.consumedPile.startEmittingHalo(player.firstPlayer);

				camera.desiredPosition = new Vector3(3.2f,2.9f,-6.3f);
				camera.desiredRotation = defaultCameraRotation;
				
			}
			
			// description of the combat stage
			
			else if (windowsArray[actualWindow] == "combat") {
				
				// Play keeps running until the game reaches the combat phase, then halts. The OK
				// button only appears in that phase.
				if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE) {
					playerHalt = true;
				}
				
				else {
					playerHalt = false;
				}

				combatWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 175, 400, 340);
				combatWindow = GUI.Window (0, combatWindow, combat, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				camera.moveToDefault();
				
			}
			
			// description of the move stage
			
			else if (windowsArray[actualWindow] == "move") {
			
				// Same pattern as combat: play runs until MOVEPHASE, then halts so the window can
				// be read.
				if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE) {
					playerHalt = true;					
				}

				else {
					playerHalt = false;
				}
				moveWindow = new Rect(Screen.width / 2 + 100,Screen.height / 2 - 175, 400, 340);
				moveWindow = GUI.Window (0, moveWindow, move, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
			}
			
			// description of the pool stage
			
			else if (windowsArray[actualWindow] == "pool") {
				
				// Not halted, because the step waits for the player to gain pool tokens; the pool
				// window advances itself.
				playerHalt = false;
				
				poolWindow = new Rect(Screen.width / 2 - 250,Screen.height / 2 - 280, 400, 390);
				poolWindow = GUI.Window (0, poolWindow, pool, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				// The default camera pose is set directly here.
				camera.desiredPosition = defaultCameraPosition;
 				camera.desiredRotation = defaultCameraRotation;
				
			}
			
			// description of the pooleffect
			
			else if (windowsArray[actualWindow] == "poolEffect") {
				
				playerHalt = true;
				
				poolEffectWindow = new Rect(Screen.width / 2 - 200,Screen.height / 2 - 250, 400, 400);
				poolEffectWindow = GUI.Window (0, poolEffectWindow, poolEffect, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				// Switches off the resource-pile halo started by the draw and endTurn steps.
				player.resourcePile.stopEmittingHalo(player.firstPlayer);
				
				camera.moveToDefault();
				
			}
			
			// description of the draw stage
			
			else if (windowsArray[actualWindow] == "draw") {
				
				playerHalt = false;
				// Enables the pass button and resumes play so the player can draw. The draw window
				// advances once the hand size reaches 7.
				player.setPassButtonActivated(true);
				
				drawWindow = new Rect(Screen.width / 2 - 400,Screen.height / 2 - 300, 400, 320);
				drawWindow = GUI.Window (0, drawWindow, draw, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				player.resourcePile.startEmittingHalo(player.firstPlayer);
				
				camera.desiredPosition = new Vector3(1.8f,2.9f,-6);
				camera.desiredRotation = defaultCameraRotation;		
				
			}

			
			// description of the recycle stage 
			
			else if (windowsArray[actualWindow] == "recycle") {
				
				// Halts play while the recycle step is explained.
				playerHalt = true;
				
				recycleWindow = new Rect(Screen.width / 2 - 200,Screen.height / 2 - 150, 400, 350);
				recycleWindow = GUI.Window (0, recycleWindow, recycle, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				// Moves the highlight from the resource pile to the consumed pile for recycling;
				// the endTurn step swaps it back.
				player.resourcePile.stopEmittingHalo(player.firstPlayer);
				player.consumedPile.startEmittingHalo(player.firstPlayer);
				
				camera.moveToDefault();

			}
			
			// description of the end of a turn
			
			else if (windowsArray[actualWindow] == "endTurn") {
				
				playerHalt = true;
				
				// Same rectangle as the recycle window, whose width endTurn also reads.
				endTurnWindow = new Rect(Screen.width / 2 - 200,Screen.height / 2 - 150, 400, 350);
				endTurnWindow = GUI.Window (0, endTurnWindow, endTurn, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
	
				// Reverses the recycle step's halo swap.
				player.resourcePile.startEmittingHalo(player.firstPlayer);
				player.consumedPile.stopEmittingHalo(player.firstPlayer);
				
				camera.moveToDefault();
				
			}
			
			// description of the end of the game and congratulations
			else if (windowsArray[actualWindow] == "end") {
				
				playerHalt = true;
				
				// Final window. Its OK button leaves the scene.
				endWindow = new Rect(Screen.width / 2 - 200,Screen.height / 2 - 250, 400, 400);
				endWindow = GUI.Window (0, endWindow, end, string.Empty);
				
				GUI.BeginGroup(new Rect (0,0,100,100));
				GUI.EndGroup();
				
				player.resourcePile.stopEmittingHalo(player.firstPlayer);
				camera.moveToDefault();
			}
			
			else if (float.Parse(windowsArray[actualWindow], CultureInfo.InvariantCulture) > 0 ) {

				// Numeric entries ("0.4" and "0.5") are parsed with the invariant culture, so "."
				// is the decimal point in every locale. The value is a delay in seconds. Any other
				// entry that no branch above matches would make float.Parse throw here.
				playerHalt = false;
					
				// Without waiting, a new Invoke would be scheduled on every OnGUI call during the
				// delay and several steps would be skipped. changeWindow clears it again.
				if (!waiting) {
					Invoke("changeWindow", float.Parse(windowsArray[actualWindow], CultureInfo.InvariantCulture));
					waiting = true;
				}

			}
		}
		
		// To halt the game when a window is shown
		if (playerHalt) {
			// Runs on every OnGUI call, even after the tutorial ends. changeWindow clears
			// playerHalt at the end, so both players resume.
			TurnHelper.updated = false;
			player.Wait();
			opponent.Wait();
		}	
		
		else {
			TurnHelper.updated = true;
			player.endWait();
			opponent.endWait();
		}
	}	
	//<------------------------------------GUI------------------------------------------------>
	private void intro(int WindowID) {
		// Draws the header bar and then lays out the header and lines with dividers. OK advances
		// to the production step.
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win1header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win1line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win1line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			changeWindow();
		}
		GUILayout.EndVertical();
	}
	
	private void production(int WindowID) {
		gui.MechanicTop(productionWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win2header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win2line1, "BoldText");
		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win2line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
				
		// Done with the current window
		if (GUILayout.Button("OK")) {
			// Performs the player's activation action with 3 and advances. It then sets the phase
			// to PRODUCTIONPHASE and asks TurnHelper to refresh player logic so the match moves on
			// with the tutorial.
			player.activationAction.perform(3);
			changeWindow();
			
			// Advance automatically to next phase

			// Remember to change the phase in the game
			TurnHelper.phase = TurnHelper.Phase.PRODUCTIONPHASE;
			TurnHelper.updatePlayersLogic();
		}		
		GUILayout.EndVertical();
	}

	private void resourcePile(int WindowID) {
		gui.MechanicTop(resourcePileWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win3header);	
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win3line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			// Turns off the halo this step switched on before advancing.
			player.resourcePile.stopEmittingHalo(player.firstPlayer);
			changeWindow();
		}		
		GUILayout.EndVertical();
	}
		
	private void extraction(int WindowID) {
		gui.MechanicTop(extractionWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win4line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win4line2, "BoldText");
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			// Passes for the player, then advances to the "0.5" delay that comes before the pass
			// window.
			player.pass(false);
			changeWindow();
		}		
		GUILayout.EndVertical();	
	}
	
	private void pass(int WindowID) {
		gui.MechanicTop(passWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win5header);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win5line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE && GUILayout.Button("OK")) {
			// Only reached in SUMMONPHASE: the && short-circuits, so outside that phase the button
			// is not even laid out.
			TurnHelper.player1LogicHasToBeUpdated = true;
			changeWindow();
		}		
		GUILayout.EndVertical();	
	}
	/// <summary>
	/// Text only. The summon step advances when OnGUI sees more than 6 cards in play.
	/// </summary>
	private void summon(int WindowID) {
		gui.MechanicTop(summonWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win6header);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win6line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win6line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");

		GUILayout.EndVertical();
	}
	
	private void gear(int WindowID) {
		gui.MechanicTop(gearWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win7header);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win7line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			changeWindow();
						
		}		
		GUILayout.EndVertical();
	}
	
	private void consumed(int WindowID) {
		gui.MechanicTop(consumedWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win8header);
		GUILayout.Label(string.Empty, "Divider");
		// Wraps the live pile count in the two text parts; with 3 consumed cards it shows
		// win8line1a + "3" + win8line1b.
		GUILayout.Label(win8line1a + player.consumedPile.Count + win8line1b, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			// Stops the halo, advances to combat and passes, so the game moves on from this stage.
			player.consumedPile.stopEmittingHalo(player.firstPlayer);
			changeWindow();
			
			player.pass(false);
		}		
		GUILayout.EndVertical();
	}
	
	private void combat(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win9header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win9line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (TurnHelper.phase == TurnHelper.Phase.COMBATPHASE && GUILayout.Button("OK")) {
			// As in pass, the button only exists once the phase is COMBATPHASE.
			changeWindow();					
		}
		
		GUILayout.EndVertical();
	}
	
	private void move(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win10header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win10line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window
		if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE &&GUILayout.Button("OK")) {
			// Sets the phase to POOLPHASE directly before advancing to the pool step.
			TurnHelper.phase = TurnHelper.Phase.POOLPHASE;
			changeWindow();
		}
		GUILayout.EndVertical();
	}
		
	private void pool(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win11header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win11line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win11line2, "BoldOutlineText");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
		
		
		// Done with the current window
		if (player.getTotalPoolToken() > 4) {
			// Advances once total pool tokens exceed 4 (5 or more) and sets the halt at once,
			// matching the halted poolEffect step that follows.
			changeWindow();			
			playerHalt = true;
		}
	}
	
	private void poolEffect(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win12header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win12line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win12line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		// Done with the current window		
		if (GUILayout.Button("OK")) {
			// Moves the game to its next phase and the tutorial to the draw step.
			TurnHelper.nextPhase();
			changeWindow();
		}
		
		GUILayout.EndVertical();
		
		// On every pass through this window function, initiative is forced back to the first
		// player if it had moved to the second.
		if (TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN) {
			TurnHelper.initiative = TurnHelper.Turn.FIRSTPLAYERTURN;
		}
	}
	
	private void draw(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win13header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win13line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win13line2, "BoldOutlineText");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
		
		
		// Done with the current window
		if (player.hand.Count() >= 7) {
			// No button: the step ends as soon as the hand holds 7 or more cards.
			changeWindow();
		}
	}
		
	private void recycle(int WindowID) {
		gui.MechanicTop(recycleWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win14header);	
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win14line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
		
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			// Advances to the end-of-turn step.
			changeWindow();
			
		}
	}
	
	private void endTurn(int WindowID) {
		// Uses the window14 header again, together with its second and third lines.
		gui.MechanicTop(recycleWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win14header);	
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win14line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");

		GUILayout.Label(win14line3, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			changeWindow();
		}
	}
	
	private void end(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win15header);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(win15line1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.Label(win15line2, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
		
		// Done with the current window
		if (GUILayout.Button("OK")) {
			
			// Clears the tutorial flags and marks the menu destination before loading "Menu". It
			// then records completion with ID 2, grants achievement 1 and starts the coroutine
			// that reports completion to the server.
			ToTutorial.showMenu = true;
			tutorialEnabled = false;
			GameHelper.onTutorial = false;
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;

			Application.LoadLevel("Menu");
			
			UserData.setTutorialComplete(2);
			UserData.grantAchievement(1);
			StartCoroutine("SaveTutorialDone");
		}
	}
	
	/// <summary>
	/// Confirmation window. OK leaves for the menu the same way end does, but records no
	/// completion. Cancel closes it and refreshes player logic.
	/// </summary>
	private void exit(int WindowID) {
		gui.MechanicTop(exitWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(exitHeader);		
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label(exitLine1, "BoldText");
		GUILayout.Label(string.Empty, "Divider");
		
		GUILayout.BeginHorizontal();
		//done with the current window
		if (GUILayout.Button("OK")) {

			ToTutorial.showMenu = true;
			tutorialEnabled = false;
			GameHelper.onTutorial = false;
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
			
			Application.LoadLevel("Menu");		
		}
		
		if (GUILayout.Button(lblCancel)) {
			showExitWindow = false;
			TurnHelper.updatePlayersLogic();
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	public PassButton passButton;
	
	bool activatePassButton = false;
	
	/// <summary>
	/// Copies activatePassButton into passButton.activated every frame. LateUpdate runs after all
	/// Update calls, so this value overrides any set earlier in the frame.
	/// </summary>
	private void LateUpdate () {
		if (activatePassButton == false) {
			passButton.activated = false;
		}
		
		else {
			passButton.activated = true;
		}
		
	}
	
	/// <summary>
	/// Posts a form with the hash, the tutorial label and the user's ID, then yields until the
	/// request finishes.
	/// </summary>
	private IEnumerator SaveTutorialDone() {
		string saveTutoURL = "http://www.tutorial-server.example/scripts/saveTutorialDone.php";
		
		string hash =  "YOUR_FORM_HASH";
		
		WWWForm form = new WWWForm();
		
		form.AddField("myform_hash", hash);
		form.AddField("myform_tutorialID", "Flow Cards Tutorial" );
		form.AddField("myform_userID", UserData.userID );		
		
		WWW w = new WWW(saveTutoURL, form);
		
		yield return w;
		
		// A non-null error means the request failed; it is printed. On success the response text
		// is printed and the request is disposed.
		if (w.error != null) {
			print( w.error );
		}
		else {
			string result = w.data;
			print( result );
			w.Dispose();
		} 
	}
}
