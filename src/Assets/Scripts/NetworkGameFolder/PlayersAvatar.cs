/*
 * Drives the in-match player HUD: avatars, names, deck, hand and pool counters, phase and
 * combat-step labels, and three countdown bars. Start captures layout values set in the scene
 * (spark insets, effect scales, bar widths), and later steps restore them. FixedUpdate runs the
 * pass timer and then the turn and discard timers. These shrink bars by fixed pixel steps and, on
 * reaching zero, pass or mark time consumed. That happens either locally or through
 * NetworkManagerGame, depending on whether this instance is master client, non-master client or
 * single player. Update repaints labels and colors each frame from the static TurnHelper state and
 * plays a phase-change sound; it shares the AudioSource with controlTimer, coordinated by
 * playingPhaseChange.
 */
using UnityEngine;
using System;
using System.Linq;

/// <summary>
/// Every color, scale and bar animation here moves by a fixed amount per call, so its speed depends
/// on the frame rate in Update and on the fixed timestep in FixedUpdate.
/// </summary>
public class PlayersAvatar : MonoBehaviour {

public GUISkin GUISkin;

public NetworkManagerGame networkmanagergame;

	public SmartPlayer firstPlayer;
	public SmartPlayer secondPlayer;

	public GameObject firstPlayerAvatarObject;
	public GUITexture firstPlayerAvatar;
	public Texture firstPlayerAvatarBackground;
	NecromancerGui gui = new NecromancerGui();
	Color firstPlayerAvatarColor = new Color(0.5f,0.5f,0.5f,0.5f);

	public Texture deckIcon;
	public Texture handIcon;
	public Texture poolIcon;

	public GUITexture firstPlayerPhasesPanel;
	public GUITexture firstPlayerPhasesBackground;
	public GUITexture firstPlayerTimeBar;
	public GUITexture firstPlayerGear;
	public GUITexture turnTimeBar;
	public GUITexture discardTimeBar;

	public GUIText firstPlayerLifeText;
	public GUIText firstPlayerHandText;
	public GUIText firstPlayerPoolText;
	public GUIText firstPlayerPhasesText;
		// Strings for lower phases
		string[] phasesNames = {
		"INIGAME",
		"",
		"BEGINTURN",
		"PRODUCTION",
		"EXTRACTION",
		"SUMMON",
		"COMBAT",
		"MOVE",
		"POOL",
		"DRAW",
		"ENDTURN"};
		
		/// <summary>
		/// Indexed by hand in Update: FIRSTSTRIKE and SECONDSTRIKE both show entry 1, and the two
		/// dual damage steps both show entry 3.
		/// </summary>
		string[] battleStepsNames = {
		"DISRUPTION 1",
		"FATE",
		"DISRUPTION 2",
		"DAMAGE",
		"DISRUPTION 3",
		"REGROUP"
		};
		
		/// <summary>
		/// Alpha shared by both avatar glows; only the glow of the side whose turn it is gets
		/// enabled, so one counter serves both. It swings between 0.2 and 0.8 in 0.003 steps, about
		/// 200 frames each way.
		/// </summary>
		float glowAmount = 0.2f;
		bool glowIncreasing = true;
	public GUITexture secondPlayerAvatar;
	public GUITexture secondPlayerPhasesPanel;
	public GUITexture secondPlayerPhasesBackground;
	public GUITexture secondPlayerTimeBar;
	public GUITexture secondPlayerGear;

	public GUIText secondPlayerLifeText;
	public GUIText secondPlayerHandText;
	public GUIText secondPlayerPoolText;
	public GUIText secondPlayerPhasesText;
	
	public GUIAnimatedTexture firstPlayerSpark;
	/// <summary>
	/// Captured in Start and written back whenever the spark stops, undoing the drift applied to it
	/// while the timer runs.
	/// </summary>
	private Rect firstPlayerOriginalSparkPosition;

	public GUITexture firstPlayerPhasesPanelEffect;//Used just for the fade
	/// <summary>
	/// Baseline for the phase-change ripple: reset to this on each phase change, then grown (first
	/// player) or shrunk (second player) by up to 1.0.
	/// </summary>
	private Vector3 firstPlayerPhasesPanelEffectOriginalScale;

	string firstPlayerNameText;
	
	public GUIAnimatedTexture secondPlayerSpark;
	private Rect secondPlayerOriginalSparkPosition;

	public GUITexture secondPlayerPhasesPanelEffect;	
	private Vector3 secondPlayerPhasesPanelEffectOriginalScale;
	
	public GUIText secondPlayerNameText;
	public GUIText secondPlayerNameTextEffect;
	
	/// <summary>
	/// Last phase seen during this side's own turn. It only updates while the side holds the turn,
	/// so the first phase of each new turn differs from it and fires the phase-change effect; Start
	/// seeds it so nothing fires on load.
	/// </summary>
	TurnHelper.Phase firstPlayerActualPhase;
	bool firstPlayerPhasesPanelEffectStart;
	
	TurnHelper.Phase secondPlayerActualPhase;
	bool secondPlayerPhasesPanelEffectStart;
	
	/// <summary>
	/// Last spark state the master client broadcast, so animateSparkPlayersAvatar is called only
	/// when the state flips, not every step.
	/// </summary>
	bool firstPlayerPreviousState;
	bool secondPlayerPreviousState;
	
	float firstPlayerGearRotation;
	float secondPlayerGearRotation;
	
	public static bool showPlayerName=true;
	public bool hideAvatars;
	
	public AudioClip phaseChange;
	/// <summary>
	/// Set while the phase-change one-shot plays; keeps controlTimer from calling audio.Stop until
	/// allowStopAudio clears it 0.5 s later.
	/// </summary>
	bool playingPhaseChange;

		public Texture noUserIcon;
		
		
		/// <summary>
		/// Full widths read from the scene in Start. The second bar counts while its width is below
		/// zero and is reset once its width is above this default, so the code expects that bar to
		/// be laid out with a negative width.
		/// </summary>
		float firstPlayerTimeBarDefaultWidth;
		float secondPlayerTimeBarDefaultWidth;

public GUITexture firstPlayerAvatarGlow;
public GUITexture secondPlayerAvatarGlow;
	
	/// <summary>
	/// Pixels removed from a bar per FixedUpdate step: stopTimerVelocity for both pass timers, the
	/// next two for the turn bar on your own and the opponent's turn, discardVelocity for the
	/// discard bar. Example: a 200-pixel bar at 0.5 empties in 400 steps.
	/// </summary>
	public float stopTimerVelocity;
	public float yourTurnVelocity;
	public float opponentTurnVelocity;
	public float discardVelocity;

	/// <summary>
	/// Public, so other code can set it; on master client and single player, controlTurnTime
	/// recomputes it each step after PRODUCTION from the first player's pending losses.
	/// </summary>
	public bool discardingCards;

	/// <summary>
	/// Edge flags: prevDiscardingCards makes the discard bar extend once per discard episode, and
	/// prevSentDiscardingCards makes the network call fire once per change of the second player's
	/// discard state.
	/// </summary>
	bool prevDiscardingCards;
	bool prevSentDiscardingCards;
	bool prevTimeConsumed;

	/// <summary>
	/// Must run before the first FixedUpdate, because the insets, scales and widths captured here
	/// are the reset targets used later. In training, the opponent gets the placeholder icon and a
	/// fixed name, overriding the names set just above.
	/// </summary>
	void Start () {
		if(UserData.avatarTexture!=null){
			firstPlayerAvatar.texture = UserData.avatarTexture;
		}else{
			firstPlayerAvatar.texture = noUserIcon;
		}
		firstPlayerNameText = UserData.userName;
		
		secondPlayerNameText.text = UserData.otherPlayerUserName;
		secondPlayerNameTextEffect.text = UserData.otherPlayerUserName;
		
		if(GameHelper.gameType==GameHelper.GameType.TRAINING){
			secondPlayerAvatar.texture = noUserIcon;
			secondPlayerNameText.text = "Training Automaton";
			secondPlayerNameTextEffect.text = "Training Automaton";
		}else{
			secondPlayerAvatar.texture = UserData.otherPlayerAvatarTexture;
			secondPlayerNameText.text = UserData.otherPlayerUserName;
			secondPlayerNameTextEffect.text = UserData.otherPlayerUserName;
		}
		
		secondPlayerLifeText.material.color = Color.black;
		secondPlayerHandText.material.color = Color.black;
		secondPlayerPoolText.material.color =  Color.black;
		
		firstPlayerLifeText.material.color = Color.black;
		firstPlayerHandText.material.color = Color.black;
		firstPlayerPoolText.material.color = Color.black;
		
		firstPlayerOriginalSparkPosition = firstPlayerSpark.guiTexture.pixelInset;
		secondPlayerOriginalSparkPosition = secondPlayerSpark.guiTexture.pixelInset;
		
		firstPlayerActualPhase = TurnHelper.phase;
		secondPlayerActualPhase = TurnHelper.phase;
		
		firstPlayerPhasesPanelEffect.color = new Color(1.0f,1.0f,0.0f,0.5f);
		secondPlayerPhasesPanelEffect.color = new Color(1.0f,1.0f,0.0f,0.5f);
		
		firstPlayerPhasesPanelEffectOriginalScale = firstPlayerPhasesPanelEffect.transform.localScale;
		secondPlayerPhasesPanelEffectOriginalScale = secondPlayerPhasesPanelEffect.transform.localScale;
		
		
		firstPlayerPhasesText.material.color = Color.black;
		secondPlayerPhasesText.material.color = Color.black;
		
		
		firstPlayerTimeBarDefaultWidth = firstPlayerTimeBar.pixelInset.width;
		secondPlayerTimeBarDefaultWidth = secondPlayerTimeBar.pixelInset.width;
	}
	
	/// <summary>
	/// Both timers run on the fixed timestep, so bar speeds are in pixels per physics step rather
	/// than per rendered frame.
	/// </summary>
	void FixedUpdate(){
		controlTimer();
		controlTurnTime();
	}
	
	/// <summary>
	/// Runs each player's pass timer: a shrinking bar with a spark riding its moving edge. The
	/// master client mirrors each SmartPlayer's timerActivated and broadcasts changes, single
	/// player mirrors without broadcasting, and the non-master client does not set the spark flags
	/// here.
	/// </summary>
	void controlTimer(){

		if(networkmanagergame.isMasterClient()){
			firstPlayerSpark.animated = firstPlayer.timerActivated;
			secondPlayerSpark.animated = secondPlayer.timerActivated;
			// Written-out XOR that sends only on a flip; false selects the first player's spark,
			// true the second's.
			if(firstPlayerSpark.animated && !firstPlayerPreviousState ||
			   !firstPlayerSpark.animated && firstPlayerPreviousState){
				firstPlayerPreviousState = firstPlayerSpark.animated;
				networkmanagergame.animateSparkPlayersAvatar(false,firstPlayerSpark.animated);
			}
			if(secondPlayerSpark.animated && !secondPlayerPreviousState ||
			   !secondPlayerSpark.animated && secondPlayerPreviousState){
				secondPlayerPreviousState = secondPlayerSpark.animated;
				networkmanagergame.animateSparkPlayersAvatar(true,secondPlayerSpark.animated);
			}
		}
		
		if(!networkmanagergame.isNonMasterClientInRoom() && !networkmanagergame.isMasterClient()){
			firstPlayerSpark.animated = firstPlayer.timerActivated;
			secondPlayerSpark.animated = secondPlayer.timerActivated;
		}

		// Left edge and width change by the same amount, so the right edge stays fixed while the
		// left edge closes in; the spark moves right by that amount to follow it.
		if(firstPlayerSpark.animated){
			if(firstPlayerTimeBar.pixelInset.width>0.0f){
				firstPlayerTimeBar.pixelInset = new Rect(firstPlayerTimeBar.pixelInset.left+stopTimerVelocity,33.15f,firstPlayerTimeBar.pixelInset.width-stopTimerVelocity,5.0f);
				
				float jump = stopTimerVelocity;
				firstPlayerSpark.guiTexture.pixelInset = new Rect(firstPlayerSpark.guiTexture.pixelInset.x+jump,firstPlayerSpark.guiTexture.pixelInset.y,0.0f,0.0f);
			}else{
				// The non-master client stops its spark at once and asks for a pass by RPC; the
				// master client and single player set timerStopped and pass locally.
				if(networkmanagergame.isNonMasterClientInRoom()){
					firstPlayerSpark.animated = false;
					secondPlayer.gui.SendPassRPCFromClient();
				}else{//MasterClient or SinglePlayer
					firstPlayer.timerStopped = true;
					firstPlayer.pass(false);
				}
			}
		}
		// Not an else: if the branch above just cleared the flag, the bar and spark are reset in
		// the same step.
		if(!firstPlayerSpark.animated){
			// The bar snaps back to full default width at its fixed position whenever it is
			// shorter; the spark always returns to its start.
			if(firstPlayerTimeBar.pixelInset.width<firstPlayerTimeBarDefaultWidth){
				firstPlayerTimeBar.pixelInset = new Rect(-98.25f,33.15f,firstPlayerTimeBarDefaultWidth,5.0f);
			}
			
				firstPlayerSpark.guiTexture.pixelInset = firstPlayerOriginalSparkPosition;			
		}
		if(secondPlayerSpark.animated){
			// Mirror of the first bar: width climbs from negative toward zero and the spark moves
			// left. Only single player passes for the second player when it empties; networked
			// play does nothing here at zero.
			if(secondPlayerTimeBar.pixelInset.width<0.0f){
				secondPlayerTimeBar.pixelInset = new Rect(secondPlayerTimeBar.pixelInset.left-stopTimerVelocity,-65.8f,secondPlayerTimeBar.pixelInset.width+stopTimerVelocity,5.0f);
				
				float jump = stopTimerVelocity;
				secondPlayerSpark.guiTexture.pixelInset = new Rect(secondPlayerSpark.guiTexture.pixelInset.x-jump,secondPlayerSpark.guiTexture.pixelInset.y,0.0f,0.0f);
			}else{
				if(!networkmanagergame.isNonMasterClientInRoom() && !networkmanagergame.isMasterClient()){//Is Single Player
					secondPlayerSpark.animated = false;
					secondPlayer.timerStopped = true;
					secondPlayer.pass(false);
				}
			}
		}else{
			// Reset once the bar has moved up from its negative default.
			if(secondPlayerTimeBar.pixelInset.width>secondPlayerTimeBarDefaultWidth){
				secondPlayerTimeBar.pixelInset = new Rect(199.0f,-65.8f,secondPlayerTimeBarDefaultWidth,5.0f);				
			}
			secondPlayerSpark.guiTexture.pixelInset = secondPlayerOriginalSparkPosition;
		}

		// The tick loop plays at volume 0.2 while any spark runs, and only if effects are on.
		if(secondPlayerSpark.animated || firstPlayerSpark.animated){
			if(!audio.isPlaying){
				audio.volume = 0.2f;
		if(GameHelper.fxOn){
				audio.Play();
		}
			}
		}
		// Stop is held back while the phase-change one-shot plays, since both sounds share this
		// AudioSource.
		if(!secondPlayerSpark.animated && !firstPlayerSpark.animated && !playingPhaseChange){
			audio.Stop();
		}
	}
	
	/// <summary>
	/// Drives the discard bar and the shared turn bar. Whichever bar empties sets
	/// firstPlayer.timeConsumed or, on the non-master client, sends timeConsumedPlayersAvatar. The
	/// turn bar is not refilled here, so while it stays empty and its branch holds, it reports
	/// every step.
	/// </summary>
	void controlTurnTime(){

		if(!networkmanagergame.isNonMasterClientInRoom() && TurnHelper.phase>TurnHelper.Phase.PRODUCTION){
			if(firstPlayer.loseEnergyAction.energyToLose>0 || firstPlayer.attritionLeft || firstPlayer.sufferCasualtiesAction.casualtiesLeft>0){
				discardingCards = true;				
			}else{
				prevDiscardingCards = false;
				discardingCards = false;
			}
			// The null check guards the second player's actions. The inner network test can only
			// pass for the master client, because the outer condition already excludes the
			// non-master client, so single player sends nothing.
			if(secondPlayer.loseEnergyAction!=null){
				if(secondPlayer.loseEnergyAction.energyToLose>0 || secondPlayer.attritionLeft || secondPlayer.sufferCasualtiesAction.casualtiesLeft>0){
					if(!prevSentDiscardingCards){
						prevSentDiscardingCards = true;
						if(networkmanagergame.isMasterClient() || networkmanagergame.isNonMasterClientInRoom()){
							networkmanagergame.setDiscardingCardsPlayersAvatar(true);
						}
					}
				}
			}
			if(secondPlayer.loseEnergyAction!=null){
				if(secondPlayer.loseEnergyAction.energyToLose<=0 && !secondPlayer.attritionLeft && secondPlayer.sufferCasualtiesAction.casualtiesLeft<=0){
					if(prevSentDiscardingCards){
						prevSentDiscardingCards = false;
						if(networkmanagergame.isMasterClient() || networkmanagergame.isNonMasterClientInRoom()){
							networkmanagergame.setDiscardingCardsPlayersAvatar(false);
						}
					}
				}
			}
		}
			// The first step of a discard episode extends the bar 200 pixels leftward, keeping its
			// right edge. It then shrinks by discardVelocity; at zero it extends by 200 again and
			// reports time consumed, so each 200 pixels is one timed cycle (400 steps at 0.5).
			if(discardingCards){
				if(!prevDiscardingCards){
					prevDiscardingCards = true;
					discardTimeBar.pixelInset = new Rect(discardTimeBar.pixelInset.left-200.0f,discardTimeBar.pixelInset.top,discardTimeBar.pixelInset.width+200.0f,5.0f);
				}
				if(discardTimeBar.pixelInset.width>0.0f){
					discardTimeBar.pixelInset = new Rect(discardTimeBar.pixelInset.left+discardVelocity,discardTimeBar.pixelInset.top,discardTimeBar.pixelInset.width-discardVelocity,5.0f);
				}else{
					discardTimeBar.pixelInset = new Rect(discardTimeBar.pixelInset.left-200.0f,discardTimeBar.pixelInset.top,discardTimeBar.pixelInset.width+200.0f,5.0f);
					if(networkmanagergame.isNonMasterClientInRoom()){
						networkmanagergame.timeConsumedPlayersAvatar();
					}else{
						firstPlayer.timeConsumed = true;
					}
				}
			}else{
				// Outside discarding, the discard bar is collapsed to zero width and the turn bar
				// takes over.
				prevDiscardingCards = false;
				if(discardTimeBar.pixelInset.width>0.0f){
					discardTimeBar.pixelInset = new Rect(discardTimeBar.pixelInset.left-discardTimeBar.pixelInset.width,discardTimeBar.pixelInset.top,0.0f,5.0f);
				}
				// Own turn with own initiative: the bar runs at yourTurnVelocity.
				if(TurnHelper.turn==TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN){
					if(turnTimeBar.pixelInset.width>0.0f){
						turnTimeBar.pixelInset = new Rect(turnTimeBar.pixelInset.left+yourTurnVelocity,turnTimeBar.pixelInset.top,turnTimeBar.pixelInset.width-yourTurnVelocity,5.0f);
					}else{
						if(networkmanagergame.isNonMasterClientInRoom()){
							networkmanagergame.timeConsumedPlayersAvatar();
						}else{
							firstPlayer.timeConsumed = true;
						}
					}

				}else if(TurnHelper.turn==TurnHelper.Turn.SECONDPLAYERTURN && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN && !firstPlayerSpark.animated){
					// Opponent's turn while the first player holds initiative: the bar runs at
					// opponentTurnVelocity and pauses while the first player's pass spark is
					// active.
					if(turnTimeBar.pixelInset.width>0.0f){
						turnTimeBar.pixelInset = new Rect(turnTimeBar.pixelInset.left+opponentTurnVelocity,turnTimeBar.pixelInset.top,turnTimeBar.pixelInset.width-opponentTurnVelocity,5.0f);
					}else{
						if(networkmanagergame.isNonMasterClientInRoom()){
							networkmanagergame.timeConsumedPlayersAvatar();
						}else{
							firstPlayer.timeConsumed = true;
						}

					}
				}else if(prevTimeConsumed && !firstPlayer.timeConsumed){
					if(turnTimeBar.pixelInset.width<200.0f){
						float jump = 25.0f;
						
						if(firstPlayerTimeBar.pixelInset.width+25.0f>200.0f){
							jump = 200.0f - firstPlayerTimeBar.pixelInset.width;
						}
						turnTimeBar.pixelInset = new Rect(turnTimeBar.pixelInset.left-jump,turnTimeBar.pixelInset.top,turnTimeBar.pixelInset.width+jump,5.0f);
					}
				}
			}

	}
	
	/// <summary>
	/// Called by name through Invoke from Update, 0.5 s after a phase-change sound, letting
	/// controlTimer stop the audio again.
	/// </summary>
	void allowStopAudio(){
		playingPhaseChange = false;
	}

	/// <summary>
	/// Only the first player's name is an IMGUI label, 460 px from the right and 145 px from the
	/// bottom; the opponent's name is GUIText set in Start. showPlayerName is static, so it applies
	/// to every instance.
	/// </summary>
	void OnGUI () {

		GUI.skin = (GUISkin)GUISkin;
		
		if(showPlayerName && !LoadingScreen.loadingScreen){
		GUI.Label(new Rect(Screen.width-460,Screen.height-145,400,40),firstPlayerNameText,"MediumFontRightAlignment");
		}
	}
	
	/// <summary>
	/// Per-frame repaint from TurnHelper state: avatar placement, turn glow, phase labels,
	/// counters, initiative fade and the phase-change ripple.
	/// </summary>
	void Update () {
		// Converts a screen point 173 px from the right and 10 px up into 0..1 viewport
		// coordinates, the space GUITexture transforms use, so the avatar stays anchored to that
		// corner at any resolution.
		Vector3 avatarViewportPosition = Camera.main.ScreenToViewportPoint(new Vector3(Screen.width-173,10.0f,Camera.main.nearClipPlane));
		firstPlayerAvatarObject.transform.position = new Vector3(avatarViewportPosition.x,avatarViewportPosition.y,0.0f);
		
		if(TurnHelper.turn==TurnHelper.Turn.FIRSTPLAYERTURN){
			firstPlayerAvatarGlow.enabled=true;
			firstPlayerAvatarGlow.color = new Color(firstPlayerAvatarGlow.color.r,firstPlayerAvatarGlow.color.g,firstPlayerAvatarGlow.color.b,glowAmount);
			secondPlayerAvatarGlow.enabled=false;
			if(glowIncreasing){
			    glowAmount+= 0.003f;
				if(glowAmount>=0.8f){
					glowIncreasing = false; 
				}
			}else{
			    glowAmount-=0.003f;
				if(glowAmount<=0.2f){
					glowIncreasing = true; 
				}
			}
			// A phase change sets the panel yellow (1,1,0). Here red fades by 0.01 per frame down
			// to 0.5 while green and blue jump to 0.5 at once: 50 frames from 1.0.
			if(firstPlayerPhasesPanel.color.r > 0.5f){
				firstPlayerPhasesPanel.color = new Color(firstPlayerPhasesPanel.color.r-0.01f,0.5f,0.5f,0.5f);
			}
			
			// The phase enum value is the index into phasesNames; phases from HUMANACTION up show
			// no text.
			if(TurnHelper.phase<TurnHelper.Phase.HUMANACTION){
				firstPlayerPhasesText.text = phasesNames[(int)TurnHelper.phase];
			}else{
				firstPlayerPhasesText.text = "";
			}
			// During combat the panel is forced red every frame, and the step name replaces the
			// phase name.
			if(TurnHelper.combatStep!=TurnHelper.CombatStep.NONE){
				firstPlayerPhasesPanel.color = new Color(1.0f,0.0f,0.0f,0.5f);
				switch(TurnHelper.combatStep){
					case TurnHelper.CombatStep.DISRUPTIONPHASE:
					firstPlayerPhasesText.text = battleStepsNames[0];
					break;
					case TurnHelper.CombatStep.FIRSTSTRIKE:
					case TurnHelper.CombatStep.SECONDSTRIKE:
					firstPlayerPhasesText.text = battleStepsNames[1];
					break;
					case TurnHelper.CombatStep.DUALDISRUPTIONPOSTFATE:
					firstPlayerPhasesText.text = battleStepsNames[2];
					break;
					case TurnHelper.CombatStep.DUALDAMAGEFIRST:
					case TurnHelper.CombatStep.DUALDAMAGESECOND:
					firstPlayerPhasesText.text = battleStepsNames[3];
					break;
					case TurnHelper.CombatStep.DISRUPTIONPREREGROUP:
					firstPlayerPhasesText.text = battleStepsNames[4];
					break;
					case TurnHelper.CombatStep.REGROUP:
					firstPlayerPhasesText.text = battleStepsNames[5];
					break;
				}
			}			
		}else{
			// Off-turn panels go dark and blank.
			firstPlayerPhasesPanel.color = new Color(0.15f,0.15f,0.15f,0.5f);
			firstPlayerPhasesText.text = "";
		}
		if(TurnHelper.turn==TurnHelper.Turn.SECONDPLAYERTURN){
			secondPlayerAvatarGlow.enabled=true;
			secondPlayerAvatarGlow.color = new Color(secondPlayerAvatarGlow.color.r,secondPlayerAvatarGlow.color.g,secondPlayerAvatarGlow.color.b,glowAmount);
			firstPlayerAvatarGlow.enabled=false;
			if(glowIncreasing){
			    glowAmount+= 0.003f;
				if(glowAmount>=0.8f){
					glowIncreasing = false; 
				}
			}else{
			    glowAmount-=0.003f;
				if(glowAmount<=0.2f){
					glowIncreasing = true; 
				}
			}
			// Unlike the first panel, this one is reset to grey every frame, so the yellow a phase
			// change sets later in this method is replaced on the next frame.
			secondPlayerPhasesPanel.color = new Color(0.5f,0.5f,0.5f,0.5f);
			
			
			if(TurnHelper.phase<TurnHelper.Phase.HUMANACTION){
				secondPlayerPhasesText.text = phasesNames[(int)TurnHelper.phase];
			}else{
				secondPlayerPhasesText.text = "";
			}
			if(TurnHelper.combatStep!=TurnHelper.CombatStep.NONE){
				secondPlayerPhasesPanel.color = new Color(1.0f,0.0f,0.0f,0.5f);
				switch(TurnHelper.combatStep){
					case TurnHelper.CombatStep.DISRUPTIONPHASE:
					secondPlayerPhasesText.text = battleStepsNames[0];
					break;
					case TurnHelper.CombatStep.FIRSTSTRIKE:
					case TurnHelper.CombatStep.SECONDSTRIKE:
					secondPlayerPhasesText.text = battleStepsNames[1];
					break;
					case TurnHelper.CombatStep.DUALDISRUPTIONPOSTFATE:
					secondPlayerPhasesText.text = battleStepsNames[2];
					break;
					case TurnHelper.CombatStep.DUALDAMAGEFIRST:
					case TurnHelper.CombatStep.DUALDAMAGESECOND:
					secondPlayerPhasesText.text = battleStepsNames[3];
					break;
					case TurnHelper.CombatStep.DISRUPTIONPREREGROUP:
					secondPlayerPhasesText.text = battleStepsNames[4];
					break;
					case TurnHelper.CombatStep.REGROUP:
					secondPlayerPhasesText.text = battleStepsNames[5];
					break;
				}
			}
		}else{
			secondPlayerPhasesPanel.color = new Color(0.15f,0.15f,0.15f,0.5f);
			secondPlayerPhasesText.text = "";
		}
		
		
		
		
		// Life is main deck plus resource pile plus consumed pile. On master client and single
		// player the values come from the SmartPlayer objects, and pool adds the activation bonus
		// when an activationAction exists.
		if(!networkmanagergame.isNonMasterClientInRoom()){
		firstPlayerLifeText.text = (firstPlayer.mainDeck.Count+firstPlayer.resourcePile.Count+firstPlayer.consumedPile.Count).ToString();
		firstPlayerHandText.text = firstPlayer.hand.Count().ToString();
		if(firstPlayer.activationAction!=null){
			firstPlayerPoolText.text =  (firstPlayer.getTotalPoolToken()+firstPlayer.activationAction.resourceActivationBonus).ToString();
		}else{
			firstPlayerPoolText.text =  firstPlayer.getTotalPoolToken().ToString();
			Debug.Log("PlayersAvatar.cs, firstPlayer.activationAction==null");
		}
		secondPlayerLifeText.text = (secondPlayer.mainDeck.Count+secondPlayer.resourcePile.Count+secondPlayer.consumedPile.Count).ToString();
		secondPlayerHandText.text = secondPlayer.hand.Count().ToString();
		if(secondPlayer.activationAction!=null){
			secondPlayerPoolText.text =  (secondPlayer.getTotalPoolToken()+secondPlayer.activationAction.resourceActivationBonus).ToString();
		}else{
			// Fixed text when the second player has no activationAction.
			secondPlayerPoolText.text =  ("4");
		}
		}else{
			// On the non-master client the piles are read with the two SmartPlayer objects
			// swapped, and the pool values come from fields on each player's gui instead of being
			// computed.
			firstPlayerLifeText.text = (secondPlayer.mainDeck.Count+secondPlayer.resourcePile.Count+secondPlayer.consumedPile.Count).ToString();
			firstPlayerHandText.text = secondPlayer.hand.Count().ToString();
			firstPlayerPoolText.text =  (firstPlayer.gui.poolTokensPlayer1+firstPlayer.gui.productionBonusPlayer1).ToString();
			secondPlayerLifeText.text = (firstPlayer.mainDeck.Count+firstPlayer.resourcePile.Count+firstPlayer.consumedPile.Count).ToString();
			secondPlayerHandText.text = firstPlayer.hand.Count().ToString();
			secondPlayerPoolText.text =  (secondPlayer.gui.poolTokensPlayer2+secondPlayer.gui.productionBonusPlayer2).ToString();			
		}

		TurnHelper.Turn playerTurn = TurnHelper.turn;
		TurnHelper.Turn playerInitiative = TurnHelper.initiative;
		// The side holding initiative raises its alpha by 0.03 per frame until it reaches at least
		// 0.5 (10 frames from 0.2). The other side drops straight to 0.2, and both do when neither
		// holds it; the first side's value lives in firstPlayerAvatarColor.
		if(playerInitiative == TurnHelper.Turn.FIRSTPLAYERTURN){
			secondPlayerAvatar.color = new Color(0.5f,0.5f,0.5f,0.2f);
			if(firstPlayerAvatarColor.a<0.5f)
				firstPlayerAvatarColor = new Color(0.5f,0.5f,0.5f,firstPlayerAvatarColor.a+0.03f);

		}else if(playerInitiative == TurnHelper.Turn.SECONDPLAYERTURN){
			firstPlayerAvatarColor = new Color(0.5f,0.5f,0.5f,0.2f);
			if(secondPlayerAvatar.color.a<0.5f)
				secondPlayerAvatar.color = new Color(0.5f,0.5f,0.5f,secondPlayerAvatar.color.a+0.03f);

		}else{
			firstPlayerAvatarColor = new Color(0.5f,0.5f,0.5f,0.2f);
			secondPlayerAvatar.color = new Color(0.5f,0.5f,0.5f,0.2f);
		}
		
		// Phase-change ripple for the first player, run only on their turn and below HUMANACTION.
		if(playerTurn==TurnHelper.Turn.FIRSTPLAYERTURN && TurnHelper.phase<TurnHelper.Phase.HUMANACTION){
			
			if(TurnHelper.phase!=firstPlayerActualPhase){
				
				// Stop cuts any tick loop. The flag plus the 0.5 s Invoke keep controlTimer from
				// stopping the one-shot early, which then plays at full volume if effects are on.
				audio.Stop();
				playingPhaseChange = true;
				this.Invoke("allowStopAudio",0.5f);
				audio.volume = 1.0f;
		if(GameHelper.fxOn){
				audio.PlayOneShot(phaseChange);
		}
				firstPlayerActualPhase = TurnHelper.phase;
				
				firstPlayerPhasesPanelEffectStart = true;
				firstPlayerPhasesPanelEffect.transform.localScale = firstPlayerPhasesPanelEffectOriginalScale;
				
				firstPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,0.5f);
				firstPlayerPhasesPanel.color = new Color(1.0f,1.0f,0.0f,0.5f);
				
			}else{
				// Between changes the ripple grows by 0.03 per frame up to original scale + 1
				// (about 34 frames). It also fades 0.05 alpha per frame, so it is clear after 10
				// frames from 0.5.
				if(firstPlayerPhasesPanelEffect.transform.localScale.x<firstPlayerPhasesPanelEffectOriginalScale.x+1.0f){
					firstPlayerPhasesPanelEffect.transform.localScale = new Vector3(firstPlayerPhasesPanelEffect.transform.localScale.x+0.03f,
					firstPlayerPhasesPanelEffect.transform.localScale.y+0.03f,
					firstPlayerPhasesPanelEffect.transform.localScale.z+0.03f);
				}
				if(firstPlayerPhasesPanelEffect.color.a>0.0f){
					firstPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,firstPlayerPhasesPanelEffect.color.a-0.05f);
				}
				
				firstPlayerPhasesPanelEffectStart=false;
			}
		}else{
			// Off-turn, any remaining ripple keeps fading out.
			if(firstPlayerPhasesPanelEffect.color.a>0.0f){
					firstPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,firstPlayerPhasesPanelEffect.color.a-0.05f);
				}
		}
		
		// Same as the first player's block, except the ripple shrinks toward original scale - 1
		// instead of growing.
		if(playerTurn==TurnHelper.Turn.SECONDPLAYERTURN  && TurnHelper.phase<TurnHelper.Phase.HUMANACTION){
			
			if(TurnHelper.phase!=secondPlayerActualPhase){

				audio.Stop();
				playingPhaseChange = true;
				this.Invoke("allowStopAudio",0.5f);
				
				audio.volume = 1.0f;
		if(GameHelper.fxOn){
				audio.PlayOneShot(phaseChange);
		}
				
				
				secondPlayerActualPhase = TurnHelper.phase;
				
				secondPlayerPhasesPanelEffectStart = true;
				secondPlayerPhasesPanelEffect.transform.localScale = secondPlayerPhasesPanelEffectOriginalScale;
				
				secondPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,0.5f);
				secondPlayerPhasesPanel.color = new Color(1.0f,1.0f,0.0f,0.5f);
				
			}else{
				
				if(secondPlayerPhasesPanelEffect.transform.localScale.x>secondPlayerPhasesPanelEffectOriginalScale.x-1.0f){
					secondPlayerPhasesPanelEffect.transform.localScale = new Vector3(secondPlayerPhasesPanelEffect.transform.localScale.x-0.03f,
					secondPlayerPhasesPanelEffect.transform.localScale.y-0.03f,
					secondPlayerPhasesPanelEffect.transform.localScale.z-0.03f);
				}
				if(secondPlayerPhasesPanelEffect.color.a>0.0f){
					secondPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,secondPlayerPhasesPanelEffect.color.a-0.05f);
				}
				
				secondPlayerPhasesPanelEffectStart=false;
			}
		}else{
			if(secondPlayerPhasesPanelEffect.color.a>0.0f){
					secondPlayerPhasesPanelEffect.color = new Color(0.5f,0.5f,0.5f,secondPlayerPhasesPanelEffect.color.a-0.05f);
				}
		}
		
	}
}
