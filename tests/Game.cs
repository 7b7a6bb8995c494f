// The tests' helpers: a fresh player's data folder and the game started as `dotnet run --project host` starts it; a match.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class. The constructor starts the game on a new data folder, and Dispose
/// deletes it.
/// </summary>
public abstract class Game : IDisposable
{
	protected GameHost host;
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own folder.
	/// </summary>
	protected readonly string data = Path.Combine(Path.GetTempPath(), "dw-test-" + Guid.NewGuid().ToString("N"));

	protected Game() { start(); }

	/// <summary>Starts the program anew on the same data folder, as a player does.</summary>
	protected void start()
	{
		// These statics outlive a test in the same process. Each start puts them back as on a
		// first run, or a test would begin where the previous one stopped.
		MenuHelper.firstExecution = true;
		MenuHelper.menuDestination = MenuHelper.MenuDestination.MAIN_MENU;
		GameHelper.gameType = GameHelper.GameType.NONE;
		GameHelper.Reset();
		EndGame.showingEndGameRewards = false;   // a match left at its results, and achievements left to pop up
		((System.Collections.IList)typeof(AchievementsDisplay).GetField("achievementsToShow", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
		host = new GameHost(dataPath: data, playerName: "Tester", webHost: "127.0.0.1:9");
		host.LoadScene("Menu");
	}

	protected bool shows(string text) { return host.Widgets.Any(w => w.text == text); }
	protected Widget widget(string kind, string textOrStyle) { return host.Widgets.FirstOrDefault(w => w.kind == kind && (w.text == textOrStyle || w.style == textOrStyle)); }
	/// <summary>
	/// Tries a button first, then a toggle. Fails if neither is found or the click isn't taken.
	/// </summary>
	protected void click(string textOrStyle) { Widget w = widget("button", textOrStyle) ?? widget("toggle", textOrStyle); Assert.NotNull(w); Assert.True(host.Click(w.index)); }
	protected void waitFor(Func<bool> done, float seconds = 30)
	{
		// Polls every quarter second. The final check runs done() again, so a timeout fails the
		// test. At 30 seconds that is at most 120 waits.
		for (float t = 0; !done() && t < seconds; t += 0.25f) host.Wait(0.25f);
		Assert.True(done());
	}

	// a match: the table, the player (first player) and the AI
	protected Table table { get { return (Table)UnityEngine.Object.FindObjectOfType(typeof(Table)); } }
	protected SmartPlayer you { get { return table.activePlayer; } }
	protected SmartPlayer ai { get { return table.opponent; } }
	protected Location location(string name) { return (Location)table.locations.First(l => l.name == name); }
	protected static bool yourInitiative { get { return TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN; } }
	// clicks a card where the player sees it
	protected void mouse(Card card)
	{
		// The id must be followed by a space or ']', so id 1 doesn't match id 12.
		string line = host.Objects().First(l => Regex.IsMatch(l, ", id " + card.cardID + "[ \\]]"));
		Assert.True(host.Mouse(line.Substring(0, line.IndexOf(" at ("))));
	}
	// passes (or lets the AI answer) until the player has the initiative in that phase of his turn
	protected void passTo(TurnHelper.Phase phase)
	{
		// At most 60 steps. Tab is pressed only when the player has the initiative; otherwise the
		// AI is given time to act.
		for (int i = 0; i < 60 && !(TurnHelper.phase == phase && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && yourInitiative); i++) {
			if (yourInitiative) host.Key("tab");
			else host.Wait(0.25f);
		}
		Assert.Equal(phase, TurnHelper.phase);
		Assert.Equal(TurnHelper.Turn.FIRSTPLAYERTURN, TurnHelper.turn);
	}
	// a card clicked, then where it goes
	protected void deploy(Card card, Card target)
	{
		Assert.True(card.canBeSelected);
		mouse(card);
		Assert.True(target.canBeTargeted);
		mouse(target);
		waitFor(() => yourInitiative, 5);   // once the AI has answered (or at once with Ctrl)
	}
	protected void produce(int cards)
	{
		Assert.True(shows("Produce resources"));
		// The slider's value is the number of cards produced.
		host.Set(host.Widgets.First(w => w.kind == "slider").index, cards);
		click("OK");
		// Gives the production time to be applied.
		host.Wait(1);
	}

	public void Dispose()
	{
		Engine.reset();
		// A folder that can't be deleted is left behind rather than failing the test.
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
