// The end of a match: the results window, the deck's record, the reward cards, the achievements' pop-up;
// then the rules they rest on. A match is ended as the rules end it: the loser's piles emptied, a player conceding
// (the flag the game sets when a player leaves), or idle turns counted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class EndGameTests : Game
{
	string deckFile { get { return Path.Combine(data, "data", "decks", "Draconian Starter Deck.dck"); } }

	/// <summary>
	/// A match counts as loaded once both players hold 8 cards.
	/// </summary>
	void matchLoaded() { waitFor(() => table != null && table.activePlayer.hand.Count() == 8 && table.opponent.hand.Count() == 8); }
	void training()
	{
		// A fixed seed makes Unity's random sequence repeatable, so the reward rarities asserted
		// below repeat on every run.
		UnityEngine.Random.seed = 3;
		Assert.True(host.Mouse("Training"));
		matchLoaded();
	}
	static void emptyPiles(SmartPlayer p)
	{
		// Every card of the main deck, resource pile and consumed pile is moved to the discard
		// pile, which is how the loser's piles are emptied.
		foreach (Pile pile in new[] { p.mainDeck, p.resourcePile, p.consumedPile })
			while (pile.Count > 0) { Card c = pile.Top(); pile.Remove(c); p.discardPile.Add(c); }
	}
	// the two counts shown beside a statistic: the opponent's (left), yours (right)
	int[] counts(string statistic)
	{
		int at = widget("label", statistic).index;
		// The first two labels after the statistic's label are read: the opponent's count, then
		// yours.
		return host.Widgets.Where(w => w.index > at && w.kind == "label").Take(2).Select(w => int.Parse(w.text)).ToArray();
	}
	// the record shown beside the deck's name (the menu's deck chooser, the editor's Load list)
	string[] shownRecord()
	{
		int at = widget("label", "Draconian Starter Deck").index;
		// Widgets are skipped up to the deck's label and then up to "Matches:", so the four taken
		// are that deck's record.
		return host.Widgets.SkipWhile(w => w.index < at || w.text != "Matches:").Take(4).Select(w => w.text).ToArray();
	}
	int record(string tag) { return int.Parse(Regex.Match(UserData.decryptBinaryFile(deckFile), "<" + tag + ">(\\d+)<").Groups[1].Value); }
	Dictionary<string, int> collection()
	{
		// A map from script to copies; ToDictionary throws if a script appears twice.
		return Regex.Matches(UserData.decryptBinaryFile(Path.Combine(data, "data", "collection.cll")), "<copies>(\\d+)</copies><script>(\\w+)</script>")
			.Cast<Match>().ToDictionary(m => m.Groups[2].Value, m => int.Parse(m.Groups[1].Value));
	}
	/// <summary>
	/// A map from each reward script to its one-letter rarity, read from the "rewards" resource.
	/// </summary>
	static readonly Dictionary<string, string> rarity = Regex.Matches(((TextAsset)Resources.Load("rewards")).text, "<rarity>(\\w)</rarity><script>(\\w+)</script>")
		.Cast<Match>().ToDictionary(m => m.Groups[2].Value, m => m.Groups[1].Value);
	// OK: the reward cards are shown, and added to the collection; their rarities, sorted
	string rewards()
	{
		Dictionary<string, int> before = collection();
		click("OK");
		Assert.True(shows("You have won these cards!"));
		// Reward objects end with "[reward]", and the script is the label before any '#'.
		List<string> won = host.Objects().Where(l => l.EndsWith("[reward]")).Select(l => l.Substring(0, l.IndexOf(" at (")).Split('#')[0]).ToList();
		Dictionary<string, int> after = collection();
		foreach (string card in won.Distinct())
			Assert.Equal((before.ContainsKey(card) ? before[card] : 0) + won.Count(c => c == card), after[card]);
		// The total grows by exactly the number of cards won.
		Assert.Equal(before.Values.Sum() + won.Count, after.Values.Sum());
		// The rarities are sorted into one string, e.g. C, U, C gives "CCU".
		return string.Concat(won.Select(c => rarity[c]).OrderBy(r => r));
	}

	// ---------- the jobs ----------

	[Fact]
	public void AWonTrainingMatchShowsTheResultsRecordsAVictoryAndRewardsSevenCards()
	{
		training();
		emptyPiles(table.opponent);
		waitFor(() => shows("You Win!"));
		// Two avatar images, the opponent's first.
		Assert.Equal(new[] { UserData.otherPlayerAvatarTexture.name, UserData.avatarTexture.name },
			host.Widgets.Where(w => w.kind == "image" && w.style == "EmptyLabel").Select(w => w.text).ToArray());
		Assert.True(shows("Training Automaton") && shows("Tester"));
		object[] stats = PlayerStats.getStats();
		string[] names = { "Summoned", "Disrupts Played", "Resources Produced", "Cards Drawn", "Combats Won", "Cards Destroyed", "Cards Discarded", "Cards Extracted", "Cards Remaining" };
		for (int i = 0; i < 9; i++)
			Assert.Equal(new[] { (int)stats[2 * i + 1], (int)stats[2 * i] }, counts("Total " + (i == 0 ? "Cards " : "") + names[i]));
		// The opponent's piles were emptied, so they have 0 cards remaining.
		Assert.Equal(new[] { 0, 42 }, counts("Total Cards Remaining"));
		Assert.Equal(1, record("matches"));
		Assert.Equal(1, record("victories"));

		Assert.Equal("CCCCRUU", rewards());
		host.Wait(2);   // the match is over: it doesn't end again
		Assert.False(shows("You Win!"));
		Assert.Equal(1, record("matches"));
		click("Return");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(new[] { "Matches:", "1", "Victories:", "1" }, shownRecord());

		click("Deck Editor");
		Assert.True(host.Mouse("LoadDeck"));
		Assert.Equal(new[] { "Matches:", "1", "Victories:", "1" }, shownRecord());
		// This test entered the editor itself, so it clears the static flag that EditorGame's
		// teardown would clear.
		DeckEditorScript.deckEditing = false;
	}

	[Fact]
	public void ConcedingLosesTheMatchCountsItWithoutAVictoryAndRewardsThreeCards()
	{
		training();
		// Setting the conceded flag ends the match as a player leaving does.
		table.activePlayer.gameConceded = true;
		waitFor(() => shows("Training Automaton Wins!"));
		Assert.Equal(1, record("matches"));
		Assert.Equal(0, record("victories"));
		Assert.Equal("CCU", rewards());
		click("Return");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void ATiedSkirmishShowsTieRewardsThreeCardsAndReturnsToTheMap()
	{
		click("Single Player");
		int label = widget("label", "SKIRMISH").index;
		// The skirmish's button is the last WindowButton before the "SKIRMISH" label.
		host.Click(host.Widgets.Last(w => w.kind == "button" && w.style == "WindowButton" && w.index < label).index);
		click("Play");
		host.Mouse("RaekarBrood");
		click("Play");
		matchLoaded();
		// Six turns in which nothing is played end the match tied.
		for (int i = 0; i < 6; i++) PlayerStats.nextTurn();   // idle turns
		waitFor(() => shows("Tie!"));
		Assert.Equal(0, record("victories"));
		Assert.Equal("CCU", rewards());
		Assert.False((bool)PlayerStats.getStats()[19]);   // the next match starts untied
		click("Return");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	[Fact]
	public void AnAchievementSlidesInOnceWithItsNameDescriptionAndReward()
	{
		click("Options");
		click("Credits");
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.True(shows("You completed a task") && shows("Thank You") && shows("Watch the credits") && shows("Reward: avatar 10"));
		host.Wait(7);
		// The pop-up has slid away after 7 seconds.
		Assert.False(shows("You completed a task"));
		host.Key("space");
		click("Credits");
		// Watching the credits again does not show the achievement a second time.
		Assert.False(shows("You completed a task"));
		start();
		// After start(), achievement 18 is recorded exactly once.
		Assert.Equal(1, UserData.userProgress.achievements.Count(a => a == 18));
	}

	// ---------- the rules ----------

	[Fact]
	public void ADisruptIsActivityAndAResetStartsTheStatisticsUntiedAndWithoutAWinner()
	{
		PlayerStats.reset();
		PlayerStats.playerWon(true);
		// Each of these turns has a disrupt played, so none of them counts as idle.
		for (int i = 0; i < 6; i++) { PlayerStats.playedDisrupt(true); PlayerStats.nextTurn(); }
		Assert.False(PlayerStats.isATie());
		for (int i = 0; i < 5; i++) PlayerStats.nextTurn();
		// Five turns without activity after that make a tie.
		Assert.True(PlayerStats.isATie());
		PlayerStats.playerWon(true);
		// A win during a tie sets both the winner flag (18) and the tie flag (19), and reset must
		// clear both.
		Assert.True((bool)PlayerStats.getStats()[18] && (bool)PlayerStats.getStats()[19]);
		PlayerStats.reset();
		Assert.False(PlayerStats.isATie());
		Assert.False((bool)PlayerStats.getStats()[18] || (bool)PlayerStats.getStats()[19]);
	}
}
