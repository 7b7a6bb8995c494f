using UnityEngine;
using System.Collections.Generic;

// What the menus choose for the next match and what the match shares while it runs.
public class GameHelper {
	// NONE (0) is also default(GameType), which SecondPlayerLogic treats like a preset.
	public enum GameType {
		NONE, PRESET, CHALLENGE, SKIRMISH, MULTIPLAYER, TUTORIAL, TRAINING, SINGLEPLAYER
	}
	public static GameType gameType;

	public enum AIType {
		TRAINER, AUTOMATON, NEGOTIATION
	}
	public static AIType aiPlayer;
	public static bool usingAI;

	// Sound settings, as the options menus save them
	public static bool fxOn = PlayerPrefs.GetInt("FxEnabled", 1) == 1;
	public static float musicValue = PlayerPrefs.GetFloat("Sound", 1f);

	public static bool displayingGameMenu;
	public static bool onTutorial;
	public static bool debug;

	// Match state: every card created (index = card id), the battle being fought, the skirmish loaded
	public static List<Card> allCards = new List<Card>();
	public static Location combatLocation;
	public static string skirmishName = string.Empty;
	public static bool skirmishLoaded;

	// Clears the state of the last match. The game type stays: the tutorials set it before they call this,
	// and EndGame reads it after.
	public static void Reset() {
		allCards = new List<Card>();
		combatLocation = null;
		skirmishLoaded = false;
		usingAI = false;
		displayingGameMenu = false;
	}
}
