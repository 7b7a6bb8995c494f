/*
 * Runs a scripted, step-by-step tutorial on deploying units and gear in the card game by walking a
 * fixed list of step names. Awake and Start reset the shared turn, game and stack state only when
 * the static tutorialEnabled flag is set; otherwise the object turns itself off. On each OnGUI
 * call it draws the window for the current step, limits which hand cards can be chosen, pins the
 * camera, and checks the player's deploy action, stack or resource pile to decide when
 * changeWindow moves on. The final window records completion and returns to the Menu scene.
 */
using UnityEngine;
using System.Collections;

public class UnitsTutorial : MonoBehaviour {

	/// <summary>
	/// Prefix joined with "windowN/header" or "windowN/lineN" to build the language tags that
	/// getLanguageTags reads.
	/// </summary>
	private string path = "tutorial/units/";
	private string lblCancel;

	/* Language data */
	public Language language;
	/// <summary>
	/// False until the first OnGUI call, which loads every string once before any window callback
	/// needs it.
	/// </summary>
	private bool textReady;
	string win1header;
	string win1line1;
	string win1line2;

	string win2header;
	string win2line1;
	string win2line2;

	string win3header;
	string win3line1;
	string win3line2;

	string win4header;
	string win4line1;
	string win4line2;

	string win5header;
	string win5line1;
	string win5line2;

	string win6header;
	string win6line1;
	string win6line2;

	string win7header;
	string win7line1;
	string win7line2;

	string win8header;
	string win8line1;
	string win8line2;
	string win8line3;

	string win9header;
	string win9line1;
	string win9line2;

	string exitHeader;
	string exitLine1;

	/* /Language data */

	public Table table;

	public GUISkin GUISkin;
	public SmartPlayer player;
	public SmartPlayer opponent;
	public PlayerGUI playerGUI;
	public MainCamera camera;

	Rect introWindow;
	Rect airUnitWindow;
	Rect airTargetWindow;

	Rect groundUnitWindow;
	Rect groundTargetWindow;

	Rect gearWindow;
	Rect gearTargetWindow;

	Rect moveWindow;
	Rect endWindow;

	Rect exitWindow;

	// Camera positions
	Vector3 defaultCameraPosition = new Vector3(0, 4.487833f, -5.8f);
	Quaternion defaultCameraRotation = Quaternion.Euler(new Vector3(51, 0, 0));

	/// <summary>
	/// Static, so it keeps its value when scenes load; it must be set before this scene starts, and
	/// it is cleared when the player leaves through the end or exit window.
	/// </summary>
	public static bool tutorialEnabled = false;

	NecromancerGui gui = new NecromancerGui();
	bool showExitWindow = false;

	/// <summary>
	/// Ordered step names indexed by actualWindow. "waitForStack" follows each deploy step so the
	/// next explanation waits for the stack to empty. Example: when "airTarget" at index 2
	/// completes, index 3 waits, and "groundUnit" at index 4 shows only once player.stack.Count is
	/// 0.
	/// </summary>
	string[] windowsArray = new string[] { "intro", "airUnit", "airTarget", 
		"waitForStack", "groundUnit", "groundTarget", "waitForStack", "gear", 
		"gearTarget", "waitForStack", "move", "waitForMove", "end" };
	public int actualWindow = 0;
	/// <summary>
	/// Set once a timed step has scheduled its Invoke, so the delay is not scheduled again on later
	/// OnGUI calls.
	/// </summary>
	bool waiting = false;
	bool tutorialEnded = false;
	/// <summary>
	/// When true, OnGUI clears TurnHelper.updated and holds both players with Wait; when false, it
	/// sets the flag and releases them.
	/// </summary>
	bool playerHalt = false;
	bool unmarkedDone = false;

	public PassButton passButton;

	/// <summary>
	/// Runs before Start. It puts the game into tutorial mode and points the table at the tutorial
	/// preset, then clears the turn, game and stack state.
	/// </summary>
	void Awake() {
		if(tutorialEnabled) {
			GameHelper.gameType = GameHelper.GameType.TUTORIAL;
			table.textAssetName = "UnitsTutorialPreset";
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;

			TurnHelper.reset();
			GameHelper.Reset();
			Stack.Reset();
		}
	}

	/// <summary>
	/// Windows 1 to 7 and 9 each read a header and two lines, and window 8 reads three lines; the
	/// exit texts and the cancel label use tags outside the path prefix.
	/// </summary>
	private void getLanguageTags() {
		win1header = language.getFromTag(path + "window1/header");
		win1line1 = language.getFromTag(path + "window1/line1");
		win1line2 = language.getFromTag(path + "window1/line2");

		win2header = language.getFromTag(path + "window2/header");
		win2line1 = language.getFromTag(path + "window2/line1");
		win2line2 = language.getFromTag(path + "window2/line2");

		win3header = language.getFromTag(path + "window3/header");
		win3line1 = language.getFromTag(path + "window3/line1");
		win3line2 = language.getFromTag(path + "window3/line2");

		win4header = language.getFromTag(path + "window4/header");
		win4line1 = language.getFromTag(path + "window4/line1");
		win4line2 = language.getFromTag(path + "window4/line2");

		win5header = language.getFromTag(path + "window5/header");
		win5line1 = language.getFromTag(path + "window5/line1");
		win5line2 = language.getFromTag(path + "window5/line2");

		win6header = language.getFromTag(path + "window6/header");
		win6line1 = language.getFromTag(path + "window6/line1");
		win6line2 = language.getFromTag(path + "window6/line2");

		win7header = language.getFromTag(path + "window7/header");
		win7line1 = language.getFromTag(path + "window7/line1");
		win7line2 = language.getFromTag(path + "window7/line2");

		win8header = language.getFromTag(path + "window8/header");
		win8line1 = language.getFromTag(path + "window8/line1");
		win8line2 = language.getFromTag(path + "window8/line2");
		win8line3 = language.getFromTag(path + "window8/line3");

		win9header = language.getFromTag(path + "window9/header");
		win9line1 = language.getFromTag(path + "window9/line1");
		win9line2 = language.getFromTag(path + "window9/line2");

		exitHeader = language.getFromTag("tutorial/exit/header");
		exitLine1 = language.getFromTag("tutorial/exit/line1");

		lblCancel = language.getFromTag("cancel");
	}

	/// <summary>
	/// In tutorial mode it hides every EnergyRing under the camera, marks the other player ready,
	/// refreshes the players' logic and resets the shared state again. Otherwise it deactivates the
	/// GameObject, so OnGUI and LateUpdate never run in a normal game.
	/// </summary>
	void Start () {
		if(tutorialEnabled) {
			Component[] childs = camera.GetComponentsInChildren(typeof(EnergyRing));

			foreach(EnergyRing c in childs) {
				c.gameObject.SetActiveRecursively(false);
			}

			TurnHelper.otherPlayerReady = true;
			TurnHelper.updatePlayersLogic();

			TurnHelper.reset();
			GameHelper.Reset();
			Stack.Reset();
		} else {
			gameObject.active = false;
		}
	}

	/// <summary>
	/// Moves to the next step and clears the per-step flags. Once the index passes the end,
	/// tutorialEnded stops OnGUI from indexing windowsArray and the player hold is lifted. Example:
	/// leaving "end" at index 12 gives 13, which equals Length.
	/// </summary>
	void changeWindow() {
		actualWindow++;
		waiting = false;
		unmarkedDone = false;

		if(actualWindow >= windowsArray.Length) {
			tutorialEnded = true;
			playerHalt = false;
		}
	}

	/// <summary>
	/// Makes every hand card except the one named exception unselectable, untargetable and
	/// unmarked, so only the taught card can be used. The exception card's flags are left as they
	/// are rather than turned on.
	/// </summary>
	void unmarkCards(string exception) {
		foreach(Card c in player.hand) {
			if(c.name != exception) {
				c.canBeSelected = false;
				c.canBeTargeted = false;
				c.unmark();
			}
		}
	}

	/// <summary>
	/// Unity calls OnGUI once per GUI event, often several times a frame, so the step checks and
	/// the player hold below run on each of those calls.
	/// </summary>
	void OnGUI () {
		if(!textReady) {
			textReady = true;
			getLanguageTags();
		}

		GUI.skin = GUISkin;

		// While the game menu or loading screen is up, the step logic is skipped, but the hold
		// below still applies the last value of playerHalt.
		if(!tutorialEnded && !GameHelper.displayingGameMenu && tutorialEnabled && !LoadingScreen.loadingScreen) {
			// Inicio
			if(windowsArray[actualWindow] == "intro") {
				// The intro appears only once the turn system reports the summon phase; until
				// then, playerHalt keeps its previous value.
				if (TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE) {
					playerHalt = true;
					introWindow = new Rect(Screen.width/2-200, Screen.height/2-220, 400, 340);
					// Every step window uses ID 0 and only one is drawn per call. The Rect is
					// rebuilt each call so it stays placed relative to the current screen size.
					introWindow = GUI.Window(0, introWindow, intro, "");
					GUI.BeginGroup(new Rect(0, 0, 100, 100));
					GUI.EndGroup();
				}
			// AIR UNITS //
			// Aerea
			} else if (windowsArray[actualWindow] == "airUnit") {
				// Forces the summon phase so the player can deploy the glider.
				TurnHelper.phase = TurnHelper.Phase.SUMMONPHASE;
				playerHalt = false;

				airUnitWindow = new Rect(Screen.width/2+100 , Screen.height/2-175, 400, 330);
				airUnitWindow = GUI.Window(0, airUnitWindow, airUnit, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("ArmoredHangGlider");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;

				// Mudanca de estado
				if(player.deployAction.source != null) {
					changeWindow();
				}
			// Aerea target
			} else if (windowsArray[actualWindow] == "airTarget") {
				playerHalt = false;

				airTargetWindow = new Rect(Screen.width/2-520, Screen.height/2-110, 400, 320);
				airTargetWindow = GUI.Window(0, airTargetWindow, airTarget, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("ArmoredHangGlider");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;
				
				// Mudanca de estado
				if(player.deployAction.target != null && player.deployAction.source.name == "ArmoredHangGlider") {
					changeWindow();
				}


			// GROUND UNITS //
			// Wait for stack
			}else if(windowsArray[actualWindow] == "waitForStack") {
				playerHalt = false;
				// Waits until every entry on the player's stack has resolved, so the next lesson
				// starts on an empty stack.
				if(player.stack.Count == 0) {
					changeWindow();
				}
			// Terrestre
			} else if (windowsArray[actualWindow] == "groundUnit") {
				playerHalt = false;

				groundUnitWindow = new Rect(Screen.width/2+100 , Screen.height/2-175, 400, 330);
				groundUnitWindow = GUI.Window(0, groundUnitWindow, groundUnit, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("MercenaryCrew");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;

				// Mudanca de estado
				if(player.deployAction.source != null && player.deployAction.source.name == "MercenaryCrew") {
					changeWindow();
				}
			// Terrestre target
			} else if (windowsArray[actualWindow] == "groundTarget") {
				playerHalt = false;

				groundTargetWindow = new Rect(Screen.width/2-520, Screen.height/2-110, 400, 320);
				groundTargetWindow = GUI.Window(0, groundTargetWindow, groundTarget, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("MercenaryCrew");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;

				// Mudanca de estado
				if(player.deployAction.target != null && player.deployAction.source.name == "MercenaryCrew") {
					changeWindow();
				}


			// GEAR //
			// Gear
			} else if (windowsArray[actualWindow] == "gear") {
				playerHalt = false;

				gearWindow = new Rect(Screen.width/2+100 , Screen.height/2-175, 400, 330);
				gearWindow = GUI.Window(0, gearWindow, gear, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("RustyBlunderbuss");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;

				// Mudanca de estado
				if(player.deployAction.source != null && player.deployAction.source.name == "RustyBlunderbuss") {
					changeWindow();
				}
			// Gear target
			} else if (windowsArray[actualWindow] == "gearTarget") {
				playerHalt = false;

				gearTargetWindow = new Rect(Screen.width/2-500, Screen.height/2-110, 400, 340);
				gearTargetWindow = GUI.Window(0, gearTargetWindow, gearTarget, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				unmarkCards("RustyBlunderbuss");

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;
				
				// Mudanca de estado
				if(player.deployAction.target != null && player.deployAction.source.name == "RustyBlunderbuss") {
					changeWindow();
				}
			// Mover
			} else if (windowsArray[actualWindow] == "move") {
				// Once the summon phase has an empty stack, gives initiative to the first player
				// and passes for them. The move window below waits until TurnHelper.phase reads
				// MOVEPHASE.
				if (TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE && player.stack.Count == 0) {
					TurnHelper.initiative = TurnHelper.Turn.FIRSTPLAYERTURN;
					player.pass(false);
				}

				playerHalt = false;

				if (TurnHelper.phase == TurnHelper.Phase.MOVEPHASE) {
					// Holds both players while the move explanation is read; the OK button in move
					// lifts the hold by changing the step.
					playerHalt = true;

					moveWindow = new Rect(Screen.width/2-200, Screen.height/2-225, 420, 430);
					moveWindow = GUI.Window(0, moveWindow, move, "");
					GUI.BeginGroup(new Rect(0, 0, 100, 100));
					GUI.EndGroup();
				}
				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;
			// Wait for move
			} else if (windowsArray[actualWindow] == "waitForMove") {
				playerHalt = false;
				// Advances once the player's resource pile has no entries left.
				if(player.resourcePile.Count == 0) {
					changeWindow();
				}
			// End
			} else if (windowsArray[actualWindow] == "end") {
				playerHalt = true;

				endWindow = new Rect(Screen.width/2-200, Screen.height/2-150, 400, 350);
				endWindow = GUI.Window(0, endWindow, end, "");
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				// Called on every OnGUI pass while the end window is shown.
				player.resourcePile.stopEmittingHalo(player.firstPlayer);

				camera.desiredPosition = defaultCameraPosition;
				camera.desiredRotation = defaultCameraRotation;
			// Espera tempo
			} else if (float.Parse(windowsArray[actualWindow]) > 0) {
				playerHalt = false;
				if(!waiting) {
					Invoke("changeWindow", float.Parse(windowsArray[actualWindow]));
					waiting = true;
				}
			}
		}

		// Runs on every OnGUI call after the step logic, so the hold matches the step that was
		// just processed.
		if(playerHalt) {
			TurnHelper.updated = false;
			player.Wait();
			opponent.Wait();
		} else {
			TurnHelper.updated = true;
			player.endWait();
			opponent.endWait();
		}
	}

	/* Menus */
	// Window 1
	void intro(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win1header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win1line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win1line2, "BoldOutlineText");
		GUILayout.Label("", "Divider");

		/* Opcoes */
		if (GUILayout.Button("OK")) {
			changeWindow();
			TurnHelper.updatePlayersLogic();
		}
		GUILayout.EndVertical();
	}

	// Window 2.1.1
	void airUnit(int WindowID) {
		gui.MechanicTop(airUnitWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win2header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win2line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win2line2, "BoldOutlineText");
		GUILayout.Label("", "Divider");

		GUILayout.EndVertical();
	}

	// Window 2.1.2
	void airTarget(int WindowID) {
		gui.MechanicTop(airTargetWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win3header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win3line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win3line2, "BoldText");
		GUILayout.EndVertical();
	}

	// Window 2.2.1
	void groundUnit(int WindowID) {
		gui.MechanicTop(groundUnitWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line2, "BoldOutlineText");
		GUILayout.Label("", "Divider");

		GUILayout.EndVertical();
	}

	// Window 2.2.2
	void groundTarget(int WindowID) {
		gui.MechanicTop(groundTargetWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win5header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win5line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win5line2, "BoldOutlineText");
		GUILayout.EndVertical();
	}

	// Window 2.3
	void gear(int WindowID) {
		gui.MechanicTop(groundUnitWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win6header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line2, "BoldOutlineText");
		GUILayout.Label("", "Divider");

		GUILayout.EndVertical();
	}

	// Window 2.4
	void gearTarget(int WindowID) {
		gui.MechanicTop(groundTargetWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win7header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win7line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win7line2, "BoldOutlineText");
		GUILayout.EndVertical();
	}

	// Window 3
	void move(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win8header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win8line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win8line2, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win8line3, "BoldOutlineText");
		GUILayout.Label("", "Divider");
		/* Opcoes */
		if (GUILayout.Button("OK")) {
			changeWindow();
			TurnHelper.phase = TurnHelper.Phase.MOVEPHASE;
			TurnHelper.updatePlayersLogic();
		}
		GUILayout.EndVertical();
	}

	// END
	void end(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(win9header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win9line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win9line2, "BoldText");
		GUILayout.Label("", "Divider");
		/* Opcoes */
		if (GUILayout.Button("OK")) {
			ToTutorial.showMenu = true;
			tutorialEnabled = false;
			GameHelper.onTutorial = false;
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;

			Application.LoadLevel("Menu");

			UserData.setTutorialComplete(3);
			UserData.grantAchievement(2);
			StartCoroutine("SaveTutorialDone");
		}
		GUILayout.EndVertical();
	}

	/// <summary>
	/// OK leaves for the Menu scene like end, but records no completion. Cancel clears
	/// showExitWindow and refreshes the players' logic.
	/// </summary>
	void exit(int WindowID) {
		gui.MechanicTop(exitWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(exitHeader);
		GUILayout.Label("", "Divider");
		GUILayout.Label(exitLine1, "BoldText");
		GUILayout.Label("", "Divider");

		GUILayout.BeginHorizontal();
		/* Opcoes */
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

	/// <summary>
	/// Runs after every Update, so the pass button is switched off each frame of the tutorial and
	/// the player cannot pass on their own. The move step passes through player.pass instead.
	/// </summary>
	void LateUpdate() {
		passButton.activated = false;
	}
	
	/// <summary>
	/// Posts a form with the hash, the tutorial name and the user ID, and yields until the request
	/// finishes. It then prints the error, or prints the response text and disposes of the request.
	/// </summary>
	IEnumerator SaveTutorialDone(){  
		string saveTutoURL = "http://www.cardgame.example/scripts/saveTutorialDone.php";
		string hash = "YOUR_FORM_HASH";
		
		WWWForm form = new WWWForm();
		
		form.AddField("myform_hash", hash);
		form.AddField("myform_tutorialID", "Units Tutorial");
		form.AddField("myform_userID", UserData.userID);
		WWW w = new WWW(saveTutoURL, form);
		yield return w;
		if (w.error != null){
			print(w.error);
		} else {
			string result=w.data;
			print(result);
			w.Dispose();
		}
	}
}
