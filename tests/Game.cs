// The tests' one helper: a fresh player's data folder and the game started as `dotnet run --project host` starts it.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Game : IDisposable
{
	protected GameHost host;
	protected readonly string data = Path.Combine(Path.GetTempPath(), "dw-test-" + Guid.NewGuid().ToString("N"));

	protected Game() { start(); }

	/// <summary>Starts the program anew on the same data folder, as a player does.</summary>
	protected void start()
	{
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
	protected void click(string textOrStyle) { Widget w = widget("button", textOrStyle) ?? widget("toggle", textOrStyle); Assert.NotNull(w); Assert.True(host.Click(w.index)); }

	public void Dispose()
	{
		Engine.reset();
		try { Directory.Delete(data, true); } catch (IOException) { }
	}
}
