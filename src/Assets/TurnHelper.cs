using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TurnHelper : Photon.MonoBehaviour
{
	
	private NecromancerGui gui = new NecromancerGui();
	
    public static bool player1LogicHasToBeUpdated = false;
    public static bool player2LogicHasToBeUpdated = false;
	
	public static int turnsPlayed = 0;
	
	public static bool forceFirstPlayerToStart = false;
	public static bool forceSecondPlayerToStart = false;

		
	public static bool clientReady = false;
	public static bool serverReady = false;	
	
	public static int cardIDCounterPlayer1 = 0;
	public static int cardIDCounterPlayer2 = 0;
	
	private int NetworkTurn;
	private int NetworkInitiative;
	private int NetworkDiscardInitiative;
	
	public static bool otherPlayerReady = false;
	
	public GUISkin guiSkin;
	
	public SmartPlayer pl1;
	public SmartPlayer pl2;
	
	public static bool whoGoesFirstChoosen = false;


	
	////////
	
	public enum Phase{
		/// <summary>
		/// Values run from 2 to 11, and nextPhase advances by adding 1. The declared order is
		/// therefore the play order: PRODUCTIONPHASE through DRAWPHASE, then ENDTURN. Aliases share
		/// values, so ToString, as in the debug log, may print an alias name instead.
		/// </summary>
		NONE = 2, 		
		PRODUCTIONPHASE = 3,
		EXTRACTIONPHASE = 4,
		SUMMONPHASE = 5,
		COMBATPHASE = 6,
		MOVEPHASE = 7,
		POOLPHASE = 8,
		DRAWPHASE = 9,
		ENDTURN = 10,
		HUMANACTION = 11,
		READYPHASE = NONE,
		PREPARATIONPHASE = NONE,
		REALMPHASE = PRODUCTIONPHASE,
		PRODUCTION = PRODUCTIONPHASE,
		TURNEND = ENDTURN,
		ENDPHASE = ENDTURN
		
	}
	public static Phase phase = Phase.NONE;
	
	/// <summary>
	/// FIRSTPLAYERTURN and SECONDPLAYERTURN must stay 1 and 2, because OnPhotonSerializeView maps
	/// received turn values by these numbers.
	/// </summary>
	public enum Turn{
		FIRSTPLAYERTURN = 1,
		SECONDPLAYERTURN = 2,
		NONE = 3,
		ONE = FIRSTPLAYERTURN,
		TWO = SECONDPLAYERTURN,
		PLAYER1 = FIRSTPLAYERTURN,
		PLAYER2 = SECONDPLAYERTURN,
		BOTHPLAYERSTURN = NONE
		
	}
	public static class Player{
		public const Turn FIRST = Turn.FIRSTPLAYERTURN;
		public const Turn SECOND = Turn.SECONDPLAYERTURN;
	}
	public static class Initiative{
		public const Turn PLAYER1 = Turn.FIRSTPLAYERTURN;
		public const Turn PLAYER2 = Turn.SECONDPLAYERTURN;
	}
	public static Turn turn = Turn.NONE;
	public static Turn initiative = Turn.NONE;
	public static Turn triggerInitiative = Turn.NONE;
	public static Turn discardInitiative = Turn.NONE;
	public static Turn chooseInitiative = Turn.NONE;
	public static Turn targetInitiative = Turn.NONE;
	
	
	/// <summary>
	/// nextCombatStep adds 1, so steps run in declared order. After REGROUPSTEP (7) comes NONE (8),
	/// which ends the combat branch in nextPhase.
	/// </summary>
	public enum CombatStep{
		PLAYINTERRUPTSSTEP1 = 0,
		COMBATFATESTEP = 1,
		ATTRITIONSTEP = 2,
		PLAYINTERRUPTSSTEP3 = 3,
		FORCESTEP = 4,
		LOSSSTEP = 5,
		PLAYINTERRUPTSSTEP5 = 6,
		REGROUPSTEP = 7,
		NONE = 8,
		START = PLAYINTERRUPTSSTEP1,
		ATTACK = PLAYINTERRUPTSSTEP1,
		FATE = COMBATFATESTEP,
		COMMANDSTEP = ATTRITIONSTEP,
		PLAYINTERRUPTSSTEP4 = PLAYINTERRUPTSSTEP3,
		FIRSTNYIELDSTEP = LOSSSTEP,
		CALCULATE = LOSSSTEP,
		SEQUENCING = LOSSSTEP,
		DISRUPTIONPHASE = PLAYINTERRUPTSSTEP1,
		FIRSTSTRIKE = COMBATFATESTEP,
		SECONDSTRIKE = ATTRITIONSTEP,
		DUALDISRUPTIONPOSTFATE = PLAYINTERRUPTSSTEP3,
		DUALDAMAGEFIRST = FORCESTEP,
		DUALDAMAGESECOND = LOSSSTEP,
		DISRUPTIONPREREGROUP = PLAYINTERRUPTSSTEP5,
		REGROUP = REGROUPSTEP
	}
	public static CombatStep combatStep = CombatStep.NONE;
	
		
	////////

	
	public static bool updated = true;
	
	
	private void Start()
	{
		// Makes Photon call OnPhotonSerializeView on this component, which keeps the turn state in
		// sync.
		photonView.observed = this;
	}

	
	/// <summary>
	/// Initiative kinds are checked in a fixed priority: a pending choice, then a target, then a
	/// discard, then triggers, then a plain pass. Only the first match is handled, and the lower
	/// kinds keep the value they last had. Player 1 is checked before player 2 at every level.
	/// </summary>
	public void pass(bool actionPerformed){ //here actionperformed is initialized depending on if the action is performed with a click on an unit or card or it's performed with
		//the stack solved action
		 

		if(pl1.actionWaitingForChoosing != null) //when a card triggers a priority condition before allowing an action its resolution must be chooosen by a player and the initiative
		{												//goes on the owner of the card, for example:
			chooseInitiative = Turn.FIRSTPLAYERTURN; // Ghoul card needs you to choose if you keep the card or you send it to the discard pile when it is played to the battlefield
			player1LogicHasToBeUpdated = true;
			player2LogicHasToBeUpdated = false;
		}
		else if(pl2.actionWaitingForChoosing != null)
		{
			chooseInitiative = Turn.SECONDPLAYERTURN;
			player1LogicHasToBeUpdated = false;
			player2LogicHasToBeUpdated = true;	
		}else
		{
			chooseInitiative = Turn.NONE;
			if(pl1.actionWaitingForTarget != null) //when a card triggers a priority condition before allowing an action its resolution must be target should be chosen and the initiative
		{												//goes on the owner of the card, for example:
			targetInitiative = Turn.FIRSTPLAYERTURN; // Ghoul card needs you to choose what unit gets poison
			player1LogicHasToBeUpdated = true;
			player2LogicHasToBeUpdated = false;	
		}
		else if(pl2.actionWaitingForTarget != null)
		{
			targetInitiative = Turn.SECONDPLAYERTURN;
			player1LogicHasToBeUpdated = false;
			player2LogicHasToBeUpdated = true;	
		
		}else{
			targetInitiative = Turn.NONE;
		
		
		//////////////////////////////////////////////////////
		
		
			if(pl1.loseEnergyAction.energyToLose > 0) //when a card forces a discard at the beginning of the end turn the one with the initiative for the discard action
			{											//is the first player
				
				pl1.chat.AddSystemChatEntry("Discard",pl1.firstPlayer,pl1.loseEnergyAction.energyToLose);
				pl2.chat.AddSystemChatEntry("DiscardOpponent",pl2.firstPlayer,pl1.loseEnergyAction.energyToLose);
				

				discardInitiative = Turn.FIRSTPLAYERTURN;
				player1LogicHasToBeUpdated = true;
				player2LogicHasToBeUpdated = false;
				
			}
			else if(pl2.loseEnergyAction.energyToLose > 0) //guess the second
			{

				
				pl2.chat.AddSystemChatEntry("Discard",pl2.firstPlayer,pl2.loseEnergyAction.energyToLose);
				pl1.chat.AddSystemChatEntry("DiscardOpponent",pl1.firstPlayer,pl2.loseEnergyAction.energyToLose);
				
				discardInitiative = Turn.SECONDPLAYERTURN;
				player1LogicHasToBeUpdated = false;
				player2LogicHasToBeUpdated = true;	
	
			}else
			{
				discardInitiative = Turn.NONE;
				
				if(pl1.triggersLeft > 0 && pl2.triggersLeft > 0) //when both players can use priorities the initiative pass down the active player that follows you this way:
			{												// the Player A destroys your unit, then the active play can use triggers,
																// when triggers on the stack are solved then the Player A can use priorities,
																// when he stops to use trigggers then you can use priorities , when you stop then the Player A
				triggerInitiative = turn; //can use priorities again and repeat the process from the beginning, this way is easy to undarstand the turn structure!  : )
				// When both sides have triggers, the active player takes both trigger and normal
				// initiative.
				initiative = turn;
				
				if(turn == Turn.FIRSTPLAYERTURN)
				{
					pl1.chat.AddSystemChatEntry("Trigger",pl1.firstPlayer,pl1.triggersLeft);
					// The opponent's entry gets -1 instead of a trigger count.
					pl2.chat.AddSystemChatEntry("TriggerOpponent",pl2.firstPlayer,-1);
					player1LogicHasToBeUpdated = true;
					player2LogicHasToBeUpdated = false;
				}
				else
				{
					
					pl2.chat.AddSystemChatEntry("Trigger",pl2.firstPlayer,pl2.triggersLeft);
					pl1.chat.AddSystemChatEntry("TriggerOpponent",pl1.firstPlayer,-1);
					player1LogicHasToBeUpdated = false;
					player2LogicHasToBeUpdated = true;
				}
				
			}else if(pl1.triggersLeft > 0 && pl2.triggersLeft <= 0) //when only the first player can use triggers the initiative goes to him
			{
				
					pl1.chat.AddSystemChatEntry("Trigger",pl1.firstPlayer,pl1.triggersLeft);
					pl2.chat.AddSystemChatEntry("TriggerOpponent",pl2.firstPlayer,-1);
			           triggerInitiative = Turn.FIRSTPLAYERTURN;
						initiative = Turn.FIRSTPLAYERTURN;
						player1LogicHasToBeUpdated = true;
						player2LogicHasToBeUpdated = false;
						
			}else if(pl1.triggersLeft <= 0 && pl2.triggersLeft > 0)  //same situation for the second player
			{
				
						
					pl2.chat.AddSystemChatEntry("Trigger",pl2.firstPlayer,pl2.triggersLeft);
					pl1.chat.AddSystemChatEntry("TriggerOpponent",pl1.firstPlayer,-1);
						triggerInitiative = Turn.SECONDPLAYERTURN;
						initiative = Turn.SECONDPLAYERTURN;
						player1LogicHasToBeUpdated = false;
						player2LogicHasToBeUpdated = true;
				
		
				
			}else{

		        //no triggers
				
				triggerInitiative = Turn.NONE;
				
				// A pass without an action hands initiative to the other player. From NONE it goes
				// to the first player through the else branch.
				if(!actionPerformed)
				{
					if(initiative == Turn.FIRSTPLAYERTURN) //when a priority stack is resolved the initiative is passed to the opponent player ("pass the buck" a.k.a modern philosophy rule)
				{
					initiative = Turn.SECONDPLAYERTURN;
				}else{
					
					initiative = Turn.FIRSTPLAYERTURN;
				}
					
						// Initiative coming back to the active player with nothing stacked means
						// both players passed in a row, so the phase advances. nextPhase then sets
						// initiative back to turn.
						if(Stack.actionsStacked <= 0 && initiative == turn) //when the stack is empty and both players want to pass their turn
			               {
						     nextPhase();
							//and a new turn and phase is started
							pl1.timeConsumed = false;
						 	pl1.resetTimeConsumed = true;
							pl2.timeConsumed = false;
						 	pl2.resetTimeConsumed = true;
						 
			               }
						 
						  if(Stack.actionsStacked > 0)	 //when the players are in a priority window means that there are no game actions pending then
						  {										//if there are actions in the stack is time to resolve it
						 	// The stack resolves only when the player now holding initiative owns
						 	// the top stacked action.
						 	if(	initiative == Turn.FIRSTPLAYERTURN && pl1.stack.Peek().player == pl1 || initiative == Turn.SECONDPLAYERTURN && pl2.stack.Peek().player == pl2)
							{
								Stack.resolveStack=true;
							}
						 
						  }
						
						
					
				
				
				
				
			// Both sides re-run their logic whether or not an action was performed.
			updatePlayersLogic();
			}else
			{
				updatePlayersLogic();
			}
			
			
			}
			
		}
		}
		}
		Debug.Log("TurnHelper: Phase: "+phase.ToString() + " / Turn:"+turn +" / Initiative:"+initiative +" / BattleStep:"+combatStep + " / Trigger: "
+ triggerInitiative + " / Choose: " + chooseInitiative + " / Driscard: " + discardInitiative + " / Target: " + targetInitiative + " / Turns Played:" + turnsPlayed);
		
		}
		
		
		public static void nextPhase()
		{
			 
		       //change phase only after a viable gameplay action is performed
			
			
			
			if(phase == Phase.ENDTURN)
			{
				// From ENDTURN, play wraps to PRODUCTIONPHASE and the turn passes. For example,
				// phase 10 becomes 3 and turnsPlayed goes up by 1.
				phase = Phase.PRODUCTIONPHASE;
				nextTurn(); // switch player
				
			}else if(phase == Phase.COMBATPHASE && combatStep != CombatStep.NONE)
			{
				
				// During combat with a step active, only the step advances. The phase stays
				// COMBATPHASE until combatStep reaches NONE.
				nextCombatStep();
				
			}else
			{
				// From NONE (2) this yields PRODUCTIONPHASE (3). HUMANACTION (11) is never reached
				// this way, since ENDTURN is handled above.
				phase = (Phase)((int)phase + 1);
			}
			
			// Every phase or step change gives initiative back to the active player.
			initiative = turn;
			
			
		}
		
		public static void nextTurn()
		{
			// Any value other than FIRSTPLAYERTURN, NONE included, hands the turn to the first
			// player.
			if(turn == Turn.FIRSTPLAYERTURN)
			{
				turn = Turn.SECONDPLAYERTURN;
			}
			else
			{
				turn = Turn.FIRSTPLAYERTURN;
			}
			
			turnsPlayed = turnsPlayed+1;
			
			PlayerStats.nextTurn();
		}
		
		public static void nextCombatStep()
		{
			
			combatStep = (CombatStep)((int)combatStep+1);
		}
		
		public static void updatePlayersLogic() //the logic for both players is updated
		{
			player1LogicHasToBeUpdated = true;
			player2LogicHasToBeUpdated = true;
	
		}
		
		private static void updateSinglePlayerLogic(bool firstPlayer)
		{
			
			if(firstPlayer)
			{
				player1LogicHasToBeUpdated = true;
				
			}else
			{
				player2LogicHasToBeUpdated = true;
			}
			
		}
		
		
	
	public static bool bothPlayersReady() //waits for when both players are ready for starting the game
	{
		
		
		bool ready;
		
		if(clientReady && serverReady)
		{
			ready = true;
		}else
		{
			ready = false;
		}
		
		return ready;
	}
	
	public static void whoGoesFirst()
	{
		
		// Random.value lies in [0, 1], and only values above 0.5 go to the first player, so
		// exactly 0.5 picks the second.
		float randomNum = Random.value; //we leave to the random number generatior pick if you play first or second
		
		// This is set even for PRESET and CHALLENGE games, where turn, initiative and phase are
		// left untouched.
		whoGoesFirstChoosen = true;
		
		// Forcing applies only to skirmishes. If both flags are set, the first player starts.
		if(GameHelper.gameType == GameHelper.GameType.SKIRMISH && forceFirstPlayerToStart)
		{
			turn = Turn.FIRSTPLAYERTURN;
			initiative = Turn.FIRSTPLAYERTURN;
			phase = Phase.PRODUCTIONPHASE;
			player1LogicHasToBeUpdated = true;
		}
		else if(GameHelper.gameType == GameHelper.GameType.SKIRMISH && forceSecondPlayerToStart)
		{
			turn = Turn.SECONDPLAYERTURN;
			initiative = Turn.SECONDPLAYERTURN;
			phase = Phase.PRODUCTIONPHASE;
			player2LogicHasToBeUpdated = true;
		}
		else if(GameHelper.gameType != GameHelper.GameType.PRESET && GameHelper.gameType != GameHelper.GameType.CHALLENGE) //for the presets and challenges who plays first is defined in the specific class of the challenge
		{
		if(randomNum > 0.5f)
		{
				
			turn = Turn.FIRSTPLAYERTURN;
			initiative = Turn.FIRSTPLAYERTURN;
			phase = Phase.PRODUCTIONPHASE;
			player1LogicHasToBeUpdated = true;
				
		}else
		{
		
			turn = Turn.SECONDPLAYERTURN;
			initiative = Turn.SECONDPLAYERTURN;
			phase = Phase.PRODUCTIONPHASE;
			player2LogicHasToBeUpdated = true;
		}
		}
		
		
	}
	
	
	
	private void LateUpdate() //the turn variables are casted to int for being networked
	{
		// Phase and combatStep are sent straight from their fields; only these three values go
		// through the cached ints.
		NetworkTurn = (int)turn;
		NetworkInitiative = (int)initiative;
		NetworkDiscardInitiative = (int)discardInitiative;
	}
	
	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{

		
		if (stream.isWriting)
		{
		
			   int n1 = NetworkTurn;
			   int n2 = (int)phase;
			   int n3 = NetworkInitiative;
			   int n4 = (int)combatStep;
			   int n5 = NetworkDiscardInitiative; 
			
			
			
				// The write order must match the read order below: turn, phase, initiative, combat
				// step, discard initiative.
				stream.Serialize(ref n1);
				stream.Serialize(ref n2);
				stream.Serialize(ref n3);
				stream.Serialize(ref n4);
			    stream.Serialize(ref n5);
			
		}
		else
		{
		  
			   int n1 =0;
			   int n2 = 0;
			   int n3 = 0;
			   int n4 = 0;
			   int n5 = 0;
			
		
				stream.Serialize(ref n1);
				stream.Serialize(ref n2);
				stream.Serialize(ref n3);
				stream.Serialize(ref n4);
			    stream.Serialize(ref n5);
			
			NetworkTurn = n1;
			
			// The sender's first player is this side's second, so turn is mirrored. Any value but
			// 1, NONE included, becomes FIRSTPLAYERTURN.
			if((int)System.Enum.ToObject(typeof(Turn),NetworkTurn)==1)
			{
				turn = Turn.SECONDPLAYERTURN;
			}else
			{
				turn = Turn.FIRSTPLAYERTURN;
			}
			
			// Phase and combat step mean the same on both sides and are copied without mirroring.
			// The cast does not reject numbers outside the enum.
			phase = (Phase)(int)System.Enum.ToObject(typeof(Phase),n2);
			NetworkInitiative = n3;
			
			// Mirrored the same way as turn, so a received NONE also becomes FIRSTPLAYERTURN.
			if((int)System.Enum.ToObject(typeof(Turn),NetworkInitiative)==1)
			{
				initiative = Turn.SECONDPLAYERTURN;
			}else
			{
				initiative = Turn.FIRSTPLAYERTURN;
			}
			
			NetworkDiscardInitiative = n5;
			
			// Discard initiative is mirrored as well, but anything other than 1 or 2 stays NONE.
			if((int)System.Enum.ToObject(typeof(Turn),NetworkDiscardInitiative)==1)
			{
				discardInitiative = Turn.SECONDPLAYERTURN;
			}else if((int)System.Enum.ToObject(typeof(Turn),NetworkDiscardInitiative)==2)
			{
				discardInitiative = Turn.FIRSTPLAYERTURN;
				
			}else
			{
				discardInitiative = Turn.NONE;
			}
						
			combatStep = (CombatStep)(int)System.Enum.ToObject(typeof(CombatStep),n4);
			
		}
	}
	
	public static void reset()
	{
		// otherPlayerReady is not cleared here, so a value set before reset survives it.
		phase = Phase.NONE;
		
		turn = Turn.NONE;
		initiative = Turn.NONE;
		triggerInitiative = Turn.NONE;
		discardInitiative = Turn.NONE;
		chooseInitiative = Turn.NONE;
		targetInitiative = Turn.NONE;
		combatStep = CombatStep.NONE;
		
		player1LogicHasToBeUpdated = false;
		player2LogicHasToBeUpdated = false;
		
		turnsPlayed = 0;
		
		forceSecondPlayerToStart = false;
		forceFirstPlayerToStart = false;
		
		clientReady = false;
		serverReady = false;
		updated = true;
		
		cardIDCounterPlayer1 = 0;
		cardIDCounterPlayer2 = 0;
		
		whoGoesFirstChoosen = false;
		
		
	}
	
	public void drawGUI(Event e)
	{
		
		GUI.skin = guiSkin;
		
		if(!otherPlayerReady)
		{
		// A 350 by 40 label centred on screen: x = width/2 - 175, y = height/2 - 20.
		GUI.Label(new Rect(Screen.width/2-175,Screen.height/2-20,350,40),"Waiting for the other player to load the level...");
		}
		
		
	}
	
	public static void abortBattle() //when a player can't cope the damage in a military combat by moving units to the battlefield a automatic "regroup step" is executed
	{
		// After the jump to REGROUPSTEP, the next nextPhase call steps combat to NONE. The call
		// after that advances the phase.
		combatStep = CombatStep.REGROUPSTEP;
		initiative = turn;
		updatePlayersLogic();
		
	}
}
