/*
 * Runs a scripted tutorial match as a sequence of steps named in windowsArray, with actualWindow
 * as the index of the current step. Each OnGUI pass draws one GUILayout window for the current
 * step and sets what the player may do through player.invoking, the pass buttons and card marking.
 * Some steps advance from an OK button inside their window callback. Others advance from OnGUI
 * once the static Stack's action count, or the player's triggersLeft, reaches a set value. One
 * step schedules the opponent's play and its own advance with Invoke. Awake sets up the static
 * helpers, Start deactivates the object when the tutorial is off, and the final step returns to
 * the menu and posts completion through a coroutine.
 */
using UnityEngine;
using System.Collections;

public class AdvancedTutorial : MonoBehaviour {

	/// <summary>
	/// Static, so it outlives this scene. Awake, Start and OnGUI all check it, and the end step's
	/// OK button sets it back to false.
	/// </summary>
	public static bool tutorialEnabled = false;

	string lblCancel;
	
	public Language language;		// Language system
	
	/// <summary>
	/// Lets getLanguageTags run once, on the first OnGUI call, rather than on every GUI event.
	/// </summary>
	bool textReady = false;
	
	// Language tags
	string win1header;
	string win1line1;
	
	string win2header;
	string win2line1;
	string win2line2;
	
	string win3line1;
	string win3line2;
	
	string win4header;
	string win4line1;
	string win4line2;
	string win4line3;
	string win4line4;
	string win4line5;
	
	string win5line1;
	string win5line2;
	
	string win6line1;
	string win6line2;
	string win6line3;
	string win6line4;
	
	string win7line1;
	string win7line2;
	string win7line3;
	
	string win8line1;
	string win8line2;
	
	string win9header;
	string win9line1;
	string win9line2;
	
	string win10line1;
	string win10line2;
	
	string exitHeader;
	string exitLine1;
	
	// Prefix of the language tags of this tutorial
	private string path = "tutorial/advanced/";	// MUST END WITH OPEN '/'

	// * ATTRIBUTES

	public GUISkin GUISkin;
	/// <summary>
	/// The human side: its hand, pass button and invoking flag are switched step by step, and the
	/// opponent's actions are reached through player.opponent.
	/// </summary>
	public SmartPlayer player;
	/// <summary>
	/// In the shown code this reference is used only in Start, to move the opponent's discard pile.
	/// </summary>
	public SmartPlayer opponent;
	public PlayerGUI playerGUI;
	public Table table;
	public MainCamera camera;

	private Vector3 defaultCameraPosition = new Vector3(0.0f, 4.487833f, -5.8f);
	private Quaternion defaultCameraRotation = Quaternion.Euler(51.0f, 0.0f, 0.0f);

	/// <summary>
	/// Step order. OnGUI compares windowsArray[actualWindow] against these strings, so a renamed
	/// entry must match its branch there. "stack2_5" draws no window, and "trigger1" to "trigger3"
	/// share one window. With 13 entries, index 12 is "end".
	/// </summary>
	private string[] windowsArray = {"intro", "initiative1", "initiative2", "stack1", "stack2", "stack2_5", "stack3", "stack4", "stack5",
		"trigger1", "trigger2", "trigger3", "end"};

	private Rect introWindow;
	private Rect initiative1Window;
	private Rect initiative2Window;
	private Rect stack1Window;
	private Rect stack2Window;
	private Rect stack3Window;
	private Rect stack4Window;
	private Rect stack5Window;
	private Rect triggerWindow;
	private Rect endWindow;
	private Rect exitWindow;
	private bool showExitWindow = false;

	/// <summary>
	/// Only changeWindow increases it. Once it reaches windowsArray.Length, tutorialEnded is set,
	/// and OnGUI's guard stops indexing the array past its end.
	/// </summary>
	public int actualWindow = 0;
	/// <summary>
	/// OnGUI can run several times per frame, so this flag makes the "stack2_5" step schedule its
	/// two Invoke calls only once. changeWindow clears it for the next step.
	/// </summary>
	private bool waiting = false;
	private bool tutorialEnded = false;
	private bool playerHalt = false;
	private bool drawingFate = false;
	private bool unmarkedDone = false;

	private NecromancerGui gui = new NecromancerGui();

	// * METHODS

	// Awake this instance.
	void Awake() {
		// Runs in Awake, so the game type, preset name, turn state and Stack are reset before any
		// component's Start runs.
		if (tutorialEnabled) {
			GameHelper.gameType = GameHelper.GameType.TUTORIAL;
			table.textAssetName = "AdvancedTutorialPreset";
			
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
			TurnHelper.reset();
			GameHelper.Reset();
			Stack.Reset();
		}
	}
	
	// Translates the tags
	private void getLanguageTags(){
		win1header = language.getFromTag(path + "window1/header");
		win1line1 = language.getFromTag(path + "window1/line1");
		
		win2header = language.getFromTag(path + "window2/header");
		win2line1 = language.getFromTag(path + "window2/line1");
		win2line2 = language.getFromTag(path + "window2/line2");
		
		win3line1 = language.getFromTag(path + "window3/line1");
		win3line2 = language.getFromTag(path + "window3/line2");
		
		win4header = language.getFromTag(path + "window4/header");
		win4line1 = language.getFromTag(path + "window4/line1");
		win4line2 = language.getFromTag(path + "window4/line2");
		win4line3 = language.getFromTag(path + "window4/line3");
		win4line4 = language.getFromTag(path + "window4/line4");
		win4line5 = language.getFromTag(path + "window4/line5");
		
		win5line1 = language.getFromTag(path + "window5/line1");
		win5line2 = language.getFromTag(path + "window5/line2");
		
		win6line1 = language.getFromTag(path + "window6/line1");
		win6line2 = language.getFromTag(path + "window6/line2");
		win6line3 = language.getFromTag(path + "window6/line3");
		win6line4 = language.getFromTag(path + "window6/line4");

		win7line1 = language.getFromTag(path + "window7/line1");
		win7line2 = language.getFromTag(path + "window7/line2");
		win7line3 = language.getFromTag(path + "window7/line3");
		
		win8line1 = language.getFromTag(path + "window8/line1");
		win8line2 = language.getFromTag(path + "window8/line2");
		
		win9header = language.getFromTag(path + "window9/header");
		win9line1 = language.getFromTag(path + "window9/line1");
		win9line2 = language.getFromTag(path + "window9/line2");
		
		win10line1 = language.getFromTag(path + "window10/line1");
		win10line2 = language.getFromTag(path + "window10/line2");
		
		exitHeader = language.getFromTag("tutorial/exit/header");
		exitLine1 = language.getFromTag("tutorial/exit/line1");
		
		lblCancel = language.getFromTag("cancel");
	}
	
	// Initializes the Tutorial
	void Start() {
		if(tutorialEnabled == true) {
			TurnHelper.otherPlayerReady = true;
			opponent.discardPile.transform.position = new Vector3(-6.7f, -0.25f, 3.76f);
		} else {
			// Deactivating the GameObject stops Start's work and all later OnGUI calls for this
			// component when the tutorial is off.
			gameObject.active = false;
		}
	}

	// Change to the next window of the tutorial
	private void changeWindow() {
		// Called from OK buttons, from OnGUI conditions, and by name through
		// Invoke("changeWindow"), so renaming the method breaks the "stack2_5" step. Moving past
		// the last step sets tutorialEnded, which stops drawing for good.
		actualWindow++;
		waiting = false;
		unmarkedDone = false;
		if(actualWindow >= windowsArray.Length) {
			tutorialEnded = true;
			playerHalt = false;
		}
	}

	// Unmark all the cards from the player
	private void unmarkCards(string exception) {
		// Every hand card whose name differs from exception becomes unselectable, untargetable and
		// unmarked. Cards with that exact name are left untouched, all of them if there are
		// duplicates. For example, with a hand of MercenaryCrew and two other cards, only
		// MercenaryCrew keeps its state. It is called on every pass of its step, so cards marked
		// again elsewhere are cleared at once.
		foreach (Card card in player.hand) {
			if(card.name != exception) {
				card.canBeSelected = false;
				card.canBeTargeted = false;
				card.unmark();
			}
		}
	}
	
	void OnGUI() {

		if(textReady == false) {
			textReady = true;
			getLanguageTags();
		}

		// Set on every call, because GUI.skin is not kept between OnGUI calls.
		GUI.skin = GUISkin;		// Sets the gui skin

		// tutorialEnded keeps actualWindow in range. The other checks hide the tutorial while the
		// game menu or the loading screen is up.
		if(!tutorialEnded && !GameHelper.displayingGameMenu && tutorialEnabled && !LoadingScreen.loadingScreen) {
			// Switched off at the start of every pass, so the player's pass button is usable only
			// in "stack4", which turns it back on later in the same pass.
			player.setPassButtonActivated(false);

			// Introduction
			if (windowsArray[actualWindow] == "intro") {
				player.invoking = true;
				// The rect is rebuilt from the screen size on each pass. x = width/2 - 200 centres
				// a 400-wide window, so on a 1280 by 720 screen it sits at x 440, y 210.
				introWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 330);
				// Window id 0 is reused by every step, because only one step window is drawn at a
				// time.
				introWindow = GUI.Window(0, introWindow, intro, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();
				
			// Initiative 1
			} else if (windowsArray[actualWindow] == "initiative1") {
				player.invoking = true;
				initiative1Window = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 370);
				initiative1Window = GUI.Window(0, initiative1Window, initiative1, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

			// Initiative 2
			} else if (windowsArray[actualWindow] == "initiative2") {

				// In this step invoking is false and only MercenaryCrew stays playable. The window
				// has no button, so the step ends only when that card reaches the Stack.
				player.invoking = false;

				unmarkCards("MercenaryCrew");
				initiative2Window = new Rect(Screen.width / 2 + 30, Screen.height / 2 - 200, 400, 340);
				initiative2Window = GUI.Window(0, initiative2Window, initiative2, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				// Advances once exactly one action is stacked, which is the card played in this
				// step.
				if(Stack.actionsStacked == 1) {
					changeWindow();
				}

			// Stack 1
			} else if (windowsArray[actualWindow] == "stack1") {

				// Keeps the opponent's pass button off while this step's text is shown. The stack2
				// OK button turns it back on.
				player.opponent.setPassButtonActivated(false);
				player.invoking = true;

				stack1Window = new Rect(Screen.width / 2 + 10, Screen.height / 2 - 300, 400, 625);
				stack1Window = GUI.Window(0, stack1Window, stack1, "");
				
				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

			// Stack 2
			} else if (windowsArray[actualWindow] == "stack2") {

				player.opponent.setPassButtonActivated(false);
				player.invoking = true;

				stack2Window = new Rect(Screen.width / 2 + 10, Screen.height / 2 - 150, 400, 330);
				stack2Window = GUI.Window(0, stack2Window, stack2, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

			// Stack 2.5
			} else if (windowsArray[actualWindow] == "stack2_5") {
			
				// Draws no window. After 1.0 s opponentPlay runs, and after 2.5 s changeWindow
				// moves on to "stack3". Invoke uses scaled time, so Time.timeScale changes both
				// delays.
				if(!waiting) {
					waiting = true;
					Invoke("opponentPlay", 1.0f);
					Invoke("changeWindow", 2.5f);
				}

			// Stack 3
			} else if (windowsArray[actualWindow] == "stack3") {
				
				player.setPassButtonActivated(false);
				player.invoking = true;

				stack3Window = new Rect(Screen.width / 2 + 60, Screen.height / 2 - 200, 400, 450);
				stack3Window = GUI.Window(0, stack3Window, stack3, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				if(Input.GetKey("left ctrl")) {
					player.invoking = false;
				}

				// Advances when three actions are stacked: the player's card, the opponent's
				// response and the player's answer to it.
				if(Stack.actionsStacked == 3) {
					changeWindow();
				}

			// Stack 4
			} else if (windowsArray[actualWindow] == "stack4") {
				
				// This is the only step where the player's pass button is enabled. The step ends
				// when passing has emptied the Stack, that is, when actionsStacked is 0.
				player.setPassButtonActivated(true);

				stack4Window = new Rect(Screen.width / 2 + 60, Screen.height / 2 - 200, 400, 400);
				stack4Window = GUI.Window(0, stack4Window, stack4, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				if(Stack.actionsStacked == 0) {
					changeWindow();
				}

			// Stack 5
			} else if (windowsArray[actualWindow] == "stack5") {

				player.setPassButtonActivated(false);
				player.invoking = true;
				// Called on every pass, so no card stays set while this step's text is shown.
				player.unsetAllCards();
				stack5Window = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 360);
				stack5Window = GUI.Window(0, stack5Window, stack5, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

			// Trigger 1
			} else if (windowsArray[actualWindow] == "trigger1") {

				player.setPassButtonActivated(false);
				player.invoking = false;

				// Only FirstLineAutomaton stays playable. The three trigger steps share one window
				// and differ only in the condition that ends each of them.
				unmarkCards("FirstLineAutomaton");
				triggerWindow = new Rect(Screen.width / 2 + 30, Screen.height / 2 - 200, 400, 340);
				triggerWindow = GUI.Window(0, triggerWindow, trigger, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				// trigger1 ends when one action is stacked, and trigger2 ends when the Stack is
				// empty again.
				if(Stack.actionsStacked == 1) {
					changeWindow();
				}

			// Trigger 2
			} else if (windowsArray[actualWindow] == "trigger2") {

				triggerWindow = new Rect(Screen.width / 2 + 30, Screen.height / 2 - 200, 400, 340);
				triggerWindow = GUI.Window(0, triggerWindow, trigger, "");
				
				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				if(Stack.actionsStacked == 0) {
					changeWindow();
				}

			// Trigger 3
			} else if (windowsArray[actualWindow] == "trigger3") {

				triggerWindow = new Rect(Screen.width / 2 + 30, Screen.height / 2 - 200, 400, 340);
				triggerWindow = GUI.Window(0, triggerWindow, trigger, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();

				// Both conditions must hold: every pending trigger of the player has been handled
				// and nothing is left on the Stack.
				if(player.triggersLeft == 0 && Stack.actionsStacked == 0) {
					changeWindow();
				}

			// End
			} else if (windowsArray[actualWindow] == "end") {

				player.invoking = true;
				endWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 350);
				endWindow = GUI.Window(0, endWindow, end, "");

				// Windows splitter
				GUI.BeginGroup(new Rect(0, 0, 100, 100));
				GUI.EndGroup();
			}
		}
	}

	// Introduction
	void intro(int WindowID){
		// Every step callback passes introWindow.width, 400, to MechanicTop, which matches the
		// width of every step window.
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();

		GUILayout.Space(10);
		GUILayout.Label(win1header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win1line1, "BoldText");
		GUILayout.Label("", "Divider");
	
		// All done
		if (GUILayout.Button("OK")) {
			// changeWindow runs first so that updatePlayersLogic runs with the tutorial already on
			// "initiative1".
			changeWindow();
			TurnHelper.updatePlayersLogic();
		}
		
		GUILayout.EndVertical();
	}

	// Initiative 1
	void initiative1(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();

		GUILayout.Space(10);
		GUILayout.Label(win2header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win2line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win2line2, "BoldText");
		GUILayout.Label("", "Divider");
		
		// All done
		if (GUILayout.Button("OK")) {
			changeWindow();
		}

		GUILayout.EndVertical();
	}
	
	// Initiative 2
	void initiative2(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();

		GUILayout.Space(10);
		GUILayout.Label(win2header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win3line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win3line2, "BoldText");
		GUILayout.Label("", "Divider");
		
		// Has no button. OnGUI advances this step from the Stack count.
		GUILayout.EndVertical();
	}

	// Stack 1
	void stack1(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line2, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line3, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line4, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win4line5, "BoldText");
		
		// All done
		if (GUILayout.Button("OK")) {
			changeWindow();
		}
		
		GUILayout.EndVertical();
	}

	// Stack 2
	void stack2(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win5line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win5line2, "BoldOutlineText");
		GUILayout.Label("", "Divider");
	
		// Re-enables the opponent's pass button and clears invoking as the step moves on to
		// "stack2_5", where the opponent plays.
		if (GUILayout.Button("OK")) {
			changeWindow();
			player.opponent.setPassButtonActivated(true);
			player.invoking = false;
		}
		
		GUILayout.EndVertical();
	}

	// Stack 3
	void stack3(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line2, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line3, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win6line4, "BoldText");
		
		// Has no button. OnGUI advances once three actions are stacked.
		GUILayout.EndVertical();
	}

	// Stack 4
	void stack4(int WindowID) {
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win7line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win7line2, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win7line3, "BoldText");
		
		// Has no button. OnGUI advances when the Stack empties after passing.
		GUILayout.EndVertical();
	}

	// Stack 5
	void stack5(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win4header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win8line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win8line2, "BoldText");
		GUILayout.Label("", "Divider");
	
		// All done
		if(GUILayout.Button("OK")) {
			changeWindow();
		}
		
		GUILayout.EndVertical();
	}

	// Trigger
	void trigger(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win9header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win9line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win9line2, "BoldText");
		
		// The shared trigger window has no button. OnGUI decides when each trigger step ends.
		GUILayout.EndVertical();
	}

	// End
	void end(int WindowID){
		gui.MechanicTop(introWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(win1header);
		GUILayout.Label("", "Divider");
		GUILayout.Label(win10line1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.Label(win10line2, "BoldText");
		
		// All done
		if(GUILayout.Button("OK")) {
			// Clears the static tutorial flags and sets the menu destination before loading
			// "Menu", then records the completion and starts the upload. StartCoroutine is given
			// the method name as a string, so SaveTutorialDone must keep that name.
			ToTutorial.showMenu = true;
			tutorialEnabled = false;
			GameHelper.onTutorial = false;
			MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL;
			
			Application.LoadLevel("Menu");
			UserData.setTutorialComplete(5);
			UserData.grantAchievement(4);
			StartCoroutine("SaveTutorialDone");
		}
		
		GUILayout.EndVertical();
	}

	// Exit
	void exit(int WindowID){
		gui.MechanicTop(exitWindow.width);
		GUILayout.BeginVertical();
		
		GUILayout.Space(10);
		GUILayout.Label(exitHeader);
		GUILayout.Label("", "Divider");
		GUILayout.Label(exitLine1, "BoldText");
		GUILayout.Label("", "Divider");
		GUILayout.BeginHorizontal();
		// OK clears the flags shown here and loads "Menu". Cancel only hides the exit window and
		// calls updatePlayersLogic to let turn logic continue.
		if (GUILayout.Button("OK")){
			ToTutorial.showMenu = true;
			BasicTutorial.tutorialEnabled = false;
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

	// Play cards using the opponent's logic
	private void opponentPlay() {
		// Called through Invoke from the "stack2_5" step. It performs the opponent's interrupt
		// action for each card in its hand named CombatStress, and it does nothing if no such card
		// is there.
		foreach (Card card in player.opponent.hand) {
			if(card.name == "CombatStress") {
				player.opponent.playInterruptAction.perform(card);
			}
		}
	}

	// Save beat tutorial in online DB
	IEnumerator SaveTutorialDone(){
		string saveTutoURL = "http://www.cardgame.example/scripts/saveTutorialDone.php";
		
		string hash = "YOUR_FORM_HASH";
		
		// Sends three form fields in a POST request. yield return suspends the coroutine until the
		// request finishes.
		WWWForm form = new WWWForm();
		
		form.AddField("myform_hash", hash);
		form.AddField("myform_tutorialID", "Advanced Tutorial");
		form.AddField("myform_userID", UserData.userID);
		
		WWW w = new WWW(saveTutoURL, form);
		yield return w;
		// On failure the error is only printed, with no retry. On success the response text is
		// printed and the request is disposed.
		if (w.error != null)
		{
			print(w.error);
		}
		else {
			string result = w.data;
			print(result);
			w.Dispose();
		}		
	}
}
