/*
 * Drives the main menu as a player does, finding widgets by text or style and clicking them by the
 * index the host reports. Each test begins in the Menu scene on a fresh data folder prepared by
 * the base class's constructor. The options tests call start() again on that same folder, so only
 * what was stored survives into the new start.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : Game
{
	[Fact]
	public void StartsSignedInInTheMainMenuAndOpensTheVersionWindow()
	{
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal("Tester", UserData.userName);
		foreach (string b in new[] { "Single Player", "Options", "Multiplayer", "Deck Editor" }) Assert.NotNull(widget("button", b));
		Assert.True(host.Mouse("VersionText"));
		Assert.True(shows("Version " + UserData.versionNumber));
		click("Close");
		Assert.False(shows("Version " + UserData.versionNumber));
	}

	[Fact]
	public void SinglePlayerShowsItsCardsOpensOneAndGoesBack()
	{
		click("Single Player");
		Assert.True(shows("TUTORIAL") && shows("SKIRMISH") && shows("CHALLENGE"));
		Assert.Null(widget("button", "Single Player"));
		// Picks the first WindowButton listed after the TUTORIAL label, so this depends on the
		// order in which the host lists widgets.
		host.Click(host.Widgets.First(w => w.style == "WindowButton" && w.kind == "button" && w.index > widget("label", "TUTORIAL").index).index);
		Assert.NotNull(widget("button", "Play"));
		Assert.False(shows("TUTORIAL"));
		click("Back");
		Assert.True(shows("TUTORIAL") && shows("SKIRMISH") && shows("CHALLENGE"));
		click("Back");
		Assert.NotNull(widget("button", "Single Player"));
		Assert.False(shows("TUTORIAL"));
	}

	void openSettings() { click("Options"); click("Settings"); }
	/// <summary>
	/// Sliders and toggles are found by their position among widgets of that kind, where k = 0 is
	/// the first one listed.
	/// </summary>
	int slider(int k) { return host.Widgets.Where(w => w.kind == "slider").ElementAt(k).index; }
	int toggle(int k) { return host.Widgets.Where(w => w.kind == "toggle").ElementAt(k).index; }

	[Fact]
	public void OptionsAreStoredAppliedAndReadBackOnANewStart()
	{
		openSettings();
		host.Set(slider(0), 40);
		// The second slider is expected to set quality level 2, which the settings window shows as
		// Medium after the restart.
		host.Set(slider(1), 40);
		host.Click(toggle(1));
		click("OK");
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Sound"), 3);
		Assert.Equal(1, PlayerPrefs.GetInt("FxEnabled"));
		Assert.Equal(2, PlayerPrefs.GetInt("Quality"));
		Assert.Equal(2, QualitySettings.currentLevel);
		Assert.True(GameHelper.fxOn);

		start();
		Assert.Equal(2, QualitySettings.currentLevel);
		openSettings();
		Assert.True(shows("40") && shows("Medium"));
		Assert.Equal("on", host.Widgets.First(w => w.index == toggle(1)).value);
	}

	[Fact]
	public void CancelRestoresTheVolumeAndANewResolutionReloadsAtTheOptions()
	{
		openSettings();
		host.Set(slider(0), 10);
		click("Cancel");
		click("Settings");
		Assert.True(shows("100"));

		// One step left in the resolution list is expected to give a width of 800, and OK reloads
		// the menu with the options as its destination.
		click("SmallArrowLeft");
		click("OK");
		Assert.Equal(800, PlayerPrefs.GetInt("defaultResolutionWidth"));
		Assert.Equal(800, Screen.width);
		Assert.Equal(MenuHelper.MenuDestination.OPTIONS, MenuHelper.menuDestination);
		Assert.True(shows("Game Options"));
		start();
		Assert.Equal(800, Screen.width);
	}

	[Fact]
	public void CreditsPlayAndAKeyReturnsToTheOptions()
	{
		click("Options");
		click("Credits");
		Assert.Equal("Credits", Application.loadedLevelName);
		// Lets the credits run before the intro text is looked for.
		host.Wait(15);
		Assert.Contains(host.Widgets, w => w.style == "IntroText");
		host.Key("space");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(shows("Game Options"));
	}

	[Fact]
	public void ExitAsksFirstNoReturnsYesQuits()
	{
		host.Key("escape");
		Assert.True(shows("Dou you really want to exit the game?"));
		click("No");
		Assert.NotNull(widget("button", "Single Player"));
		click("ExitButton");
		click("Yes");
		Assert.True(host.Quit);
	}
}
