// Challenges and the skirmish map, driven as a player does from the main menu: the jobs, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Menu-driven tests of the challenge and skirmish screens, built on Game's click, widget, shows
/// and waitFor helpers and the host's widget and object listings; the rule tests set GameHelper,
/// Table and UserData state directly, then open the screens that show it.
/// </summary>
public class SkirmishTests : Game
{
	static readonly string[] enemies = { "AutomatonLegion", "KuotheCult", "MercenaryCompany", "RaekarBrood" };

	// The Single Player card whose label is `title` (its button comes just before the label)
	void openCard(string title)
	{
		click("Single Player");
		int label = widget("label", title).index;
		// The card's button is the last WindowButton whose widget index is below the label's, so
		// it is the nearest button before that label.
		host.Click(host.Widgets.Last(w => w.kind == "button" && w.style == "WindowButton" && w.index < label).index);
	}

	void openMap()
	{
		openCard("SKIRMISH");
		click("Play");
		Assert.Equal("Map", Application.loadedLevelName);
	}

	string[] images() { return host.Widgets.Where(w => w.kind == "image").Select(w => w.text).ToArray(); }
	/// <summary>
	/// The " at (" suffix keeps a node such as "SkirmishManager/RaekarBrood" from matching its
	/// child "SkirmishManager/RaekarBrood/New".
	/// </summary>
	string line(string start) { return host.Objects().FirstOrDefault(l => l.StartsWith(start + " at (")); }
	int count(string pattern) { return host.Objects().Count(l => Regex.IsMatch(l, pattern)); }
	// how many copies of a card are at that place (`look`: "Script#k at (x, y, z) [owner place, ...]")
	int placed(string script, string place) { return count("^" + script + @"(#\d+)? at .*\[" + Regex.Escape(place)); }


	// ---------- the jobs ----------

	[Fact]
	public void ChallengesAreListedWithTheirMarksAndOneStartsWithItsTextAndIsWonFromThere()
	{
		openCard("CHALLENGE");
		for (int n = 1; n <= 4; n++) Assert.NotNull(widget("button", "Challenge " + n));
		// At the start all four challenges carry the off mark; the rule test below checks when one
		// turns on.
		Assert.Equal(4, images().Count(i => i == "completedIconOff"));

		click("Challenge 1");
		Assert.Equal("TableScene", Application.loadedLevelName);
		// The challenge text comes up in a window that must be closed with OK before the table
		// takes clicks.
		waitFor(() => shows(Table.challengeInfo));
		Assert.StartsWith("The Draconian horde has only three cards left", Table.challengeInfo);
		click("OK");
		Assert.False(shows(Table.challengeInfo));

		// the position: you hold two flanks alone; the enemy's reserve holds its last three cards
		Assert.Equal(1, placed("HenriGiffard", "you at GroundLeftFlank"));
		Assert.Equal(1, placed("DragonFly", "you at AirRightFlank"));
		Assert.Equal(3, count(@"\[opponent reserve \d/3"));
		Assert.Equal(5, count(@"\[opponent at "));
		host.Mouse("GroundLeftFlank/Front");
		host.Wait(5);
		host.Mouse("AirRightFlank/Front");
		waitFor(() => PlayerStats.gameOver);
		// The reserve is empty at the end, so the two flank moves were enough to win.
		Assert.Equal(0, count(@"\[opponent reserve"));
		Assert.True((bool)PlayerStats.getStats()[18]);   // the player at this screen won
	}

	[Fact]
	public void PlayLoadsTheMapWithANodePerEnemyAClickOpensItsWindowAndExitReturnsToTheSkirmishPanel()
	{
		openMap();
		foreach (string enemy in enemies) {
			Assert.NotNull(line("SkirmishManager/" + enemy));
			Assert.Contains("\"NEW\"", line("SkirmishManager/" + enemy + "/New"));
		}
		// The menu's Play button is gone once the map scene is up.
		Assert.Null(widget("button", "Play"));

		Assert.True(host.Mouse("RaekarBrood"));
		Assert.True(shows("Raekar's Brood"));
		Assert.Contains(host.Widgets, w => w.text.StartsWith("The young dragons of the Burning Peaks"));
		Assert.Contains(host.Widgets, w => w.kind == "box" && w.text.StartsWith("The brood starts with a Raekar Offspring"));
		// Three full and two empty stars are the rating of an enemy never fought, the 0, 0 case of
		// the star theory below.
		Assert.Equal(new[] { "Raekar", "skirmishWindowDecorator", "fullStarTexture", "fullStarTexture", "fullStarTexture",
			"emptyStarTexture", "emptyStarTexture", "DraconianDeck" }, images());
		int matches = widget("label", "Matches:").index, beaten = widget("label", "Times beated:").index;
		// Each counter is the widget right after its label, found by index + 1.
		Assert.Equal("0", host.Widgets.First(w => w.index == matches + 1).text);
		Assert.Equal("0", host.Widgets.First(w => w.index == beaten + 1).text);
		Assert.NotNull(widget("button", "Play"));

		click("Cancel");
		Assert.False(shows("Raekar's Brood"));
		host.Hold("left ctrl");   // Ctrl+W opens the cheat window only in Unity's editor
		host.Key("w");
		host.Release("left ctrl");
		// Outside the editor Ctrl+W opens nothing.
		Assert.False(shows("Cheat Menu"));

		click("Exit");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(shows("SKIRMISH"));
		Assert.NotNull(widget("button", "Play"));
		Assert.Contains(host.Widgets, w => w.text.StartsWith("Are you ready tho show your skills in battle?"));
	}

	[Fact]
	public void ANodesPlayLoadsTheEnemyTableItsDeckInOrderYourOwnDeckAndWhoStarts()
	{
		openMap();
		host.Mouse("RaekarBrood");
		click("Play");
		Assert.Equal("TableScene", Application.loadedLevelName);
		Assert.Equal(GameHelper.GameType.SKIRMISH, GameHelper.gameType);
		waitFor(() => GameHelper.skirmishLoaded);

		// the enemy: its unit on the table, and its fifty cards, Raekar (first in the file's deck order) drawn into
		// its opening hand
		Assert.Equal(1, placed("RaekarOffspring", "opponent at AirCenterFlank"));
		Assert.Equal(1, placed("Raekar", "opponent hand"));
		// One unit on the table plus the fifty cards of the enemy deck.
		Assert.Equal(1 + 50, count(@"\[opponent "));
		Assert.Contains(host.Objects(), l => l.Contains("secondPlayerNameText") && l.EndsWith("\"Raekar's Brood\""));
		// the brood plays first; you play the deck chosen in the menu, fifty cards, and draw eight of them
		waitFor(() => TurnHelper.turn != TurnHelper.Turn.NONE);
		Assert.Equal(TurnHelper.Turn.SECONDPLAYERTURN, TurnHelper.turn);
		waitFor(() => count(@"\[you hand") == 8);
		Assert.Equal("Draconian Starter Deck", UserData.deckName);
		// The negative lookahead drops lines that begin with a word ending in "Flank", leaving the
		// player's fifty cards.
		Assert.Equal(50, count(@"^(?!\w+Flank ).*\[you "));   // the six locations aside
	}

	[Fact]
	public void AnEnemyFileCanLetThePlayerStartAndHoldGearInItsAssets()
	{
		openMap();
		host.Mouse("AutomatonLegion");
		click("Play");
		waitFor(() => GameHelper.skirmishLoaded && TurnHelper.turn != TurnHelper.Turn.NONE);
		// Unlike the brood, the legion's file lets the player move first.
		Assert.Equal(TurnHelper.Turn.FIRSTPLAYERTURN, TurnHelper.turn);
		Assert.Equal(1, placed("FirstLineAutomaton", "opponent at GroundCenterFlank"));
		Assert.Equal(1, placed("MiningAutomaton", "opponent at GroundLeftFlank"));
		Assert.Equal(1, placed("AutomatonFactory", "opponent assets"));
	}

	// ---------- the rules ----------

	[Fact]
	public void AWonChallengeIsKeptWithThePlayersDataAndMarkedDoneALostOneIsNot()
	{
		GameHelper.gameType = GameHelper.GameType.CHALLENGE;
		// Challenge 2 is saved as lost and challenge 3 as won, so only index 2, challenge 3's
		// slot, becomes 1.
		Table.setChallengeToLoad(2, "challenge2", "Challenge 2", 8, 3);
		UserData.saveMatchResult(false);
		Table.setChallengeToLoad(3, "challenge3", "Challenge 3", 12, 18);
		UserData.saveMatchResult(true);

		// The game restarts here, so the menu reads the saved progress, not the live values set
		// above.
		start();
		Assert.Equal(new[] { 0, 0, 1, 0 }, UserData.userProgress.challenges);
		openCard("CHALLENGE");
		Assert.Equal(new[] { "completedIconOff", "completedIconOff", "completedIconOn", "completedIconOff" },
			images().Where(i => i.StartsWith("completedIcon")).ToArray());
	}

	[Fact]
	public void ASkirmishCountsEachMatchAndVictoryOnItsNodeWhichIsNoLongerNew()
	{
		GameHelper.gameType = GameHelper.GameType.SKIRMISH;
		// Skirmish ID 1 is the brood's node: two wins in three matches show 3 matches and 2 on the
		// "Times beated" label.
		Table.skirmishID = 1;
		UserData.saveMatchResult(true);
		UserData.saveMatchResult(false);
		UserData.saveMatchResult(true);

		start();
		openMap();
		Assert.Null(line("SkirmishManager/RaekarBrood/New"));
		Assert.NotNull(line("SkirmishManager/KuotheCult/New"));
		host.Mouse("RaekarBrood");
		int matches = widget("label", "Matches:").index, beaten = widget("label", "Times beated:").index;
		Assert.Equal("3", host.Widgets.First(w => w.index == matches + 1).text);
		Assert.Equal("2", host.Widgets.First(w => w.index == beaten + 1).text);
	}

	[Theory]
	[InlineData(0, 0, "FFFEE")]    // never fought: 50, three stars
	[InlineData(4, 4, "HEEEE")]    // beaten every time: 0, half a star
	[InlineData(4, 0, "FFFFF")]    // never beaten: 100, five stars
	[InlineData(4, 1, "FFFFE")]    // beaten once in four: 75
	[InlineData(4, 3, "FHEEE")]    // beaten three times in four: 25
	public void NodeStarsRateTheEnemyByHowOftenItBeatsYou(int matches, int beaten, string stars)
	{
		// Index 4 is the progress that the KuotheCult node reads; the map shows whatever is set
		// before it opens.
		UserData.SkirmishProgress progress = UserData.userProgress.skirmishes[4];
		progress.matches = matches;
		progress.timesBeated = beaten;
		openMap();
		host.Mouse("KuotheCult");
		// Each star image becomes the capital of its first letter, F for full, H for half and E
		// for empty.
		string shown = string.Concat(images().Where(i => i.EndsWith("StarTexture")).Select(i => char.ToUpper(i[0])));
		Assert.Equal(stars, shown);
	}

	[Fact]
	public void BeatingEveryEnemyGrantsTheConquerorAchievementOnce()
	{
		GameHelper.gameType = GameHelper.GameType.SKIRMISH;
		// Three of the four enemies are beaten, which is not yet enough for achievement 15.
		for (Table.skirmishID = 1; Table.skirmishID <= 3; Table.skirmishID++) UserData.saveMatchResult(true);
		openMap();
		Assert.DoesNotContain(15, UserData.userProgress.achievements);

		Table.skirmishID = 4;
		UserData.saveMatchResult(true);
		// Exit goes back to the skirmish panel and Play reloads the map; the achievement shows up
		// only after that reload.
		click("Exit");
		click("Play");
		Assert.Contains(15, UserData.userProgress.achievements);
		click("Exit");
		click("Play");
		// A second reload does not add it again.
		Assert.Equal(1, UserData.userProgress.achievements.Count(a => a == 15));
		// After a restart it is still there, so it is kept with the player's data.
		start();
		Assert.Contains(15, UserData.userProgress.achievements);
	}

	[Fact]
	public void TheShippedEnemiesAndChallengesAreWhatTheMenusName()
	{
		string resources = UnityEngine.Resources.root;
		Func<string, bool> isClass = name => typeof(Table).Assembly.GetType(name) != null;
		var ids = new System.Collections.Generic.List<string>();
		// Sorted so the IDs are gathered in a fixed order.
		foreach (string file in Directory.GetFiles(Path.Combine(resources, "Skirmish")).OrderBy(f => f)) {
			string xml = File.ReadAllText(file);
			ids.Add(Regex.Match(xml, "<skirmishId>(\\d+)</skirmishId>").Groups[1].Value);
			// The copies of every deck entry add up to fifty cards.
			int deck = Regex.Matches(xml, "<copies>(\\d+)</copies>").Cast<Match>().Sum(m => int.Parse(m.Groups[1].Value));
			Assert.Equal(50, deck);
			// Every card name has to be a type in the game's assembly.
			foreach (Match m in Regex.Matches(xml, "<name>(\\w+)</name>")) Assert.True(isClass(m.Groups[1].Value), m.Groups[1].Value);
		}
		Assert.Equal(enemies, Directory.GetFiles(Path.Combine(resources, "Skirmish")).Select(Path.GetFileNameWithoutExtension).OrderBy(f => f, StringComparer.Ordinal).ToArray());
		// No two skirmish files share an ID.
		Assert.Equal(ids.Count, ids.Distinct().Count());

		int[] opponentCards = { 8, 8, 12, 8 };   // as ChallengesButtonContent hands them to Table.setChallengeToLoad
		for (int n = 1; n <= 4; n++) {
			string xml = File.ReadAllText(Path.Combine(resources, "Challenges", "challenge" + n + ".xml"));
			Assert.Matches("<challengeInfo>[^<]+</challengeInfo>", xml);
			foreach (Match m in Regex.Matches(xml, "<script>(\\w+)</script>")) Assert.True(isClass(m.Groups[1].Value), m.Groups[1].Value);
			// Singleline lets the dot span lines, so the whole opponent block is captured.
			string opponent = Regex.Match(xml, "<opponent>(.*)</opponent>", RegexOptions.Singleline).Groups[1].Value;
			// This counts player-2 cards anywhere in the file, not only within the opponent block.
			int inPlay = Regex.Matches(xml, "<player>2</player>").Count;
			// The "|$" branch matches empty text at the end when a section is missing, so a
			// challenge with no hand or reserve adds nothing to the count.
			int held = Regex.Matches(Regex.Match(opponent, "<hand>.*?</hand>|$", RegexOptions.Singleline).Value + Regex.Match(opponent, "<reserve>.*?</reserve>|$", RegexOptions.Singleline).Value, "<script>").Count;
			// For challenge 1 that is 5 in play plus 3 in reserve, matching 8.
			Assert.Equal(opponentCards[n - 1], inPlay + held);
		}
	}
}
