/*
 * Keeps per-match statistics for two players in static fields, so every caller shares one set of
 * values until reset is called. Each counter method takes a bool that picks player one when true
 * and player two when false. Summon, disrupt, draw, pool and discard also raise per-turn activity
 * flags, which nextTurn reads to count consecutive idle turns and then clears; isATie reads that
 * count and playerWon uses it to decide between a win and a tie. getStats and setStats move the
 * stats that are not about turn activity in and out as a fixed 24-slot object array.
 */
using UnityEngine;

public static class PlayerStats
{
    //=================
    // Value Variables
    //=================
    private static int summonedCardsPlayer1 = 0;
    private static int summonedCardsPlayer2 = 0;
    private static int playedDisruptsPlayer1 = 0;
    private static int playedDisruptsPlayer2 = 0;
    private static int producedResourcesPlayer1 = 0;
    private static int producedResourcesPlayer2 = 0;
    private static int drawnCardsPlayer1 = 0;
    private static int drawnCardsPlayer2 = 0;
    private static int wonCombatsPlayer1 = 0;
    private static int wonCombatsPlayer2 = 0;
    private static int destroyedCardsPlayer1 = 0;
    private static int destroyedCardsPlayer2 = 0;
    private static int discardedCardsPlayer1 = 0;
    private static int discardedCardsPlayer2 = 0;
    private static int extractedCardsPlayer1 = 0;
    private static int extractedCardsPlayer2 = 0;
    private static int remainingCardsPlayer1 = 0;
    private static int remainingCardsPlayer2 = 0;
    /// <summary>
    /// The winner flags are only written by playerWon and setStats; while tiedGame is true,
    /// firstPlayerWon is meaningless.
    /// </summary>
    private static bool firstPlayerWon = false;
    private static bool tiedGame = false;
    public static bool gameOver = false;

	//Additional variables for achievements
	private static int maxExtractInOneTurnPlayer1 = 0;
	/// <summary>
	/// These keep the largest single-turn values reported, so they only ever grow until reset or
	/// setStats.
	/// </summary>
	private static int maxExtractInOneTurnPlayer2 = 0;
	private static int maxCombatDiferencePlayer1 = 0;
	private static int maxCombatDiferencePlayer2 = 0;
	/// <summary>
	/// Counts consecutive idle turns, but only from the second one onward, because
	/// previousTurnWithoutActivity must already be true before it is incremented.
	/// </summary>
	private static int turnsWithoutActivity = 0;
	private static bool previousTurnWithoutActivity = false;
	/// <summary>
	/// These flags record whether any counted action happened since the last nextTurn call, no
	/// matter which player did it.
	/// </summary>
	private static bool summonPerformed = false;
	private static bool disruptPerformed = false;
	private static bool drawPerformed = false;
	private static bool poolPerformed = false;
	private static bool discardPerformed = false;

    //==============
    // State Modifiers
    //==============
    public static void summonedCard(bool firstPlayer) {
		summonPerformed = true;
        if (firstPlayer){ summonedCardsPlayer1 += 1; }
        else { summonedCardsPlayer2 += 1; }
    }

	public static void playedDisrupt(bool firstPlayer){
		disruptPerformed = true;
		if (firstPlayer) { playedDisruptsPlayer1 += 1; } 
		else { playedDisruptsPlayer2 += 1; }
	}

	/// <summary>
	/// Adds the amount as given; producing resources does not set an activity flag, so a turn with
	/// only production still counts as idle.
	/// </summary>
	public static void producedResource(int amount, bool firstPlayer) {
        if (firstPlayer) { producedResourcesPlayer1 += amount; }
        else { producedResourcesPlayer2 += amount; }
    }

	public static void drawnCard(bool firstPlayer) {
		drawPerformed = true;
        if (firstPlayer) { drawnCardsPlayer1 += 1; }
        else { drawnCardsPlayer2 += 1; }
    }

	/// <summary>
	/// Combat wins and destroyed cards do not set an activity flag either, so they do not interrupt
	/// an idle streak.
	/// </summary>
	public static void wonCombat(bool firstPlayer){
		if (firstPlayer) { wonCombatsPlayer1 += 1; }
		else { wonCombatsPlayer2 += 1; }
	}

	public static void discardedCard(bool firstPlayer){
		discardPerformed = true;
		if (firstPlayer) { discardedCardsPlayer1 += 1; }
		else { discardedCardsPlayer2 += 1; }
	}

	public static void destroyedCard(bool firstPlayer){
		if (firstPlayer) { destroyedCardsPlayer1 += 1; }
		else { destroyedCardsPlayer2 += 1; }
	}

	/// <summary>
	/// Accumulates the total extracted across the match, while maxExtractedCardThisTurn tracks the
	/// per-turn peak separately.
	/// </summary>
	public static void extractedCard(int amount, bool firstPlayer){
		if (firstPlayer) { extractedCardsPlayer1 += amount; }
		else { extractedCardsPlayer2 += amount; }
	}
	/// <summary>
	/// Replaces the stored value only when the amount is strictly larger; for example, reports of
	/// 2, 5 and 3 leave 5. A negative amount never replaces the starting 0.
	/// </summary>
	public static void maxExtractedCardThisTurn(int amount, bool firstPlayer){
		if (firstPlayer) { if (amount > maxExtractInOneTurnPlayer1) { maxExtractInOneTurnPlayer1 = amount; }}
		else { if (amount > maxExtractInOneTurnPlayer2) { maxExtractInOneTurnPlayer2 = amount; }}
	}
	public static void maxCombatDiferenceThisTurn(int amount, bool firstPlayer){
		if (firstPlayer) { if (amount > maxCombatDiferencePlayer1) { maxCombatDiferencePlayer1 = amount; }}
		else { if (amount > maxCombatDiferencePlayer2) { maxCombatDiferencePlayer2 = amount; }}
	}

	/// <summary>
	/// Overwrites rather than adds, so only the last value reported before the match ends is kept.
	/// </summary>
	public static void setRemainingCards(int amount, bool firstPlayer){
		if (firstPlayer) { remainingCardsPlayer1 = amount; }
		else { remainingCardsPlayer2 = amount; }
	}

	/// <summary>
	/// Only marks activity; no per-player pool count is stored.
	/// </summary>
	public static void pooledCard(){
		poolPerformed = true;
	}


	/// <summary>
	/// Restores every field, including the idle-turn tracking and gameOver, to its initial value so
	/// a new match starts clean.
	/// </summary>
	public static void reset(){
		summonedCardsPlayer1 = 0;
		summonedCardsPlayer2 = 0;
		playedDisruptsPlayer1 = 0;
		playedDisruptsPlayer2 = 0;
		producedResourcesPlayer1 = 0;
		producedResourcesPlayer2 = 0;
		drawnCardsPlayer1 = 0;
		drawnCardsPlayer2 = 0;
		wonCombatsPlayer1 = 0;
		wonCombatsPlayer2 = 0;
		destroyedCardsPlayer1 = 0;
		destroyedCardsPlayer2 = 0;
		discardedCardsPlayer1 = 0;
		discardedCardsPlayer2 = 0;
		extractedCardsPlayer1 = 0;
		extractedCardsPlayer2 = 0;
		remainingCardsPlayer1 = 0;
		remainingCardsPlayer2 = 0;
		maxCombatDiferencePlayer1 = 0;
		maxCombatDiferencePlayer2 = 0;
		maxExtractInOneTurnPlayer1 = 0;
		maxExtractInOneTurnPlayer2 = 0;
		disruptPerformed = false;
		drawPerformed = false;
		summonPerformed = false;
		poolPerformed = false;
		discardPerformed = false;
		turnsWithoutActivity = 0;
		previousTurnWithoutActivity = false;
		firstPlayerWon = false;
		tiedGame = false;
        gameOver = false;
	}

    //==============================
    // State Saving and Transitions
    //==============================
	public static object[] getStats()
    {
        // The slot order here must match the indexes read in setStats; ints and bools are boxed
        // into the object array.
        return new object[24] { summonedCardsPlayer1, summonedCardsPlayer2,
                                playedDisruptsPlayer1,  playedDisruptsPlayer2,
                                producedResourcesPlayer1, producedResourcesPlayer2,
                                drawnCardsPlayer1, drawnCardsPlayer2,
                                wonCombatsPlayer1, wonCombatsPlayer2,
                                destroyedCardsPlayer1, destroyedCardsPlayer2,
                                discardedCardsPlayer1, discardedCardsPlayer2,
                                extractedCardsPlayer1, extractedCardsPlayer2,
                                remainingCardsPlayer1, remainingCardsPlayer2,
                                firstPlayerWon, tiedGame,
	                            maxExtractInOneTurnPlayer1, maxExtractInOneTurnPlayer2,
	                            maxCombatDiferencePlayer1, maxCombatDiferencePlayer2};
    }
    /// <summary>
    /// Expects an array laid out like getStats returns it. A shorter array throws
    /// IndexOutOfRangeException, and a slot holding the wrong type throws InvalidCastException on
    /// its cast. Activity flags, the idle count and gameOver are left untouched.
    /// </summary>
    public static void setStats(object[] stats)
    {
        summonedCardsPlayer1 = (int)stats[0];
        summonedCardsPlayer2 = (int)stats[1];
        playedDisruptsPlayer1 = (int)stats[2];
        playedDisruptsPlayer2 = (int)stats[3];
        producedResourcesPlayer1 = (int)stats[4];
        producedResourcesPlayer2 = (int)stats[5];
        drawnCardsPlayer1 = (int)stats[6];
        drawnCardsPlayer2 = (int)stats[7];
        wonCombatsPlayer1 = (int)stats[8];
        wonCombatsPlayer2 = (int)stats[9];
        destroyedCardsPlayer1 = (int)stats[10];
        destroyedCardsPlayer2 = (int)stats[11];
        discardedCardsPlayer1 = (int)stats[12];
        discardedCardsPlayer2 = (int)stats[13];
        extractedCardsPlayer1 = (int)stats[14];
        extractedCardsPlayer2 = (int)stats[15];
        remainingCardsPlayer1 = (int)stats[16];
        remainingCardsPlayer2 = (int)stats[17];
        firstPlayerWon = (bool)stats[18];
		tiedGame = (bool)stats[19];
		maxExtractInOneTurnPlayer1 = (int)stats[20];
		maxExtractInOneTurnPlayer2 = (int)stats[21];
		maxCombatDiferencePlayer1 = (int)stats[22];
		maxCombatDiferencePlayer2 = (int)stats[23];

    }

    //==============
    // Winner Logic
    //==============
    public static void playerWon(bool firstPlayer)
    {
        // When the idle limit has been reached, only tiedGame is set and the winner argument is
        // ignored. A win does not clear a tiedGame that was set earlier.
        if (!isATie())
        {
            if (firstPlayer)
            {
                firstPlayerWon = true;
            }
            else
            {
                firstPlayerWon = false;
            }
        }
        else
        {
            tiedGame = true;
        }
    }

	//=================
	// Turn Management
	//=================
	public static void nextTurn(){
		// For example, five idle calls in a row go 0, 1, 2, 3, 4 for turnsWithoutActivity. Any
		// counted action in the turn resets both the streak and the previous-turn flag.
		if (!disruptPerformed && !drawPerformed && !summonPerformed && !poolPerformed && !discardPerformed){
			if (previousTurnWithoutActivity){
				turnsWithoutActivity += 1;
			}
			previousTurnWithoutActivity = true;
		} else{
			previousTurnWithoutActivity = false;
			turnsWithoutActivity = 0;
		}

		// Clearing the flags after evaluating them makes each nextTurn call judge only the actions
		// since the previous call.
		disruptPerformed = false;
		drawPerformed = false;
		summonPerformed = false;
		poolPerformed = false;
		discardPerformed = false;
	}

	//================
	// Helper Methods
	//================
	public static bool isATie(){
		// Reaching 4 takes five consecutive idle calls to nextTurn, because the first idle turn
		// only sets previousTurnWithoutActivity.
		return turnsWithoutActivity >= 4;
	}
		
}
