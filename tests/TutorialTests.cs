// The five tutorials, each started from Single Player → Tutorial and played to its end through the
// console, as a player types it: `until TEXT` waits (up to 30 s) for a window that says TEXT. The tutorials'
// opponent answers only when his 10-second stop time runs out, so some steps wait for him. The tests' web host
// refuses the completion POST (saveTutorialDone.php): each tutorial still ends at the menu. Then the rules the
// tutorials rest on: the language texts they read, and the progress the menu shows.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;
using Xunit;

public class TutorialTests : Game
{
	public TutorialTests()
	{
		// A flag left on by another test would start that tutorial instead.
		BasicTutorial.tutorialEnabled = FlowTutorial.tutorialEnabled = UnitsTutorial.tutorialEnabled = false;
		BattleTutorial.tutorialEnabled = AdvancedTutorial.tutorialEnabled = false;
	}


	void openTutorials()
	{
		click("Single Player");
		int label = widget("label", "TUTORIAL").index;
		host.Click(host.Widgets.Last(w => w.kind == "button" && w.style == "WindowButton" && w.index < label).index);
	}
	void start(string tutorial)
	{
		openTutorials();
		click(tutorial);
		host.Wait(3);
		Assert.Equal("TableScene", Application.loadedLevelName);
	}
	// console lines, each of which the player can do at that moment
	void play(params string[] lines)
	{
		foreach (string line in lines) {
			if (line.StartsWith("until ")) {
				// 60 waits of 0.5 s are the 30 s `until` allows.
				for (int i = 0; i < 60 && !host.Widgets.Any(w => w.text == line.Substring(6)); i++) host.Wait(0.5f);
				Assert.True(shows(line.Substring(6)), line);
				continue;
			}
			StringWriter output = new StringWriter();
			host.Execute(line, output);
			// Any "cannot" in a command's answer means the command was refused at that moment.
			Assert.DoesNotContain("cannot", output.ToString());
		}
	}
	// a card as `look` names it
	string name(Card card)
	{
		// Only the player's own cards are searched, with the same id boundary as in the
		// multiplayer tests.
		string line = host.Objects().First(l => Regex.IsMatch(l, "you [^,]+, id " + card.cardID + "[ \\]]"));
		return line.Substring(0, line.IndexOf(" at ("));
	}
	// back at the menu's tutorial panel, with this tutorial's button marked done
	void done(string tutorial, int slot)
	{
		Assert.Equal("Menu", Application.loadedLevelName);
		int button = widget("button", tutorial).index;
		// The first image after the button is its done mark.
		Assert.Equal("completedIconOn", host.Widgets.First(w => w.index > button && w.kind == "image").text);
		Assert.Equal(1, UserData.userProgress.tutorials[slot]);
	}

	[Fact]
	public void Basic_shows_the_cards_and_the_table_and_is_kept_done()
	{
		start("Basic tutorial");
		play("click OK", "click OK", "until Your hand");
		Assert.Equal(8, you.hand.Count());
		play("click OK", "click OK", "until Units", "key z", "wait 1");
		Assert.True(shows("Units"));   // Z zooms only on the card the mouse points at
		foreach (Card.Type type in new[] { Card.Type.UNIT, Card.Type.GEAR, Card.Type.WEAPON, Card.Type.DISRUPT })
			play("hover " + name(you.hand.First(c => c.type == type)), "key z", type == Card.Type.UNIT ? "click Skill" : "wait 0", "key z");
		play("until The areas");
		for (int i = 0; i < 9; i++) play("click OK");
		done("Basic tutorial", 0);
		Assert.Equal(new[] { 1, 0, 0, 0, 0 }, UserData.userProgress.tutorials);
		// the progress is the player's: it is there when the game starts again
		UserData.userProgress = new UserData.UserProgress();
		start();
		openTutorials();
		done("Basic tutorial", 0);
	}

	[Fact]
	public void Flow_plays_a_turn_phase_by_phase()
	{
		start("Cards flow tutorial");
		play("click OK", "click OK", "until Resource pile");
		Assert.Equal(4, you.resourcePile.Count);
		play("click OK", "click OK", "until The pass button", "wait 5");
		Assert.False(shows("OK"));   // the opponent still has the initiative in the extraction phase
		play("until OK", "click OK", "until Summon phase", "wait 2");
		Assert.True(shows("Summon phase"));
		play("mouse DefendYourMasters", "until Gears", "click OK", "click OK", "until Combat phase", "until OK", "click OK",
			"until Move phase", "until OK", "click OK", "mouse " + name(you.hand.First()), "until Your pool", "click OK", "until Draw phase");
		Assert.Equal(TurnHelper.Phase.DRAWPHASE, TurnHelper.phase);
		play("mouse " + name(you.resourcePile.Top()), "until End of the turn");
		// Seven cards after the draw phase.
		Assert.Equal(7, you.hand.Count());
		play("click OK", "click OK", "click OK");
		done("Cards flow tutorial", 1);
	}

	[Fact]
	public void Units_are_played_equipped_and_moved()
	{
		start("Units tutorial");
		play("click OK", "until Air units", "mouse Musketeer", "wait 1");
		Assert.True(shows("Air units"));   // only the marked card can be played
		play("mouse ArmoredHangGlider", "mouse AirLeftFlank", "until Ground units", "mouse MercenaryCrew", "mouse GroundLeftFlank",
			"until Equipment", "mouse RustyBlunderbuss", "mouse MercenaryCrew", "until Move phase", "click OK",
			"mouse ArmoredHangGlider", "mouse AirCenterFlank", "wait 12", "mouse MercenaryCrew", "mouse GroundCenterFlank", "until Well done!");
		Assert.Equal(0, you.resourcePile.Count);
		Unit crew = (Unit)you.cardsInPlay.First(c => c.name == "MercenaryCrew");
		Assert.Equal("RustyBlunderbuss", crew.getWeapons().Single().name);
		Assert.Equal("AirCenterFlank", you.cardsInPlay.OfType<Unit>().First(c => c.name == "ArmoredHangGlider").place.name);
		play("click OK");
		done("Units tutorial", 2);
	}

	// either of the two Fire Salamanders in the combat absorbs the opponent's fate
	[Theory]
	[InlineData(0)]
	[InlineData(1)]
	public void Extraction_and_combat_against_the_scripted_opponent(int salamander)
	{
		start("Extract & Combat tutorial");
		SmartPlayer opponent = table.opponent;
		play("click OK", "until Extraction", "wait 2");
		Assert.True(shows("Extraction"));   // the window waits for the player's extraction
		play("mouse GroundLeftFlank", "until Discarding", "click OK", "until Extract bonus", "mouse GroundRightFlank", "until Combat");
		Assert.Equal(4, opponent.discardPile.Count);   // 1, then 1 + Extract 2
		// The theory picks the first or the second salamander.
		Card damaged = location("GroundCenterFlank").unitsHerePlayer1.Where(c => c.name == "FireSalamander").ElementAt(salamander);
		play("click OK", "mouse GroundCenterFlank", "until The combat", "click OK", "key tab", "until Combat fate", "click OK",
			"until Both players have revealed their fate.", "click OK", "until Absorbing fate", "mouse " + name(damaged), "until Now your opponent absorbs your combat fate.", "click OK",
			"until Both players can play disrupts again.", "key tab", "until Force", "click OK",
			"until You have more Force, so your opponent suffers casualties.", "click OK",
			"until This is the last chance to play disrupts in this combat.", "key tab", "until Regroup", "mouse " + name(damaged),
			"until Extraction and combat");
		Assert.Contains(opponent.discardPile.cards, c => c.name == "ShamanInitiate");
		Assert.Contains(damaged, you.discardPile.cards);
		play("click OK");
		done("Extract & Combat tutorial", 3);
	}

	[Fact]
	public void Advanced_initiative_stack_and_triggers()
	{
		start("Advanced tutorial");
		play("click OK", "click OK", "wait 2");
		Assert.Equal(0, Stack.actionsStacked);   // nothing happens until the player plays the marked card
		play("mouse MercenaryCrew", "mouse GroundCenterFlank", "until The stack", "click OK", "click OK",
			"until Hold the left Ctrl key and click a disrupt in your hand to play it.", "hold left ctrl", "mouse ReconnaissanceFlight",
			"release left ctrl", "until There are three cards on the stack now.");
		// The stack lists its actions in the order they were played.
		Assert.Equal(new[] { "MercenaryCrew", "CombatStress", "ReconnaissanceFlight" }, table.activePlayer.stack.actions.Select(a => a.source.name));
		play("until The stack is empty again.", "click OK", "mouse FirstLineAutomaton", "mouse GroundCenterFlank", "until Trigger: 1");
		int lost = you.discardPile.Count;
		play("mouse FirstLineAutomaton", "until You have finished all the tutorials.");
		Assert.Equal(lost - 1, you.discardPile.Count);   // the trigger recovered a card
		play("click OK");
		done("Advanced tutorial", 4);
	}

	// Every text a tutorial reads is in the Language XML (a missing tag would throw)
	[Fact]
	public void Language_has_every_tag_the_tutorials_read()
	{
		XmlDocument language = new XmlDocument();
		language.Load(Path.Combine(GameHost.FindSource(), "Assets/Resources/Language/english.xml"));
		foreach (string file in Directory.GetFiles(GameHost.FindSource(), "*Tutorial.cs", SearchOption.AllDirectories)) {
			// path is the tutorial's own prefix, read from its source.
			string code = File.ReadAllText(file), path = Regex.Match(code, "path = \"([^\"]*)\"").Groups[1].Value;
			// Group 1 is present only for path + "tag", and then the prefix is prepended.
			foreach (Match tag in Regex.Matches(code, "getFromTag\\(((this\\.)?path ?\\+ ?)?\"([^\"]*)\""))
				Assert.True(language.SelectSingleNode("/Language/" + (tag.Groups[1].Success ? path : "") + tag.Groups[3].Value) != null, file + ": " + tag.Value);
		}
	}
}
