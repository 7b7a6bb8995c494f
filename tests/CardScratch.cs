using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Turn = TurnHelper.Turn;

public class CardScratch : Game
{
	Table table { get { return (Table)UnityEngine.Object.FindObjectOfType(typeof(Table)); } }
	SmartPlayer you { get { return table.activePlayer; } }
	SmartPlayer ai { get { return table.opponent; } }
	List<string> log = new List<string>();
	System.Random rnd;
	Dictionary<int, string> snap = new Dictionary<int, string>();
	string psnap = "";

	void mouse(Card card)
	{
		string line = host.Objects().FirstOrDefault(l => Regex.IsMatch(l, ", id " + card.cardID + "[ \\]]"));
		if (line == null) { note("NOT VISIBLE " + card.name); host.Wait(0.1f); return; }
		host.Mouse(line.Substring(0, line.IndexOf(" at (")));
	}
	void note(string s) { log.Add("[t" + TurnHelper.turnsPlayed + " " + TurnHelper.turn + " " + TurnHelper.phase + (TurnHelper.combatStep != TurnHelper.CombatStep.NONE ? " " + TurnHelper.combatStep : "") + "] " + s); }
	string cardState(Card c)
	{
		string s = Engine.describe(c.gameObject) ?? "";
		s = Regex.Replace(s, " (selectable|targetable|choosable|triggerable)", "");
		s = Regex.Replace(s, "(reserve|lost|used|active) \\d+/\\d+", "$1");
		Unit u = c as Unit;
		if (u != null && u.isInPlay) s += " F" + u.force + " S" + u.skill + " A" + u.armor + (u.extract > 0 ? " X" + u.extract : "") + (u.damaged ? " DAMAGED" : "") + (u.immuneToFate ? " shielded" : "") + (c is GroundUnit && ((GroundUnit)c).airCombat > 0 ? " AC" + ((GroundUnit)c).airCombat : "");
		if (c.isInPlay && c.activatedAbilities.Count > 0) s += " dots " + string.Join(",", c.activatedAbilities.Select(a => a.timesPerformed + "/" + a.dots));
		return s;
	}
	string pl(SmartPlayer p) { return (p.firstPlayer ? "you" : "ai") + ": hand " + p.hand.Count() + " reserve " + p.mainDeck.Count + " active " + p.resourcePile.Count + " used " + p.consumedPile.Count + " lost " + p.discardPile.Count + " pool " + p.getTotalPoolToken(); }
	void diff()
	{
		foreach (Card c in GameHelper.allCards.ToList()) {
			if (c == null) continue;
			string s = cardState(c), old;
			snap.TryGetValue(c.cardID, out old);
			if (old != null && old != s) {
				if (c.type == Card.Type.LOCATION && !s.Contains(" F")) continue;
				log.Add("      " + c.name + "#" + c.cardID + ": " + old + " -> " + s);
			}
			snap[c.cardID] = s;
		}
		string p = pl(you) + " | " + pl(ai);
		if (p != psnap) log.Add("      " + p);
		psnap = p;
	}

	Card make(SmartPlayer p, string script) { return p.createCard(script); }
	void inPlay(SmartPlayer p, Unit u, string location)
	{
		Location l = (Location)table.locations.First(x => x.name == location);
		(p.firstPlayer ? l.unitsHerePlayer1 : l.unitsHerePlayer2).Add(u);
		u.place = l; u.isInPlay = true; p.cardsInPlay.Add(u);
	}
	void aboard(SmartPlayer p, GroundUnit g, AirUnit a)
	{
		g.aboard = a; a.aboardUnits.Add(g); a.attachments.Add(g); g.isInPlay = true; p.cardsInPlay.Add(g);
	}
	void attach(SmartPlayer p, Card w, Unit u)
	{
		u.attachments.Add(w); if (w is Weapon) ((Weapon)w).attachedTo = u; else ((Gear)w).attachedTo = u;
		w.isInPlay = true; p.cardsInPlay.Add(w);
	}

	void step(HashSet<string> focus, Dictionary<string, int> used)
	{
		if (TurnHelper.initiative == Turn.FIRSTPLAYERTURN || TurnHelper.targetInitiative == Turn.FIRSTPLAYERTURN || TurnHelper.triggerInitiative == Turn.FIRSTPLAYERTURN || TurnHelper.chooseInitiative == Turn.FIRSTPLAYERTURN) waits = 0;
		Card c = null;
		var all = GameHelper.allCards;
		if (host.Widgets.Any(w => w.text == "Produce resources")) {
			host.Set(host.Widgets.First(w => w.kind == "slider").index, 1);
			host.Click(host.Widgets.First(w => w.text == "OK").index);
			note("produce 1");
			return;
		}
		if (TurnHelper.chooseInitiative == Turn.FIRSTPLAYERTURN) { c = pick(all.Where(x => x.canBeChoosen)); if (c != null) note("choose " + c.name + "#" + c.cardID); }
		else if (TurnHelper.targetInitiative == Turn.FIRSTPLAYERTURN) { c = pick(all.Where(x => x.canBeTargeted)); if (c != null) note("target " + c.name + "#" + c.cardID + " among " + string.Join(",", all.Where(x => x.canBeTargeted).Select(x => x.name + "#" + x.cardID))); }
		else if (TurnHelper.triggerInitiative == Turn.FIRSTPLAYERTURN) { c = pick(all.Where(x => x.canBeTriggered)); if (c != null) note("trigger " + c.name + "#" + c.cardID); }
		if (c != null) { mouse(c); return; }
		if (TurnHelper.initiative == Turn.FIRSTPLAYERTURN) {
			var sel = all.Where(x => x.canBeSelected).ToList();
			Func<Card, string> key = x => x.name + "#" + x.cardID + "/" + TurnHelper.phase + TurnHelper.combatStep + TurnHelper.turnsPlayed;
			var pref = sel.Where(x => focus.Contains(x.name) && (!used.ContainsKey(key(x)) || used[key(x)] < 3)).ToList();
			if (pref.Count > 0) c = pref[rnd.Next(pref.Count)];
			else {
				var battles = sel.Where(x => x.applicableActionsPlayer1.Count > 0 && you.actions[x.applicableActionsPlayer1[0]] is BattleAction && (!used.ContainsKey(key(x)))).ToList();
				if (battles.Count > 0 && TurnHelper.turnsPlayed < 2) c = battles[rnd.Next(battles.Count)];
			}
			if (c != null) {
				used[key(c)] = used.ContainsKey(key(c)) ? used[key(c)] + 1 : 1;
				if (c.activableAbilitiesPlayer1.Count > 0 && (c.applicableActionsPlayer1.Count == 0 || rnd.Next(2) == 0)) {
					ActivatedAbility aa = c.getActivatedAbility(c.activableAbilitiesPlayer1[rnd.Next(c.activableAbilitiesPlayer1.Count)]);
					note("activate " + c.name + "#" + c.cardID + " ability " + c.activatedAbilities.IndexOf(aa));
					you.activateAbilityAction.setAbility(aa);
					you.activateAbilityAction.perform(c);
					host.Settle();
				} else if (c.applicableActionsPlayer1.Count > 0) {
					note("select " + c.name + "#" + c.cardID + " " + you.actions[c.applicableActionsPlayer1[0]].name);
					mouse(c);
				} else { note("selectable without action " + c.name); host.Key("tab"); }
				return;
			}
			note("pass");
			host.Key("tab");
			return;
		}
		host.Wait(0.25f);
		if (++waits % 12 == 0) note("WAITING init " + TurnHelper.initiative + " trig " + TurnHelper.triggerInitiative + " target " + TurnHelper.targetInitiative + " choose " + TurnHelper.chooseInitiative + " discard " + TurnHelper.discardInitiative + " stack " + string.Join(",", you.stack.actions.Select(a => a.name + ":" + (a.source == null ? "" : a.source.name))) + " aiWaitTarget " + (ai.actionWaitingForTarget == null ? "-" : ai.actionWaitingForTarget.name) + " aiWaitChoose " + (ai.actionWaitingForChoosing == null ? "-" : ai.actionWaitingForChoosing.name) + " aiTriggers " + ai.triggersLeft + "/" + ai.obligatoryTriggersLeft + " youTriggers " + you.triggersLeft + " aiLose " + ai.loseEnergyAction.energyToLose + " youLose " + you.loseEnergyAction.energyToLose + " updated " + TurnHelper.updated);
	}
	int waits;
	Card pick(IEnumerable<Card> cs) { var l = cs.ToList(); return l.Count == 0 ? null : l[rnd.Next(l.Count)]; }

	void run(string card, int seed)
	{
		rnd = new System.Random(seed);
		Engine.log = s => { if (!s.Contains("not considered") && !s.StartsWith("TurnHelper")) note("LOG " + s.Split('\n').Take(14).Aggregate((a, b) => a + " / " + b.Trim())); };
		UnityEngine.Random.seed = 3;
		host.Mouse("Training");
		for (int i = 0; i < 80 && !(table != null && you.hand.Count() == 8 && ai.hand.Count() == 8); i++) host.Wait(0.25f);
		// the board
		var hand = new List<Card> { make(you, card), make(you, card), make(you, "ValeRider") };
		var aiHand = new List<Card> { make(ai, card) };
		string[] mine = { "Musketeer@GroundCenterFlank", "RustyBlunderbuss>0", "FireSalamander@GroundCenterFlank", "MiningAutomaton@GroundCenterFlank", "HermitShaman@GroundCenterFlank",
			"Caporal@GroundLeftFlank", "LizardSwarm@GroundLeftFlank", "MercenaryBrawler@GroundLeftFlank", "FirstLineAutomaton@GroundRightFlank", "Farmer@GroundRightFlank",
			"KuotheGuard@AirCenterFlank", "MercenaryCrew^10", "MagmaDragon@AirCenterFlank", "FireBlessing>12", "DragonFly@AirLeftFlank", "HaulerZeppelin@AirLeftFlank", "YoungEagle@AirRightFlank" };
		string[] theirs = { "ViperWarriors@GroundCenterFlank", "LongBow>0", "DinamoAutomaton@GroundCenterFlank", "Cacique@GroundCenterFlank",
			"HermitShaman@GroundLeftFlank", "Farmer@GroundLeftFlank", "ShockTroops@GroundLeftFlank", "DragonFly@AirCenterFlank", "BoardingHooks>7", "RaekarOffspring@AirCenterFlank",
			"Ornithopter@AirLeftFlank", "HenriGiffard^10", "Gryphon@AirLeftFlank", "DefendYourMasters" };
		foreach (var side in new[] { Tuple.Create(you, mine), Tuple.Create(ai, theirs) }) {
			SmartPlayer p = side.Item1;
			var made = side.Item2.Select(x => make(p, Regex.Match(x, "^[A-Za-z]+").Value)).ToList();
			host.Wait(0.05f);
			for (int i = 0; i < made.Count; i++) {
				string x = side.Item2[i];
				if (x.Contains("@")) inPlay(p, (Unit)made[i], x.Substring(x.IndexOf('@') + 1));
				else if (x.Contains(">")) attach(p, made[i], (Unit)made[int.Parse(x.Substring(x.IndexOf('>') + 1))]);
				else if (x.Contains("^")) aboard(p, (GroundUnit)made[i], (AirUnit)made[int.Parse(x.Substring(x.IndexOf('^') + 1))]);
				else { p.cardsInPlay.Add(made[i]); p.assets.Add(made[i]); made[i].isInPlay = true; }
			}
		}
		foreach (Card h in hand) you.hand.Add(h);
		foreach (Card h in aiHand) ai.hand.Add(h);
		for (int i = 0; i < 12; i++) { Card top = you.mainDeck.Top(); you.mainDeck.Remove(top); you.resourcePile.Add(top); }
		for (int i = 0; i < 12; i++) { Card top = ai.mainDeck.Top(); ai.mainDeck.Remove(top); ai.resourcePile.Add(top); }
		host.Wait(0.5f);
		note("start " + card + ": " + hand[0].text.Replace("\n", " | "));
		diff();
		var focus = new HashSet<string> { card };
		var used = new Dictionary<string, int>();
		int steps = 0;
		while (TurnHelper.turnsPlayed < 2 && !PlayerStats.gameOver && steps < 250 && waits < 24) {
			step(focus, used);
			diff();
			steps++;
		}
		note("END steps " + steps + " over " + PlayerStats.gameOver);
		Engine.log = s => Console.Error.WriteLine(s);
		File.WriteAllLines("/tmp/trace/" + card + ".log", log);
	}

	public static IEnumerable<object[]> Cards() { return (Environment.GetEnvironmentVariable("CARDS") ?? "FireBlessing").Split(',').Select(c => new object[] { c }); }
	[Theory]
	[MemberData(nameof(Cards))]
	public void Trace(string card) { if (Environment.GetEnvironmentVariable("CARDS") == null) return; Directory.CreateDirectory("/tmp/trace"); run(card, 1); }
}
