// The match: a training match against the AI from the menu, played as a player plays it: clicking the
// menu, the production window and the cards (`mouse` on the label `look` gives a card), Tab to pass, Ctrl to
// keep the initiative, C to cancel, Escape for the game options. First one test per job of the match, then the
// rules those jobs rest on. Seed 3 gives the first turn to the player (0 to the AI).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Turn = TurnHelper.Turn;
using Phase = TurnHelper.Phase;

public class MatchTests : Game
{

	/// <summary>
	/// Seed 3 gives the player the first turn; seed 0 gives it to the AI.
	/// </summary>
	void startTraining(int seed = 3)
	{
		UnityEngine.Random.seed = seed;
		Assert.True(host.Mouse("Training"));
		waitFor(() => table != null && you.hand.Count() == 8 && ai.hand.Count() == 8, 20);
	}
	/// <summary>
	/// Player 1 is the first player.
	/// </summary>
	static Zone unitsAt(Location l, SmartPlayer p) { return p.firstPlayer ? l.unitsHerePlayer1 : l.unitsHerePlayer2; }
	Card inHand(SmartPlayer p, string name) { return p.hand.First(c => c.name == name); }
	List<Card> marked(Func<Card, bool> mark) { return GameHelper.allCards.Where(mark).ToList(); }
	// the player's part when the game waits for him: choose, target, trigger, else pass
	void respond()
	{
		Card c = null;
		// Checked in this order, and the first offered card in allCards is clicked.
		if (TurnHelper.chooseInitiative == Turn.FIRSTPLAYERTURN) c = GameHelper.allCards.FirstOrDefault(x => x.canBeChoosen);
		else if (TurnHelper.targetInitiative == Turn.FIRSTPLAYERTURN) c = GameHelper.allCards.FirstOrDefault(x => x.canBeTargeted);
		else if (TurnHelper.triggerInitiative == Turn.FIRSTPLAYERTURN) c = GameHelper.allCards.FirstOrDefault(x => x.canBeTriggered);
		if (c != null) mouse(c);
		else if (yourInitiative) host.Key("tab");
		else host.Wait(0.25f);
	}
	// a card brought into play at an area as a preset match does it (Table.LoadPresetMatch)
	void putInPlay(SmartPlayer p, Unit unit, Location place)
	{
		// All the steps of bringing a unit into play, but without paying, so no resources are
		// spent.
		p.hand.Remove(unit);
		unitsAt(place, p).Add(unit);
		unit.place = place;
		unit.isInPlay = true;
		p.cardsInPlay.Add(unit);
	}
	static void lose(Pile from, SmartPlayer p)
	{
		while (from.Count > 0) {
			Card c = from.Top();
			from.Remove(c);
			p.discardPile.Add(c);
		}
	}
	void chooseDeck(int k)
	{
		click("DraconianDeckButton");
		// k counts the deck buttons in the order the chooser shows them.
		host.Click(host.Widgets.Where(w => w.style == "draconianDeckButton").ElementAt(k).index);
	}
	// the scripts of a deck list, one a copy, in the list's order
	static List<string> deckList(string xml)
	{
		var list = new List<string>();
		XmlReader reader = new XmlReader(xml);
		int copies = 0;
		// Each script is repeated by the last copies count read. For example,
		// <copies>3</copies><script>X</script> gives X, X, X. A script before any copies tag adds
		// nothing.
		while (reader.Read())
			if (reader.isOpeningTag && reader.tagName == "copies") copies = int.Parse(reader.content);
			else if (reader.isOpeningTag && reader.tagName == "script") list.AddRange(Enumerable.Repeat(reader.content, copies));
		return list;
	}
	static List<string> names(IEnumerable<Card> cards) { return cards.Select(c => c.name).ToList(); }
	static List<string> sorted(IEnumerable<string> list) { return list.OrderBy(s => s).ToList(); }

	// ---------- the jobs ----------

	[Fact]
	public void TheDeckChosenInTheMenuShowsItsRecordAndIsTheOnePlayed()
	{
		string decks = Path.Combine(data, "data", "decks");
		string technocrat = UserData.decryptBinaryFile(Path.Combine(decks, "Technocrat Starter Deck.dck"));
		// Replace needs the exact zero tags. The copy is the Technocrat list with 7 matches and 5
		// victories.
		UserData.encryptAndSaveXMLFile(technocrat.Replace("<matches>0</matches>", "<matches>7</matches>").Replace("<victories>0</victories>", "<victories>5</victories>"),
			Path.Combine(decks, "Veteran.dck"));
		start();
		Assert.True(shows("Draconian Starter Deck"));
		click("DraconianDeckButton");
		Assert.True(shows("Select deck") && shows("Technocrat Starter Deck") && shows("Veteran") && shows("7") && shows("5"));
		host.Click(host.Widgets.Where(w => w.style == "draconianDeckButton").ElementAt(2).index);
		Assert.False(shows("Select deck"));
		Assert.True(shows("Veteran") && shows("7") && shows("5"));
		Assert.Equal("Veteran", PlayerPrefs.GetString("defaultDeck"));

		start();
		Assert.True(shows("Veteran"));
		startTraining();
		// Compared sorted, since the hand and reserve are shuffled.
		Assert.Equal(sorted(deckList(technocrat)), sorted(names(you.hand.Concat(you.mainDeck))));
	}

	[Fact]
	public void TrainingStartsAMatchAgainstTheAIFromTheMenu()
	{
		startTraining(0);
		Assert.Equal("TableScene", Application.loadedLevelName);
		Assert.Equal(new[] { "AirCenterFlank", "GroundCenterFlank", "GroundLeftFlank", "AirRightFlank", "AirLeftFlank", "GroundRightFlank" }, names(table.locations));
		Assert.Same(you.tableLocations, ai.tableLocations);
		List<string> draconian = deckList(((TextAsset)Resources.Load("Decks/Draconian Starter Deck")).text);
		List<string> aiDeck = deckList(((TextAsset)Resources.Load("Presets/AIDeck")).text);
		Assert.Equal(50, aiDeck.Count);
		Assert.Equal(sorted(draconian), sorted(names(you.hand.Concat(you.mainDeck))));
		// All the AI's piles and cards in play are combined, since its cards may be anywhere once
		// the match starts.
		Assert.Equal(sorted(aiDeck), sorted(names(ai.hand.Concat(ai.mainDeck).Concat(ai.resourcePile).Concat(ai.consumedPile).Concat(ai.discardPile).Concat(ai.cardsInPlay))));
		// Reserve then hand reversed must differ from the list's order, showing the deck was
		// shuffled.
		Assert.NotEqual(draconian, names(you.mainDeck.cards.Concat(you.hand.cards.AsEnumerable().Reverse())));
		// The cards left in reserve after the 8 dealt.
		Assert.Equal(42, you.mainDeck.Count);
		Assert.NotEqual(Turn.NONE, TurnHelper.turn);
		Assert.False(LoadingScreen.loadingScreen);
		Assert.False(shows("Loading..."));
		Assert.False(shows("Waiting for the other player to load the level..."));
		Assert.Contains(host.Objects(), l => l.Contains("\"Training Automaton\""));
	}

	[Fact]
	public void YourTurnRunsThroughItsPhasesThenTheAIPlaysItsOwn()
	{
		startTraining();
		Assert.Equal(Phase.PRODUCTIONPHASE, TurnHelper.phase);
		produce(4);
		Assert.Equal(4, you.resourcePile.Count);
		// Producing 4 moves four cards from the reserve: 42 - 4 = 38.
		Assert.Equal(38, you.mainDeck.Count);

		passTo(Phase.SUMMONPHASE);
		Card guard = inHand(you, "KuotheGuard"), blessing = inHand(you, "FireBlessing");
		Location air = location("AirCenterFlank");
		deploy(guard, air);
		Assert.Contains(guard, unitsAt(air, you));
		deploy(blessing, guard);
		Assert.Contains(blessing, guard.attachments);
		Assert.Equal(3, you.consumedPile.Count);

		passTo(Phase.POOLPHASE);
		int aiReserve = ai.mainDeck.Count, aiLeast = aiReserve;
		Card pooled = you.hand.First(c => c.canBeSelected);
		mouse(pooled);
		Assert.Equal(5, you.getTotalPoolToken());
		Assert.Contains(pooled, you.discardPile);

		passTo(Phase.DRAWPHASE);
		Card top = you.resourcePile.Top();
		Assert.Equal(new[] { top }, marked(c => c.canBeSelected));
		mouse(top);
		Assert.Contains(top, you.hand);

		// nothing left to do: the turn ends, the used pile goes under the reserve, and the AI plays
		waitFor(() => TurnHelper.turn == Turn.SECONDPLAYERTURN, 5);
		// The 3 used cards go under the reserve: 38 + 3 = 41.
		Assert.Equal(0, you.consumedPile.Count);
		Assert.Equal(41, you.mainDeck.Count);
		// At most 200 steps. aiLeast records the AI's smallest reserve, to show it drew on it
		// during its turn.
		for (int i = 0; i < 200 && TurnHelper.turn == Turn.SECONDPLAYERTURN; i++) {
			aiLeast = Math.Min(aiLeast, ai.mainDeck.Count);
			respond();
		}
		Assert.True(aiLeast < aiReserve);
		Assert.Equal(Turn.FIRSTPLAYERTURN, TurnHelper.turn);
		Assert.Equal(Phase.PRODUCTIONPHASE, TurnHelper.phase);
		Assert.Equal(2, TurnHelper.turnsPlayed);
	}

	[Fact]
	public void APlayerWhoseReserveActiveAndUsedPilesAreEmptyLoses()
	{
		startTraining();
		Assert.False(PlayerStats.gameOver);
		lose(ai.mainDeck, ai);
		host.Wait(0.5f);
		Assert.True(PlayerStats.gameOver);
		Assert.True(you.winner);
		Assert.False(ai.winner);
	}

	[Fact]
	public void EscapeOpensTheGameOptionsWhichStoreTheSoundAndResumeTheGame()
	{
		startTraining();
		host.Key("escape");
		Assert.True(shows("Game Options"));
		Assert.True(GameHelper.displayingGameMenu);
		Assert.False(shows("Produce resources"));
		click("Shortcut List");
		Assert.True(shows("keep the initiative (you'll be able to react to your own action)"));
		click("OK");
		click("Credits");
		Assert.True(shows("Music by  Jordan Demo"));
		click("OK");
		// The first toggle is the effects switch. Clicking it stores FxEnabled as 0.
		Assert.Equal("on", host.Widgets.First(w => w.kind == "toggle").value);
		host.Set(host.Widgets.First(w => w.kind == "slider").index, 40);
		host.Click(host.Widgets.First(w => w.kind == "toggle").index);
		click("Resume Game");
		Assert.False(shows("Game Options"));
		Assert.False(GameHelper.displayingGameMenu);
		// The slider's 40 is stored as 0.4, compared to 3 decimal places.
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Sound"), 3);
		Assert.Equal(0, PlayerPrefs.GetInt("FxEnabled"));
		Assert.True(shows("Produce resources"));
	}

	// ---------- the rules the jobs rest on ----------

	// costs: a card is paid from the active pile to the used pile, and only what can be paid is offered
	[Fact]
	public void ACardCostsItsPriceFromTheActivePileAndWhatCannotBePaidIsNotOffered()
	{
		startTraining();
		produce(2);
		passTo(Phase.SUMMONPHASE);
		Card guard = inHand(you, "KuotheGuard"), brood = inHand(you, "DeviousBrood"), dragon = inHand(you, "MagmaDragon");
		Assert.True(guard.canBeSelected && brood.canBeSelected);
		// With 2 resources the dragon can't be paid for, so it isn't offered.
		Assert.False(dragon.canBeSelected);
		deploy(guard, location("AirLeftFlank"));
		Assert.Equal(0, you.resourcePile.Count);
		Assert.Equal(2, you.consumedPile.Count);
		// nothing more can be paid: the summon phase ends by itself
		Assert.NotEqual(Phase.SUMMONPHASE, TurnHelper.phase);
		Assert.Contains(brood, you.hand);
	}

	// targets: a unit is offered only the areas it may enter; C cancels and nothing is paid
	[Fact]
	public void AUnitTargetsOnlyTheAreasItMayEnterAndCancellingPaysNothing()
	{
		startTraining();
		produce(4);
		passTo(Phase.SUMMONPHASE);
		Card guard = inHand(you, "KuotheGuard");
		mouse(guard);
		Assert.Equal(new[] { "AirCenterFlank", "AirRightFlank", "AirLeftFlank" }, names(marked(c => c.canBeTargeted)));
		host.Key("c");
		Assert.Empty(marked(c => c.canBeTargeted));
		Assert.Contains(guard, you.hand);
		Assert.Equal(4, you.resourcePile.Count);
		Assert.True(guard.canBeSelected);
	}

	// the stack and the initiative: an action waits on the stack while the opponent may answer; holding Ctrl,
	// the player keeps the initiative to answer his own action (here he could play a disrupt)
	[Fact]
	public void AnActionWaitsOnTheStackForTheAnswerAndCtrlKeepsTheInitiative()
	{
		// Chosen before the match so this deck is the one dealt, and the cards named below come
		// from it.
		chooseDeck(1);
		startTraining();
		produce(4);
		passTo(Phase.SUMMONPHASE);
		Card fly = inHand(you, "DragonFly");
		Location air = location("AirCenterFlank");
		// Ctrl held through the deploy keeps the initiative, so the summon waits on the stack.
		host.Hold("left ctrl");
		deploy(fly, air);
		host.Release("left ctrl");
		Assert.Equal(1, you.stack.Count);
		Assert.Same(fly, you.stack.Peek().source);
		Assert.True(yourInitiative);
		Assert.True(inHand(you, "ReconnaissanceFlight").canBeSelected);
		Assert.DoesNotContain(fly, unitsAt(air, you));

		// Passing lets the stack resolve. The unit enters only then.
		host.Key("tab");
		waitFor(() => yourInitiative, 5);
		Assert.Equal(0, you.stack.Count);
		Assert.Contains(fly, unitsAt(air, you));
		Assert.True(yourInitiative);
		Assert.Equal(Phase.SUMMONPHASE, TurnHelper.phase);
	}

	// each phase offers its own actions (besides disrupts of "any phase"): extract where you are alone, summon,
	// move to an adjacent area, pool one card of the hand; a triggered ability may make you choose
	[Fact]
	public void EachPhaseOffersItsOwnActions()
	{
		chooseDeck(1);
		startTraining();
		// Moved to the hand so the test doesn't depend on the shuffle dealing it.
		Card orn = you.mainDeck.First(c => c.name == "Ornithopter");
		you.mainDeck.Remove(orn);
		you.hand.Add(orn);
		Location center = location("GroundCenterFlank"), left = location("GroundLeftFlank");
		// Placed before production so the player is alone at the center when extraction comes.
		putInPlay(you, (Unit)inHand(you, "Musketeer"), center);
		produce(4);
		Assert.Equal(4, you.resourcePile.Count);

		Assert.Equal(Phase.EXTRACTIONPHASE, TurnHelper.phase);
		Assert.Equal(new[] { center }, marked(c => c.canBeSelected && c.type == Card.Type.LOCATION));
		int aiLost = ai.discardPile.Count;
		mouse(center);
		waitFor(() => ai.discardPile.Count > aiLost && yourInitiative, 5);

		passTo(Phase.SUMMONPHASE);
		Assert.True(marked(c => c.canBeSelected).All(c => you.hand.Contains(c)));
		deploy(orn, location("AirCenterFlank"));
		Assert.True(orn.canBeTriggered);
		mouse(orn);
		Assert.Equal(TurnHelper.Turn.FIRSTPLAYERTURN, TurnHelper.chooseInitiative);
		Card putBack = you.hand.First(c => c.canBeChoosen);
		mouse(putBack);
		Assert.Same(putBack, you.mainDeck.Top());

		passTo(Phase.MOVEPHASE);
		Assert.Contains(center.unitsHerePlayer1[0], marked(c => c.canBeSelected));
		// && binds tighter than ||, so this means units in play, or disrupts anywhere.
		Assert.True(marked(c => c.canBeSelected).All(c => c.isInPlay && c.type == Card.Type.UNIT || c.type == Card.Type.DISRUPT));
		mouse(center.unitsHerePlayer1[0]);
		Assert.Equal(new[] { "GroundLeftFlank", "GroundRightFlank" }, names(marked(c => c.canBeTargeted)));
		mouse(left);
		waitFor(() => unitsAt(left, you).Count == 1, 5);

		passTo(Phase.POOLPHASE);
		Assert.Equal(sorted(names(you.hand)), sorted(names(marked(c => c.canBeSelected))));
		mouse(you.hand[0]);
		// After one card is pooled, none of the hand is offered again.
		Assert.Empty(marked(c => c.canBeSelected && you.hand.Contains(c)));
	}

	// battle: the side with less force suffers the difference (here it damages its unit), the damaged units are
	// destroyed when the battle ends with their weapons, and a unit's "when destroyed" ability triggers
	[Fact]
	public void TheWeakerSideOfABattleSuffersTheDifferenceAndLosesItsDamagedUnits()
	{
		startTraining();
		Card swarm = you.mainDeck.First(c => c.name == "LizardSwarm");
		you.mainDeck.Remove(swarm);
		you.hand.Add(swarm);
		produce(4);
		passTo(Phase.SUMMONPHASE);
		Location ground = location("GroundCenterFlank");
		deploy(swarm, ground);
		Card bow = inHand(you, "LongBow");
		deploy(bow, swarm);
		Assert.Contains(bow, swarm.attachments);
		// The AI's unit is put into the same area free of cost, to force the battle.
		Unit caporal = (Unit)inHand(ai, "Caporal");
		putInPlay(ai, caporal, ground);

		passTo(Phase.COMBATPHASE);
		Assert.Equal(new[] { ground }, marked(c => c.canBeSelected));
		mouse(ground);
		Assert.True(ground.battleHere);
		for (int i = 0; i < 40 && TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP; i++) respond();
		// Forces 2 against 4 leave the player 4 - 2 = 2 casualties, and the AI none.
		Assert.Equal(2, ground.forcePlayer1);
		Assert.Equal(4, ground.forcePlayer2);
		Assert.Equal(2, ground.getCasualties(true));
		Assert.Equal(0, ground.getCasualties(false));
		Assert.True(swarm.canBeTargeted);
		mouse(swarm);
		Assert.True(((Unit)swarm).damaged);
		// Stops when the unit's destroyed ability is offered or the battle ends.
		for (int i = 0; i < 40 && !swarm.canBeTriggered && TurnHelper.combatStep != TurnHelper.CombatStep.NONE; i++) respond();
		Assert.Contains(swarm, you.discardPile);
		Assert.Contains(bow, you.discardPile);
		Assert.True(swarm.canBeTriggered);
		mouse(swarm);
		waitFor(() => ai.discardPile.Count == 1 && TurnHelper.combatStep == TurnHelper.CombatStep.NONE, 5);
		Assert.True(ground.battledThisTurn);
		Assert.False(ground.battleHere);
		Assert.Contains(caporal, unitsAt(ground, ai));
	}

	// the win check: four turns in a row without anything played are a tie
	[Fact]
	public void TurnsWithoutAnythingPlayedEndTheMatchInATie()
	{
		startTraining();
		foreach (SmartPlayer p in new[] { you, ai }) {
			// Both hands are emptied and the AI keeps a single reserve card, so neither side has
			// anything to play.
			while (p.hand.Count() > 0) { Card c = p.hand[0]; p.hand.Remove(c); p.discardPile.Add(c); }
		}
		while (ai.mainDeck.Count > 1) { Card c = ai.mainDeck.Top(); ai.mainDeck.Remove(c); ai.discardPile.Add(c); }
		for (int i = 0; i < 300 && !PlayerStats.gameOver; i++) {
			// Producing nothing keeps these turns idle.
			if (shows("Produce resources")) produce(0);
			else respond();
		}
		Assert.True(PlayerStats.gameOver);
		Assert.True(PlayerStats.isATie());
		Assert.True(TurnHelper.turnsPlayed >= 4);
	}
}
