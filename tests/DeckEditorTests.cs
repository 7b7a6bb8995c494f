// The deck editor, driven as a player does from the main menu: its jobs, then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public abstract class EditorGame : Game, IDisposable
{
	protected EditorGame()
	{
		// The static help flag is cleared before entering, so no test inherits it from an earlier
		// one.
		DeckEditorScript.helpActivated = false;
		click("Deck Editor");
		Assert.Equal("DeckEditor", Application.loadedLevelName);
	}

	void IDisposable.Dispose()
	{
		// A static field outlives this instance, so the deck-editing flag is reset here before the
		// rest of the teardown in Dispose().
		DeckEditorScript.deckEditing = false;
		Dispose();
	}

	/// <summary>
	/// Looked up on every use, so it always finds the instance in the scene now loaded; a cast of a
	/// null result gives null.
	/// </summary>
	protected DeckEditorScript editor { get { return (DeckEditorScript)UnityEngine.Object.FindObjectOfType(typeof(DeckEditorScript)); } }
	protected string decks { get { return Path.Combine(data, "data", "decks"); } }

	// `look`: a card is "Script#k at (x, y, z) "Title" cost C fate F in the collection|in the deck|out of sight"
	protected string[] cards(string row) { return host.Objects().Where(l => l.EndsWith(" " + row)).ToArray(); }
	/// <summary>
	/// The part of an object line before " at (", e.g. "KuotheGuard#2 at (1, 0, 3) ..." gives
	/// "KuotheGuard#2".
	/// </summary>
	protected static string label(string line) { return line.Substring(0, line.IndexOf(" at (")); }
	/// <summary>
	/// Drops the copy suffix: "KuotheGuard#2" gives "KuotheGuard", and a label without '#' is
	/// returned whole.
	/// </summary>
	protected static string script(string line) { return label(line).Split('#')[0]; }
	/// <summary>
	/// The label of the first card in that row whose script matches, or null when none is there;
	/// pick relies on that null.
	/// </summary>
	protected string card(string name, string row = "in the collection")
	{
		return cards(row).Where(l => script(l) == name).Select(label).FirstOrDefault();
	}
	protected void pick(string name, string row = "in the collection")
	{
		// A missing card fails with a readable message here, not as a failed click.
		string f = card(name, row);
		Assert.True(f != null, name + " is not " + row);
		Assert.True(host.Mouse(f));
	}
	protected void press(string obj) { Assert.True(host.Mouse(obj)); }
	// The text of a GUIText, e.g. "DeckEditor/Deck/Total"
	protected string shown(string path)
	{
		// First throws if no object line starts with the path, so a missing GUIText fails the test
		// here.
		string line = host.Objects().First(l => l.StartsWith(path + " at ("));
		// The greedy group runs from the first quote to the last one, which ends the line: '...
		// "12"' gives "12". A line without a closing quote gives "".
		return Regex.Match(line, "\"(.*)\"$").Groups[1].Value;
	}
	/// <summary>
	/// Total is the number of copies in a list. Count is the number of entries shown. Two
	/// KuotheGuards give Total 2 and Count 1 until repeats are shown.
	/// </summary>
	protected int total(string list) { return int.Parse(shown("DeckEditor/" + list + "/Total")); }
	protected int count(string list) { return int.Parse(shown("DeckEditor/" + list + "/Count")); }

	/// <summary>
	/// The deck name is typed into the first widget styled ChatTextField.
	/// </summary>
	protected void name(string deckName) { Assert.True(host.Type(host.Widgets.First(w => w.style == "ChatTextField").index, deckName)); }
	// The load icon's list: the button before a deck's name chooses it, the one after deletes it
	protected void load(string deckName)
	{
		press("LoadDeck");
		// The chooser button sits one widget index before the deck's label.
		Assert.True(host.Click(widget("label", deckName).index - 1));
	}
	protected string saved(string deckName) { return UserData.decryptBinaryFile(Path.Combine(decks, deckName + ".dck")); }
	/// <summary>
	/// Non-greedy and Singleline, so it takes the first element's content even across lines; an
	/// absent tag gives "".
	/// </summary>
	protected static string tag(string xml, string name) { return Regex.Match(xml, "<" + name + ">(.*?)</" + name + ">", RegexOptions.Singleline).Groups[1].Value; }
}

public class DeckEditorTests : EditorGame
{
	[Fact]
	public void OpensWithTheCollectionAtMostFiveCopiesOfEachAndAnEmptyDeck()
	{
		string collection = File.ReadAllText(Path.Combine(GameHost.FindSource(), "Assets", "Resources", "StarterData", "collection.xml"));
		// Each card counts at most 5 copies, e.g. 6 copies count as 5, and the sum must match the
		// collection's Total.
		int fiveAtMost = Regex.Matches(collection, "<copies>(\\d+)</copies>").Sum(m => Math.Min(5, int.Parse(m.Groups[1].Value)));
		Assert.Equal(fiveAtMost, total("Collection"));
		Assert.Contains("<copies>6</copies><script>KuotheGuard</script>", collection);
		// The pattern takes "KuotheGuard at" and "KuotheGuard#3 at" but not the counter's child
		// object, so only the 5 card objects are counted, though 6 copies are owned.
		Assert.Equal(5, host.Objects().Count(l => Regex.IsMatch(l, "^KuotheGuard(#\\d+)? at")));
		Assert.Contains(host.Objects(), l => l.StartsWith("KuotheGuard/EditorCardCounter(Clone)/Number at") && l.EndsWith("\"5\""));
		Assert.Equal(0, total("Deck"));
		Assert.Empty(cards("in the deck"));
		Assert.Equal("New deck", widget("field", "ChatTextField").text);
		Assert.Null(GameObject.Find("/RotatingWheel"));
	}

	[Fact]
	public void ClickingACardMovesItToTheDeckAndBackAndTheDeckFactionFollows()
	{
		int inCollection = total("Collection");
		pick("KuotheGuard");
		Assert.Equal(1, total("Deck"));
		Assert.Equal(inCollection - 1, total("Collection"));
		Assert.NotNull(card("KuotheGuard", "in the deck"));
		// A single Draconian card makes the deck Draconian, and emptying the deck turns it back to
		// neutral.
		Assert.Equal("draconian", editor.deckFaction);
		Assert.NotNull(widget("image", "defaultDraconianDeckImage"));   // the deck's image beside its name

		pick("KuotheGuard", "in the deck");
		Assert.Equal(0, total("Deck"));
		Assert.Equal(inCollection, total("Collection"));
		Assert.Equal("neutral", editor.deckFaction);
		Assert.NotNull(widget("image", "defaultNeutralDeckImage"));

		// The collection shows one faction at a time, so Musketeer can only be picked after
		// switching to Technocrat.
		press("DeckEditor/Collection/Technocrat");
		pick("Musketeer");
		Assert.Equal("technocrat", editor.deckFaction);
		Assert.NotNull(widget("image", "defaultTechnocratDeckImage"));
	}

	[Fact]
	public void FactionTypeSearchSortAndRepeatedFiltersChangeTheCardsShown()
	{
		pick("KuotheGuard");
		pick("KuotheGuard");
		Assert.Equal(2, total("Deck"));
		// Both copies share one entry until "Show repeated" lists each copy separately.
		Assert.Equal(1, count("Deck"));
		press("DeckEditor/Deck/Show repeated");
		Assert.Equal(2, count("Deck"));

		Assert.NotNull(card("KuotheGuard"));
		Assert.Null(card("Musketeer"));
		press("DeckEditor/Collection/Technocrat");   // the factions are never shown together
		Assert.Null(card("KuotheGuard"));
		Assert.NotNull(card("Musketeer"));
		int copiesShown = count("Collection");
		press("DeckEditor/Collection/Units");
		Assert.Null(card("Musketeer"));
		Assert.NotNull(card("ArmoredHangGlider"));
		// The Units filter removes cards. The count must be at least the card lines still in the
		// row and below the count before filtering.
		Assert.InRange(count("Collection"), cards("in the collection").Length, copiesShown - 1);

		Assert.True(host.Type(widget("field", "").index, "guard"));   // the collection's search field, in the title
		// Within the Technocrat units, only BorderGuard's title contains "guard".
		Assert.Equal(new[] { "BorderGuard" }, cards("in the collection").Select(script).ToArray());
		press("DeckEditor/Collection/Title");
		press("DeckEditor/Collection/Text");
		Assert.True(host.Type(widget("field", "guard").index, "capacity"));
		// After toggling Title and Text, the search is checked against card text. Each card left
		// is matched to the Card object named by its script, and that card's text must contain
		// "capacity".
		Assert.All(cards("in the collection"), l => Assert.Contains("capacity", UnityEngine.Object.FindObjectsOfType(typeof(Card)).Cast<Card>().First(c => c.name == script(l)).text.ToLower()));
		Assert.NotEmpty(cards("in the collection"));
		// Clearing the search restores the full row before the sorts are checked.
		Assert.True(host.Type(widget("field", "capacity").index, ""));

		foreach (string sort in new[] { "cost", "fate" }) {
			press("DeckEditor/Collection/" + (sort == "cost" ? "Cost" : "Fate"));
			host.Wait(2);   // the cards glide to their places
			// Cards are ordered by their x position, left to right. The position is parsed with
			// the invariant culture, so "1.5" reads the same under any locale, and then the cost
			// or fate number is read from each line.
			int[] row = cards("in the collection").OrderBy(l => float.Parse(Regex.Match(l, "at \\((-?[\\d.]+),").Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture))
				.Select(l => int.Parse(Regex.Match(l, sort + " (\\d+)").Groups[1].Value)).ToArray();
			Assert.Equal(row.OrderBy(c => c).ToArray(), row);
			// A row like [2, 2, 2] is trivially sorted; differing ends, e.g. [1, 1, 3], show that
			// the sort really ordered something.
			Assert.NotEqual(row.First(), row.Last());
		}
	}

	[Fact]
	public void SaveWritesTheDeckWithFiftyCardsAndKeepsItsRecordOnOverwrite()
	{
		pick("KuotheGuard");
		press("SaveDeck");
		Assert.True(shows("Your deck must contain exactly 50 cards!"));
		click("OK");
		// A deck of 1 card is refused, and no file appears under its default name.
		Assert.False(File.Exists(Path.Combine(decks, "New deck.dck")));

		load("Draconian Starter Deck");
		Assert.Equal(50, total("Deck"));
		name("My Dragons");
		press("SaveDeck");
		Assert.True(shows("The deck has been succesfully saved."));
		click("OK");
		string xml = saved("My Dragons");
		Assert.Equal("draconian", tag(xml, "type"));
		Assert.Equal("0", tag(xml, "matches"));
		Assert.Equal("0", tag(xml, "victories"));
		Assert.Equal(50, Regex.Matches(xml, "<copies>(\\d+)</copies>").Sum(m => int.Parse(m.Groups[1].Value)));
		// Saving also makes the deck the player's default.
		Assert.Equal("My Dragons", PlayerPrefs.GetString("defaultDeck"));

		// The saved record is rewritten to 7 matches and 3 victories, so the overwrite below must
		// carry it over.
		UserData.encryptAndSaveXMLFile(xml.Replace("<matches>0</matches>", "<matches>7</matches>").Replace("<victories>0</victories>", "<victories>3</victories>"), Path.Combine(decks, "My Dragons.dck"));
		load("My Dragons");
		// Swapping one card for another keeps the deck at exactly 50, so the save is accepted.
		pick("KuotheGuard", "in the deck");
		pick("CombatStress");
		press("SaveDeck");
		Assert.True(shows("Do you want to overwrite it?"));
		click("OK");
		xml = saved("My Dragons");
		Assert.Equal("7", tag(xml, "matches"));
		Assert.Equal("3", tag(xml, "victories"));
		// The added copy brings CombatStress to 3 in the written file.
		Assert.Contains("<copies>3</copies><script>CombatStress</script>", xml);
	}

	[Fact]
	public void LoadListsTheDecksAndDeleteAndNewEmptyTheWay()
	{
		load("Draconian Starter Deck");
		name("Spare");
		press("SaveDeck");
		click("OK");
		// A nonzero record, 4 matches and 1 victory, is written so the Load list and deckMatches
		// can be checked against it.
		UserData.encryptAndSaveXMLFile(saved("Spare").Replace("<matches>0</matches>", "<matches>4</matches>").Replace("<victories>0</victories>", "<victories>1</victories>"), Path.Combine(decks, "Spare.dck"));
		press("NewDeck");
		Assert.Equal("New deck", widget("field", "ChatTextField").text);
		Assert.Equal(0, total("Deck"));

		press("LoadDeck");
		Widget spare = widget("label", "Spare");
		// Spare's delete button is at index + 1, so the next four widgets are its record: e.g.
		// "Matches:", "4", "Victories:", "1".
		Assert.Equal(new[] { "Matches:", "4", "Victories:", "1" }, host.Widgets.Where(w => w.index > spare.index + 1).Take(4).Select(w => w.text).ToArray());
		foreach (string starter in new[] { "Draconian Starter Deck", "Technocrat Starter Deck" }) {
			// The starter decks have no delete button after their label, so they can't be deleted.
			Assert.NotEqual("DeleteDeckButton", host.Widgets.First(w => w.index == widget("label", starter).index + 1).style);
		}
		Assert.True(host.Click(spare.index - 1));
		Assert.Equal("Spare", widget("field", "ChatTextField").text);
		Assert.Equal(50, total("Deck"));
		Assert.Equal(4, editor.deckMatches);

		press("LoadDeck");
		Assert.True(host.Click(widget("label", "Spare").index + 1));   // its delete button
		Assert.True(shows("Are you sure you want to delete Spare"));
		click("OK");
		Assert.False(File.Exists(Path.Combine(decks, "Spare.dck")));
		// Deleting the default deck clears the default-deck preference.
		Assert.Equal("", PlayerPrefs.GetString("defaultDeck"));
		Assert.Null(widget("label", "Spare"));
		Assert.True(File.Exists(Path.Combine(decks, "Draconian Starter Deck.dck")));
	}

	[Fact]
	public void BackReturnsToTheMenuWhereTheSavedDeckIsChosenForAMatch()
	{
		load("Technocrat Starter Deck");
		name("Steam");
		press("SaveDeck");
		click("OK");
		click("Back");
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.False(DeckEditorScript.deckEditing);
		// The menu shows the deck just saved as the default.
		Assert.True(shows("Steam"));   // the default deck, just saved
		Assert.Equal("Steam", UserData.deckName);

		click("DraconianDeckButton");
		// The chooser button is one index before the label, as in the editor's Load list; choosing
		// a deck sets both the loaded deck and the default.
		Assert.True(host.Click(widget("label", "Draconian Starter Deck").index - 1));
		Assert.Equal("Draconian Starter Deck", UserData.deckName);
		Assert.Contains("<script>KuotheGuard</script>", UserData.deckContent);
		Assert.Equal("Draconian Starter Deck", PlayerPrefs.GetString("defaultDeck"));
	}

	[Fact]
	public void TheCheatWindowStaysClosedOutsideUnitysEditor()
	{
		host.Hold("left ctrl");
		host.Key("w");
		host.Release("left ctrl");
		// Left ctrl held with w must open neither the cheat window nor its "Get all cards" button.
		Assert.False(shows("Cheat Menu"));
		Assert.Null(widget("button", "Get all cards"));
	}
}

// The rules the deck's changes rest on: at most 50 cards, at most 4 copies, never Draconian and Technocrat together.
public class DeckRuleTests : EditorGame
{
	[Fact]
	public void AtMostFourCopiesOfACard()
	{
		for (int i = 0; i < 5; i++) pick("KuotheGuard");
		Assert.Equal(4, total("Deck"));
		// The fifth pick is refused, so one copy stays in the collection.
		Assert.NotNull(card("KuotheGuard"));
		// deckCardsList holds one entry per copy.
		Assert.Equal(4, editor.deckCardsList.Count(c => c.name == "KuotheGuard"));
	}

	[Fact]
	public void DraconianAndTechnocratCardsAreNeverMixedButNeutralJoinsEither()
	{
		pick("KuotheGuard");
		pick("CombatStress");
		press("DeckEditor/Collection/Technocrat");
		// Musketeer is refused while a Draconian card is in the deck, so it stays in the
		// collection and the total stays 2.
		pick("Musketeer");
		Assert.NotNull(card("Musketeer"));
		Assert.Equal(2, total("Deck"));
		Assert.Equal("draconian", editor.deckFaction);

		pick("KuotheGuard", "in the deck");
		// CombatStress alone leaves the deck neutral, so the Technocrat Musketeer can then join.
		Assert.Equal("neutral", editor.deckFaction);
		pick("Musketeer");
		Assert.Equal("technocrat", editor.deckFaction);
		Assert.Equal(2, total("Deck"));
	}

	[Fact]
	public void AtMostFiftyCards()
	{
		load("Technocrat Starter Deck");
		Assert.Equal(50, total("Deck"));
		// A 51st card is refused and stays in the collection.
		pick("YoungEagle");
		Assert.Equal(50, total("Deck"));
		Assert.NotNull(card("YoungEagle"));
	}
}
