// The cards: every card script made by its class name in a match, then the mechanisms the cards run on,
// each through real card classes on the table of a training match, played as a player plays: the cards are
// clicked (`mouse` on the label `look` gives them), the zoom's ability bars too (`mouse N` on the image).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Turn = TurnHelper.Turn;
using Phase = TurnHelper.Phase;

public class CardTests : Game
{

	// a training match (the player first) with a deck of these cards, made by the player and chosen as his deck
	void play(params string[] cards)
	{
		// Copies are 50 / n, plus one for each of the first 50 % n scripts, so they always add up
		// to 50. For 3 scripts that is 17, 17 and 16.
		string list = string.Concat(cards.Select((c, i) => "<card><copies>" + (50 / cards.Length + (i < 50 % cards.Length ? 1 : 0)) + "</copies><script>" + c + "</script></card>"));
		UserData.encryptAndSaveXMLFile("<deck><type>draconian</type><matches>0</matches><victories>0</victories><image>1</image><cardlist>" + list
			+ "</cardlist></deck>", Path.Combine(data, "data", "decks", "Cards.dck"));
		PlayerPrefs.SetString("defaultDeck", "Cards");
		start();
		// The seed is set after start and before the match opens, so the match's random draws
		// repeat from run to run.
		UnityEngine.Random.seed = 3;
		Assert.True(host.Mouse("Training"));
		// The match is only ready once both opening hands of eight are drawn.
		waitFor(() => table != null && you.hand.Count() == 8 && ai.hand.Count() == 8, 20);
	}
	// a card of the player's deck (or a new one for the AI) taken into the hand
	Card take(SmartPlayer p, string script, Card other = null)
	{
		// `other` excludes a card already taken, so a second call can return a second copy from
		// the hand.
		Card c = p.hand.FirstOrDefault(x => x.name == script && x != other);
		if (c != null) return c;
		// A copy is taken from the deck first, so the deck's total of 50 stays the same. A script
		// the deck lacks, as for the AI, is created instead.
		c = p.mainDeck.cards.FirstOrDefault(x => x.name == script);
		if (c != null) p.mainDeck.Remove(c);
		else { c = p.createCard(script); host.Wait(0.1f); }
		p.hand.Add(c);
		return c;
	}
	// a unit brought into play at an area as a preset match does it
	Unit field(SmartPlayer p, string script, string area)
	{
		Unit u = (Unit)take(p, script);
		Location l = location(area);
		p.hand.Remove(u);
		(p.firstPlayer ? l.unitsHerePlayer1 : l.unitsHerePlayer2).Add(u);
		u.place = l;
		u.isInPlay = true;
		p.cardsInPlay.Add(u);
		return u;
	}

	// cards of the reserve put on the active pile (resources to spend), as a preset match does
	void resources(SmartPlayer p, int n)
	{
		for (int i = 0; i < n; i++) { Card c = p.mainDeck.Top(); p.mainDeck.Remove(c); p.resourcePile.Add(c); }
	}
	// a gear of the player's put into play on the table
	Card asset(SmartPlayer p, string script)
	{
		Card g = take(p, script);
		p.hand.Remove(g);
		p.assets.Add(g);
		g.isInPlay = true;
		p.cardsInPlay.Add(g);
		return g;
	}
	// the player's part when the game waits for him: trigger, target, choose, else pass
	void respond()
	{
		// The first card in `allCards` order that offers anything is the one clicked. Tab passes
		// only while the player holds the initiative; otherwise the AI is given time.
		Card c = GameHelper.allCards.FirstOrDefault(x => x.canBeTriggered || x.canBeTargeted || x.canBeChoosen);
		if (c != null) mouse(c);
		else if (yourInitiative) host.Key("tab");
		else host.Wait(0.25f);
	}

	static IEnumerable<string> allCards()
	{
		XmlReader reader = new XmlReader(((TextAsset)Resources.Load("rewards")).text);
		while (reader.Read())
			if (reader.isOpeningTag && reader.tagName == "script") yield return reader.content;
		// The six areas are two flanks times three sides. With the check for 130 below, the
		// rewards list must hold 124 scripts.
		foreach (string flank in new[] { "Ground", "Air" })
			foreach (string side in new[] { "Left", "Center", "Right" }) yield return flank + side + "Flank";
	}

	// every card of the game (the rewards list holds them all, then the six areas) made by its class name, as a deck loads it
	[Fact]
	public void EveryCardIsMadeByItsClassNameWithItsPrintedData()
	{
		play("KuotheGuard");
		var made = allCards().Select(script => you.createCard(script)).ToList();
		host.Wait(0.1f);
		var wrong = new List<string>();
		foreach (Card c in made) {
			string w = "";
			// The card's object must carry a script whose class name is the card's name.
			if (c.GetComponents<MonoBehaviour>().All(m => m.GetType().Name != c.name)) w += " no script";
			if (c.type != Card.Type.LOCATION && string.IsNullOrEmpty(c.cardName)) w += " no name";
			if (c.type != Card.Type.LOCATION && string.IsNullOrEmpty(c.text)) w += " no text";
			if (c.type != Card.Type.LOCATION && c.fateNumber <= 0) w += " no fate";
			if (c is Unit && ((Unit)c).printedArmor <= 0) w += " no stats";
			// `TypeAuxCard` must agree with the card itself, or the card would be routed as
			// another type.
			if (c.GetComponent<TypeAuxCard>().type != c.type || c.GetComponent<TypeAuxCard>().subType != c.subType) w += " routed as another type";
			if (w != "") wrong.Add(c.name + ":" + w + " [" + c.GetType().Name + "]");
		}
		Assert.Equal(130, made.Count);
		Assert.True(wrong.Count == 0, string.Join("\n", wrong));

		// the zoom (the mouse on a card of the hand, then Z) shows the texts printed on the card
		Card card = you.hand[0];
		// The id must be followed by a space or "]", so id 1 does not match id 12.
		string line = host.Objects().First(l => Regex.IsMatch(l, ", id " + card.cardID + "[ \\]]"));
		Assert.True(host.Hover(line.Substring(0, line.IndexOf(" at ("))));
		host.Key("z");
		// The zoom line shows the card text's newlines as spaces.
		Assert.Contains(host.Objects(), l => l.Contains("zoomed: \"" + card.cardName + " |") && l.Contains(card.text.Replace("\n", " ")));
	}

	// activated abilities: a click on the unit zooms it with the bar of its ability ("Extraction: Spend 2 £ This unit gains
	// Extract 1 until end of turn"), a click on the bar pays and resolves it, once a turn (its dot)
	[Fact]
	public void AnActivatedAbilitySpendsItsEnergyAndItsDots()
	{
		play("Xahlotet", "LizardSwarm");
		Unit x = field(you, "Xahlotet", "GroundLeftFlank");
		produce(4);
		Assert.Equal(Phase.EXTRACTIONPHASE, TurnHelper.phase);
		Assert.True(x.canBeSelected);
		mouse(x);
		host.Wait(1);
		Assert.Contains(host.Objects(), l => l.Contains("zoomed: \"Xahlotet |") && l.Contains("Extraction: Spend 2 £ This unit gains Extract 1"));
		Widget bar = widget("image", "abilityTexture");
		Assert.NotNull(bar);
		Assert.True(host.Mouse(bar.index.ToString()));
		host.Wait(1);
		// The ability's 2 are paid from the pile, leaving 2.
		Assert.Equal(2, you.resourcePile.Count);
		Assert.Equal(1, x.extract);
		Assert.Equal(1, x.activatedAbilities[1].timesPerformed);
		// The dot is spent, so the unit cannot be selected again this turn.
		Assert.False(x.canBeSelected);
	}

	// a random discard is paid with the last card of the hand (Cyrus McCormick: "Combat: Discard a card at random from
	// your hand £ This unit is Shielded until end of turn")
	[Fact]
	public void AnAbilityPaidWithADiscardTakesTheLastCardInHand()
	{
		play("CyrusMcCormick", "LizardSwarm");
		Unit cyrus = field(you, "CyrusMcCormick", "GroundLeftFlank");
		produce(4);
		// All but one card go back to the deck, so the random discard has only one card to take.
		while (you.hand.Count() > 1) { Card c = you.hand[0]; you.hand.Remove(c); you.mainDeck.Add(c); }
		Card last = you.hand[0];
		passTo(Phase.COMBATPHASE);
		mouse(cyrus);
		host.Wait(1);
		Assert.True(host.Mouse(widget("image", "abilityTexture").index.ToString()));
		host.Wait(1);
		Assert.Contains(last, you.discardPile);
		Assert.True(cyrus.immuneToFate);
	}

	// triggers: an enter-play trigger makes the player sacrifice a unit; that destroy fires the sacrificed unit's own trigger
	// (from the lost pile) and the altar's trigger on a sacrifice
	[Fact]
	public void TriggersFireOnTheActionTheyAreAttachedTo()
	{
		play("EnragedGigagon", "LizardSwarm", "AltarOfSacrifice");
		Unit swarm = field(you, "LizardSwarm", "GroundLeftFlank");
		asset(you, "AltarOfSacrifice");
		produce(4);
		passTo(Phase.SUMMONPHASE);
		Card gigagon = take(you, "EnragedGigagon");
		deploy(gigagon, location("GroundLeftFlank"));
		Assert.True(gigagon.canBeTriggered);
		mouse(gigagon);
		Assert.True(swarm.canBeTargeted && gigagon.canBeTargeted);
		// Cards are counted over hand, deck and resource pile. The check below expects exactly one
		// fewer after the triggers resolve.
		int aiCards = ai.hand.Count() + ai.mainDeck.Count + ai.resourcePile.Count;
		mouse(swarm);
		Assert.Contains(swarm, you.discardPile);
		Assert.True(swarm.canBeTriggered);
		// The loop is capped at 20 rounds. It runs while anything can still be triggered or the AI
		// holds the initiative.
		for (int i = 0; i < 20 && (GameHelper.allCards.Any(c => c.canBeTriggered) || !yourInitiative); i++) respond();
		Assert.Equal(5, you.getTotalPoolToken());
		Assert.Equal(aiCards - 1, ai.hand.Count() + ai.mainDeck.Count + ai.resourcePile.Count);
		Assert.Contains(gigagon, location("GroundLeftFlank").unitsHerePlayer1);
	}

	// ongoing abilities: "As long as you control an Ancient One here this unit is Force +2", while it holds
	[Fact]
	public void OngoingAbilitiesChangeStatsWhileTheirConditionHolds()
	{
		play("RaekarOffspring", "MagmaDragon");
		Unit offspring = field(you, "RaekarOffspring", "AirCenterFlank");
		resources(you, 2);
		produce(4);
		// Force is 3 alone; with the Magma Dragon here it is 5, and once the dragon moves away it
		// is 3 again.
		Assert.Equal(3, offspring.force);
		passTo(Phase.SUMMONPHASE);
		Card dragon = take(you, "MagmaDragon");
		deploy(dragon, location("AirCenterFlank"));
		Assert.Equal(5, offspring.force);
		passTo(Phase.MOVEPHASE);
		deploy(dragon, location("AirLeftFlank"));
		Assert.Contains(dragon, location("AirLeftFlank").unitsHerePlayer1);
		Assert.Equal(3, offspring.force);
		// Shaman Initiate: "As long as this unit is damaged and at a ground area, all your other units here are Shielded"
		Unit shaman = field(you, "ShamanInitiate", "GroundLeftFlank"), swarm = field(you, "LizardSwarm", "GroundLeftFlank");
		// The damage is applied directly, so the condition holds without a combat.
		shaman.damage();
		passTo(Phase.COMBATPHASE);
		Assert.True(swarm.immuneToFate);
		// The ability covers only the other units, never the shaman itself.
		Assert.False(shaman.immuneToFate);
	}

	// a disruption with a target: "Move: Destroy target enemy unit at an area where you control a unit with higher Force
	// present" is offered only in the move phase, on such a unit; it is paid, answered, and resolved on its target
	[Fact]
	public void ADisruptionResolvesItsEffectOnItsTarget()
	{
		play("BurnItToTheGround", "MagmaDragon");
		field(you, "MagmaDragon", "AirCenterFlank");
		Unit guard = field(ai, "KuotheGuard", "AirCenterFlank"), raekar = field(ai, "Raekar", "AirLeftFlank");
		Card burn = take(you, "BurnItToTheGround");
		resources(you, 2);
		produce(4);
		Assert.False(burn.canBeSelected);
		passTo(Phase.MOVEPHASE);
		Assert.True(burn.canBeSelected);
		mouse(burn);
		// Only the guard is offered. The Raekar stands where the player has no unit.
		Assert.Equal(new Card[] { guard }, GameHelper.allCards.Where(c => c.canBeTargeted));
		mouse(guard);
		host.Wait(1);
		Assert.Equal(2, you.resourcePile.Count);
		Assert.Contains(burn, you.discardPile);
		Assert.Contains(guard, ai.discardPile);
		Assert.True(raekar.isInPlay);
	}

	// a disruption on an area: "If you control three or more Ancient Ones in target area, destroy all enemy units in that
	// area"; a combat disruption: "only during a combat where you control more than three automatons present. Add @ to
	// your total combat fate" (Deus Ex Machina's automatons carry the label it looks for)
	[Fact]
	public void DisruptionsOnAnAreaAndInACombat()
	{
		play("AncientOneGathering", "DeusExMachina", "FirstLineAutomaton");   // the last two of fate 6
		Location air = location("AirCenterFlank"), ground = location("GroundLeftFlank");
		foreach (string dragon in new[] { "MagmaDragon", "Raekar", "RabidOldDragon" }) field(you, dragon, "AirCenterFlank");
		// Four automatons, because the card needs more than three.
		for (int i = 0; i < 4; i++) field(you, "FirstLineAutomaton", "GroundLeftFlank");   // skill 4 in all: a battle destiny too
		Unit guard = field(ai, "KuotheGuard", "AirCenterFlank"), brood = field(ai, "DeviousBrood", "AirCenterFlank"), other = field(ai, "KuotheGuard", "AirLeftFlank");
		field(ai, "LizardSwarm", "GroundLeftFlank");
		Card gathering = take(you, "AncientOneGathering"), deus = take(you, "DeusExMachina");
		you.mainDeck.cards.RemoveAll(c => c.name == "AncientOneGathering");
		resources(you, 5);
		produce(4);
		passTo(Phase.COMBATPHASE);
		mouse(ground);
		waitFor(() => deus.canBeSelected, 10);
		mouse(deus);
		// The loop is capped at 120 rounds and runs until the combat is over.
		for (int i = 0; i < 120 && TurnHelper.combatStep != TurnHelper.CombatStep.NONE; i++) respond();
		Assert.Contains(deus, you.discardPile);
		Assert.Equal(12, ground.fatePlayer1);

		passTo(Phase.MOVEPHASE);
		int pile = you.resourcePile.Count;
		mouse(gathering);
		// Only the air centre holds the player's three Ancient Ones.
		Assert.Equal(new Card[] { air }, GameHelper.allCards.Where(c => c.canBeTargeted));
		mouse(air);
		host.Wait(1);
		// The gathering costs 4 from the pile.
		Assert.Equal(pile - 4, you.resourcePile.Count);
		// `other` stands in another area and must survive.
		Assert.True(ai.discardPile.Contains(guard) && ai.discardPile.Contains(brood) && other.isInPlay);
		Assert.Equal(3, air.unitsHerePlayer1.Count);
	}

	// "Combat: Your target unit present in combat is Force and Skill equal to its Armor until end of turn", down as well
	// as up: Enraged Gigagon (Force 7, Skill 2, Armor 5) fights with 5 and 5
	[Fact]
	public void SuddenMutationSetsForceAndSkillToTheArmor()
	{
		play("SuddenMutation", "EnragedGigagon");
		Unit gigagon = field(you, "EnragedGigagon", "GroundLeftFlank");
		field(ai, "LizardSwarm", "GroundLeftFlank");
		Card mutation = take(you, "SuddenMutation");
		produce(4);
		passTo(Phase.COMBATPHASE);
		mouse(location("GroundLeftFlank"));
		waitFor(() => mutation.canBeSelected, 10);
		mouse(mutation);
		Assert.True(gigagon.canBeTargeted);
		mouse(gigagon);
		host.Wait(1);
		Assert.Contains(mutation, you.discardPile);
		Assert.Equal(5, gigagon.force);
		Assert.Equal(5, gigagon.skill);
	}

	// gear and weapons attach only where their type line lets them: Rusty Blunderbuss (ground units), Iron Claws (Ancient
	// One air units), one weapon a unit; Fire Blessing on any unit of the player's
	[Fact]
	public void GearAndWeaponsAttachWhereTheirTypeLineAllows()
	{
		play("RustyBlunderbuss", "IronClaws", "FireBlessing", "GliderWorkshop", "FireSalamander");
		Unit salamander = field(you, "FireSalamander", "GroundLeftFlank"), guard = field(you, "KuotheGuard", "AirCenterFlank"),
			dragon = field(you, "MagmaDragon", "AirLeftFlank");
		field(ai, "LizardSwarm", "GroundLeftFlank");
		resources(you, 1);
		produce(4);
		passTo(Phase.SUMMONPHASE);
		Func<Card[]> targets = () => GameHelper.allCards.Where(c => c.canBeTargeted).ToArray();
		Card rusty = take(you, "RustyBlunderbuss"), claws = take(you, "IronClaws"), blessing = take(you, "FireBlessing"), workshop = take(you, "GliderWorkshop");
		mouse(rusty);
		// Only the ground unit is offered; the guard and the dragon are in the air.
		Assert.Equal(new Card[] { salamander }, targets());
		mouse(salamander);
		host.Wait(0.5f);
		mouse(claws);
		// The guard is in the air too but is not offered.
		Assert.Equal(new Card[] { dragon }, targets());
		mouse(dragon);
		host.Wait(0.5f);
		Assert.Equal(new[] { rusty }, salamander.getWeapons());
		Assert.Equal(new[] { claws }, dragon.getWeapons());
		// With one weapon to a unit, a second Blunderbuss has nowhere to go.
		Assert.False(take(you, "RustyBlunderbuss").canBeSelected);
		mouse(blessing);
		// Targets come in `allCards` order, so they are sorted by `cardID` before the comparison.
		Assert.Equal(new Card[] { salamander, guard, dragon }, targets().OrderBy(c => c.cardID));
		mouse(guard);
		host.Wait(0.5f);
		Assert.Contains(blessing, guard.attachments);
		Assert.Equal(4, guard.force);
		// Glider Workshop goes on an air area
		mouse(workshop);
		// This comparison depends on the order in which `allCards` lists the areas.
		Assert.Equal(new[] { "AirCenterFlank", "AirRightFlank", "AirLeftFlank" }, targets().Select(c => c.name));
		mouse(location("AirLeftFlank"));
		host.Wait(0.5f);
		Assert.Contains(host.Objects(), l => l.StartsWith("GliderWorkshop at") && l.Contains("[you on AirLeftFlank, id " + workshop.cardID));
		// The 1 card put on the pile plus those of produce are all spent on the four cards.
		Assert.Equal(0, you.resourcePile.Count);
	}

	// cost modifiers: Armory Chief ("Your weapons cost 1 less to play here"), the enemy Gryphon ("Each ground unit your
	// opponent summons in this flank costs 1 more"), Kuothe's own cost; Plane Defender ("While you have fewer than 9
	// tokens in your pool, this unit's movement costs 1 less") moves with no resource left
	[Fact]
	public void CostModifiersChangeWhatACardCostsWhereItIsPlayed()
	{
		play("RustyBlunderbuss", "LizardSwarm", "Kuothe");
		field(you, "ArmoryChief", "GroundLeftFlank");
		Unit left = field(you, "LizardSwarm", "GroundLeftFlank"), right = field(you, "LizardSwarm", "GroundRightFlank");
		field(ai, "Gryphon", "AirCenterFlank");
		Unit defender = field(you, "PlaneDefender", "AirRightFlank");
		// Passing `rusty` makes the second call return another copy, not the same card twice.
		Card rusty = take(you, "RustyBlunderbuss"), rusty2 = take(you, "RustyBlunderbuss", rusty), swarm = take(you, "LizardSwarm"), kuothe = take(you, "Kuothe");
		resources(you, 7);
		produce(4);
		passTo(Phase.SUMMONPHASE);
		deploy(rusty, left);
		// From 12 (7 put on the pile plus 4 from produce), the left Blunderbuss beside the Armory
		// Chief costs 0 and the right one costs 1. The swarm then costs 3 in the centre flank,
		// where the enemy Gryphon adds 1.
		Assert.Equal(11, you.resourcePile.Count);
		deploy(rusty2, right);
		Assert.Equal(10, you.resourcePile.Count);
		deploy(swarm, location("GroundCenterFlank"));
		Assert.Equal(7, you.resourcePile.Count);
		// Kuothe (9): "for each unit you control in this flank's ground area reduce this unit's cost by 1": 7 on the left
		mouse(kuothe);
		// Only the left flank's air area is offered.
		Assert.Equal(new Card[] { location("AirLeftFlank") }, GameHelper.allCards.Where(c => c.canBeTargeted));
		mouse(location("AirLeftFlank"));
		host.Wait(0.5f);
		Assert.True(kuothe.isInPlay);
		Assert.Equal(0, you.resourcePile.Count);
		passTo(Phase.MOVEPHASE);
		deploy(defender, location("AirCenterFlank"));
		Assert.Contains(defender, location("AirCenterFlank").unitsHerePlayer1);
	}

	// the AI's utility functions: the AI uses its Fire Salamander's ability ("Combat: Discard 2: ... Damage target enemy
	// unit in a ground combat") only when the card's utility function rates it high: in a combat it is about to lose
	[Fact]
	public void TheAIUsesAnAbilityWhenItsUtilityFunctionRatesItHigh()
	{
		play("EnragedGigagon", "LizardSwarm");
		Unit gigagon = field(you, "EnragedGigagon", "GroundLeftFlank");
		field(you, "LizardSwarm", "GroundRightFlank");
		Unit losing = field(ai, "FireSalamander", "GroundLeftFlank"), winning = field(ai, "FireSalamander", "GroundRightFlank");
		field(ai, "EnragedGigagon", "GroundRightFlank");
		produce(4);
		passTo(Phase.COMBATPHASE);
		mouse(location("GroundRightFlank"));
		for (int i = 0; i < 40 && TurnHelper.combatStep != TurnHelper.CombatStep.NONE; i++) respond();
		// In the combat the AI is winning, the ability is never used.
		Assert.Equal(0, winning.activatedAbilities[0].timesPerformed);

		passTo(Phase.COMBATPHASE);
		// The consumed pile is counted as well, because the ability's discard of 2 must show as 2
		// fewer.
		int aiCards = ai.hand.Count() + ai.mainDeck.Count + ai.resourcePile.Count + ai.consumedPile.Count;
		mouse(location("GroundLeftFlank"));
		// The damaged gigagon shows that the AI's ability has resolved.
		waitFor(() => gigagon.damaged, 10);
		Assert.Equal(1, losing.activatedAbilities[0].timesPerformed);
		Assert.Equal(aiCards - 2, ai.hand.Count() + ai.mainDeck.Count + ai.resourcePile.Count + ai.consumedPile.Count);
	}
}
