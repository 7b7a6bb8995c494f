/*
 * Static state kept across menu scripts and scene loads. menuDestination tells menus which screen
 * to open on, and menuEnabled gates whether their buttons respond.
 */
using UnityEngine;

public class MenuHelper {
	public static bool firstExecution = true;

	/// <summary>
	/// Defaults to MAIN_MENU, the first member.
	/// </summary>
	public static MenuDestination menuDestination;
	public enum MenuDestination {
		MAIN_MENU, SINGLE_PLAYER, MULTIPLAYER, OPTIONS,
		SINGLE_PLAYER_SKIRMISH, SINGLE_PLAYER_TUTORIAL, SINGLE_PLAYER_CHALLENGE
	}

	// Variable for the menu buttons
	public static bool menuEnabled;
	public static bool disconnected;
	public static bool selectingStarterDeck = false;
}
