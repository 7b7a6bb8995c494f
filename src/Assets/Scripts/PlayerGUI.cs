/*
 * Drives the in-match HUD: it hides the avatars and control buttons until the game state is ready,
 * then dismisses the loading screen, slides a whose-turn banner across the screen, and draws the
 * essence activation window and the waiting box. Choices made here either act on the local player1
 * objects or go through networkmanagergame when this instance is the non-master client or acts for
 * the second player. drawGUI must be called from an OnGUI pass with the current Event. Most state
 * is shared through flags such as loaded, activateWindow and playerMayCancel, which one call sets
 * and a later drawGUI call reads.
 */
using UnityEngine;
using System.Collections;

public class PlayerGUI : MonoBehaviour {
	
	public NetworkManagerGame networkmanagergame;
	private LoadingScreen loadingscreen;
	private bool loaded;
		
	public GameObject avatarplayer;
	public GameObject avataropponent;
	public GameObject controlbuttons;
	
	public bool activateWindow=false;
	public float activateSlider=0;
	public int maxEssenceToActivate = 4;
	/// <summary>
	/// The three rectangles are centred on the screen size read when the component is created. A
	/// later resize does not re-centre them.
	/// </summary>
	private Rect essenceWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 170, 400, 340);
	private Rect selectLocationRect = new Rect(Screen.width / 2 - 125, Screen.height / 2 - 80, 250, 80);
	private Rect selectEnergyRect = new Rect(Screen.width / 2 - 125, Screen.height / 2 - 120, 150, 120);
	public enum Window:byte {SELECTLOCATION,SELECTESSENCE}
	
	public SmartPlayer player1;
	public SmartPlayer player2;
	
	public int productionBonusPlayer1;
	public int productionBonusPlayer2;
	private int previousProductionBonusPlayer1;
	private int previousProductionBonusPlayer2;
	
	public int poolTokensPlayer1=4;
	public int poolTokensPlayer2=4;
	
	public bool playerMayCancel=false;	
	private bool showTurnTextOnGUI=false;
	private bool hideTurnTextOnGUI=false;
	private float turnTextOffset = -500;
	
	private bool challengeInfoDisplayed = false;

	public GUISkin GUISkin;
	
	private NecromancerGui gui = new NecromancerGui();
	
	/// <summary>
	/// Sound is muted while loading. The values captured by aux_volume and aux_fx are put back once
	/// loading ends.
	/// </summary>
	void Awake() {
		GameHelper.musicValue = 0;
		GameHelper.fxOn = false;
		
		avatarplayer.SetActiveRecursively(false);
		avataropponent.SetActiveRecursively(false);
		controlbuttons.SetActiveRecursively(false);
		
		GameObject loadingScreenObj = GameObject.Find("/loadingscreen");
		if (loadingScreenObj != null) {
			loadingscreen = loadingScreenObj.GetComponent<LoadingScreen>();
		}
		if (networkmanagergame.isMasterClient()) {
			Debug.Log("Soc el master client");
		} else {
			Debug.Log("Soc client");
		}
	}
	
	/// <summary>
	/// Only turning the window on is handled. For the first player it opens locally, with the
	/// slider starting at its top value. For the other player the request goes out over the
	/// network.
	/// </summary>
	public void setActivateWindow(SmartPlayer player, bool activation) {
		if (activation) {
			if (player.firstPlayer) {
				activateWindow = activation;
				// The top value is the activation bonus plus the pool tokens. For example, a bonus
				// of 1 and 3 tokens gives a slider from 0 to 4.
				maxEssenceToActivate = player.activationAction.resourceActivationBonus + player.getTotalPoolToken();
				activateSlider = maxEssenceToActivate;
			} else if (networkmanagergame.isMasterClient()||networkmanagergame.isMasterClient()){
				networkmanagergame.setActivateWindowPlayerGUI(activation);
			}
		}
	}
		
	/// <summary>
	/// The update is forwarded only when the bonus differs from the stored previous value for that
	/// player.
	/// </summary>
	public void setProductionBonus(int bonus, bool firstPlayer) {
		if ((firstPlayer && bonus != previousProductionBonusPlayer1) ||
			(!firstPlayer && bonus != previousProductionBonusPlayer2)) {
			if (networkmanagergame.isMasterClient()||networkmanagergame.isMasterClient()){
				networkmanagergame.setProductionBonusPlayerGUI(bonus, firstPlayer);
			}
		}
	}
	public void clientAddPoolToken(bool firstPlayer) {
		networkmanagergame.clientAddPoolTokenPlayerGUI(firstPlayer);
	}
	
	/// <summary>
	/// Sets loaded so that none of the readiness checks in drawGUI fire again.
	/// </summary>
	private void clearLoadingScreen() {
		loaded = true;
		LoadingScreen.loadingScreen = false;
		GameHelper.musicValue = aux_volume;
		GameHelper.fxOn = aux_fx;
		GameObject loadingScreenObj = GameObject.Find("/loadingscreen");
		if (loadingScreenObj != null) {
			LoadingScreen loadingscreen = loadingScreenObj.GetComponent<LoadingScreen>();
	        if (loadingscreen.rotatingwheel != null) {
				loadingscreen.rotatingwheel.active = false;
			}
			loadingScreenObj.SetActiveRecursively(false);
		}
		// In the tutorial, the avatars and control buttons stay hidden.
		if (!BasicTutorial.tutorialEnabled) {	
			avatarplayer.SetActiveRecursively(true);
			avataropponent.SetActiveRecursively(true);
			controlbuttons.SetActiveRecursively(true);
		}
	}
	
	/// <summary>
	/// Field initializers run when the object is created, before Awake zeroes these settings, so
	/// the user's sound settings are kept here.
	/// </summary>
	private float aux_volume = GameHelper.musicValue;
	private bool aux_fx = GameHelper.fxOn;
	public void drawGUI(Event e) {
		GUI.skin = GUISkin;
		
		// Loading is done only when each player holds at least 50 cards across all piles, every
		// card in both main decks is positioned, and a turn has been assigned.
		if (!this.loaded && player1.mainDeck.Count + player1.cardsInPlay.Count + player1.discardPile.Count + player1.hand.Count() + player1.resourcePile.Count + player1.consumedPile.Count >= 50
			&& player1.mainDeck.areAllCardsInThePilePositioned()
			&& player2.mainDeck.Count + player2.cardsInPlay.Count + player2.hand.Count() + player2.discardPile.Count + player2.resourcePile.Count + player2.consumedPile.Count >= 50
			&& player2.mainDeck.areAllCardsInThePilePositioned()
			&& TurnHelper.turn != TurnHelper.Turn.NONE) {
			clearLoadingScreen();
			
			if (GameHelper.gameType!=GameHelper.GameType.SINGLEPLAYER) {
				showTurnTextOnGUI = true;
				StartCoroutine(RemoveWhoisTurnText());	
			}
		}
		if (!this.loaded && GameHelper.gameType == GameHelper.GameType.SKIRMISH && GameHelper.skirmishLoaded) {
			clearLoadingScreen();
			showTurnTextOnGUI = true;
			StartCoroutine(RemoveWhoisTurnText());	
		}
		
		if (!this.loaded && GameHelper.gameType == GameHelper.GameType.PRESET) {
			clearLoadingScreen();
		}
		// A challenge is ready once the opponent's deck, cards in play and hand reach the card
		// count the challenge expects.
		if (!this.loaded && GameHelper.gameType == GameHelper.GameType.CHALLENGE && 
				player2.mainDeck.Count + player2.cardsInPlay.Count + player2.hand.Count() >= Table.getChallengeOpponentCardsNum()) {
			clearLoadingScreen();
			showChallengeInfo = true;
		}
		
		if (GameHelper.gameType == GameHelper.GameType.CHALLENGE && showChallengeInfo) {
			challengeInfoWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 190, 400, 250);
			challengeInfoWindow = GUI.Window(2, challengeInfoWindow, challengeInfo, string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		}
			
		if(showTurnTextOnGUI || hideTurnTextOnGUI){
			if (player1.firstPlayer) {
				if (TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN) {
					// turnTextOffset shifts the banner horizontally. YouStartIcon is shown when
					// the current turn belongs to whichever side player1 is.
					GUI.Label(new Rect(Screen.width / 2 - 167 + turnTextOffset, Screen.height / 2 - 35, 335, 70), "", "YouStartIcon");
				} else {
					GUI.Label(new Rect(Screen.width / 2 - 167 + turnTextOffset, Screen.height / 2 - 35, 335, 70), "", "OpponentStartIcon");
				}
			} else {
				if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN) {
					GUI.Label(new Rect(Screen.width / 2 - 167 + turnTextOffset, Screen.height / 2 - 35, 335, 70), "", "YouStartIcon");
				} else {
					GUI.Label(new Rect(Screen.width / 2 - 167 + turnTextOffset, Screen.height / 2 - 35, 335, 70), "", "OpponentStartIcon");
				}
			}
		}
		// The banner slides in 5 pixels per drawGUI call, from -500 to 0, which takes 100 calls.
		// After the hide flag is set it keeps moving right until it is past the screen width.
		if(showTurnTextOnGUI && turnTextOffset < 0){
			turnTextOffset += 5;	
		}
		if(hideTurnTextOnGUI && turnTextOffset < Screen.width){
			turnTextOffset += 5;	
		}
		// The master client, or a local game, handles cancel and activation directly on player1.
		if (!networkmanagergame.isNonMasterClientInRoom()) {
			// Cancel is a right-button mouse-up or the C key being released.
			if ((e.button ==1 && e.rawType == EventType.MouseUp) || Input.GetKeyUp (KeyCode.C)) { 
				if (playerMayCancel) {				
					player1.actionWaitingForTarget.cancel(true);
				}
			}
			if (activateWindow && !GameHelper.displayingGameMenu) {			
				createWindow (Window.SELECTESSENCE,false);
	        }
			if (player1.waitingForOpponent == true) {
				GUI.Box (new Rect(Screen.width/2-125,Screen.height/2-50,250,100), "Waiting for opponent");
			}
		}
		else if (networkmanagergame.isNonMasterClientInRoom()) {
			if ((e.button ==1 && e.rawType == EventType.MouseUp) || Input.GetKeyUp (KeyCode.C)) { 
				if (playerMayCancel) {	
					if (networkmanagergame.isNonMasterClientInRoom()||networkmanagergame.isMasterClient()) {
						// The flag is cleared before the request is sent, so repeated clicks send
						// only one cancel.
						playerMayCancel=false;
						networkmanagergame.getCancelActionPlayerGUI();
					}
				}
			}
			if (activateWindow) {
				// Passing true makes the OK button send the choice to the host instead of
				// performing it locally.
				createWindow (Window.SELECTESSENCE,true);
	        }
			if (player2.waitingForOpponent == true) {
				GUI.Box (new Rect(Screen.width/2-125,Screen.height/2-50,250,100), "Waiting for opponent");
			}	
		}
		
		
	}
	
	public void createWindow(Window windowType, bool sendRPC) {
		// The flag is kept in a field because selectTotalEssenceWindow runs as the GUI.Window
		// callback and takes no extra arguments.
		RPC = sendRPC;
		if (windowType == Window.SELECTESSENCE) {
			essenceWindow = GUI.Window(0,essenceWindow, selectTotalEssenceWindow, string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		} 
	}
	private bool RPC;
	public void selectTotalEssenceWindow(int WindowID) // window shown when activation.
	{	
		gui.MechanicTop(essenceWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(string.Empty,"Divider");
		GUILayout.Label("Produce resources");
		GUILayout.Label(string.Empty,"Divider");
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(((int)activateSlider).ToString(),"BigFont",GUILayout.MaxWidth(100));
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label("0","BoldText");
		// The slider is a float. The label and the value sent both truncate it, so 2.7 counts as
		// 2.
		activateSlider = GUILayout.HorizontalSlider(activateSlider, 0,maxEssenceToActivate,GUILayout.Width(200));
		GUILayout.Label(maxEssenceToActivate.ToString(),"BoldText");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(20);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK",GUILayout.Width(100))) {
			activateWindow=false;
			bool sentToHost = false;
			// When sending is requested but the network check fails, sentToHost stays false and
			// the activation is performed locally on player1.
			if (RPC) {
				if (networkmanagergame.isNonMasterClientInRoom()||networkmanagergame.isMasterClient()) {
					networkmanagergame.getEnergyActivationPlayerGUI((int) activateSlider);
					sentToHost = true;
				}
			}
			if (!sentToHost) {
				player1.activationAction.perform((int) activateSlider); 
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();		
		GUILayout.EndVertical();
		// Lets the window be dragged. The dragged position lasts because createWindow writes the
		// returned rectangle back into essenceWindow.
		GUI.DragWindow();
	}
	
	/// <summary>
	/// Mirrors setActivateWindow: the first player's flag is set here, and the other player's flag
	/// is set through the network manager.
	/// </summary>
	public void setPlayerMayCancel(bool value, bool firstPlayer) {
		if (firstPlayer) {
			playerMayCancel = value;
		} else if (networkmanagergame.isNonMasterClientInRoom()||networkmanagergame.isMasterClient()) {
			networkmanagergame.setPlayerMayCancelPlayerGUI(value);
		}
	}
	
	//Called when the client is kicked by the master client or when the master client decides to disconnect
	void OnDisconnectedFromServer(NetworkDisconnection info)
	{
		Debug.LogError("Called PlayerGUI OnDisconnectedFromServer!");
		networkmanagergame.OnPhotonPlayerDisconnected();
	}
	
	private IEnumerator saveMatchForm() {
		if (!GameHelper.debug) {
			// These are Elo expected scores. With equal ranks both are 0.5. With k at 10, the
			// winner gains 5 and the loser loses 2.5, sent as 500 and -250 after scaling by 100.
			float playerWinProbability = 1 / (Mathf.Pow(10.0f, ((float)(UserData.opponentRank - UserData.userRank) / 400.0f)) + 1);			      
			float opponentWinProbability = 1 / (Mathf.Pow(10.0f, ((float)(UserData.userRank - UserData.opponentRank) / 400.0f)) + 1);
			int k = 10; // for ranked matches k=10, else k=0       
			// Unranked matches use k of 0, so both point values are zero.
			if (!UserData.rankedMatch) {
				k = 0;
			}
			float winnerPoints = 0;
			float loserPoints = 0;
			winnerPoints = k * (1 - playerWinProbability);
			loserPoints = k * (0 - opponentWinProbability) / 2;
			var saveMatchURL = "http://www.cardgame.example/scripts/saveMatch.php";
			string hash = "YOUR_WEB_SERVICE_HASH";
			WWWForm form = new WWWForm();
			form.AddField("myform_hash", hash);
			form.AddField("myform_gameID",UserData.gameID);
			form.AddField("myform_loserID",UserData.otherPlayerUserID);
			form.AddField("myform_winnerID",UserData.userID);
			form.AddField("myform_winnerPoints",(int)(winnerPoints * 100));
			form.AddField("myform_loserPoints",(int)(loserPoints * 100));
			form.AddField("myform_draw",0);
			
			print ("Saving match -> winnerPoints: "+winnerPoints+", loserPoints: "+loserPoints);
			
			WWW w = new WWW(saveMatchURL, form);
			
			// Waits for the request to finish. The error is logged, or else the response text is
			// logged.
			yield return w;
			if (w.error != null) {
				print(w.error);
			}
			else {
				string result = w.data; 
				print(result);
				w.Dispose();
			}
		}
	}
	public bool clientMayPass = true;
	/// <summary>
	/// Allows only one pass request at a time. clientMayPass stays false until something sets it
	/// back to true.
	/// </summary>
	public void SendPassRPCFromClient() {
		if (clientMayPass) {
			clientMayPass=false;
			networkmanagergame.passFromClientPlayerGUI();
		}
		else {
			Debug.LogError("Client tried to send an RPC pass message when the previous one wasn't managed yet");
		}
	}
	public void allowClientToPass() {
		networkmanagergame.allowClientToPassPlayerGUI();	
	}
	/// <summary>
	/// Holds the banner for 4 seconds, switches it to slide out, and then tells both players to
	/// draw their hands.
	/// </summary>
	private IEnumerator RemoveWhoisTurnText(){	
    	yield return new WaitForSeconds(4);
		showTurnTextOnGUI=false;
		hideTurnTextOnGUI=true;
		player1.hasToDrawHand=true;
		player2.hasToDrawHand=true;
	}

	public Light directionalLight;
	
	private Rect challengeInfoWindow;
	private bool showChallengeInfo = false;
	/// <summary>
	/// Draws the challenge description with an OK button, which closes the window by clearing
	/// showChallengeInfo.
	/// </summary>
	private void challengeInfo(int id)
	{	
		gui.MechanicTop(challengeInfoWindow.width);

		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Table.challengeInfo, "BoldText");
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("OK", GUILayout.Width(100))) {
			showChallengeInfo = false;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
}
