// The multiplayer jobs and the web: this game runs in the test's process against the stand-in server
// (stubs/Server, also in-process); the other player is a scripted chat client or a second game (the host
// program, driven through its console).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Lidgren.Network;
using UnityEngine;
using Xunit;

public class MultiplayerTests : IDisposable
{
	/// <summary>
	/// Ports are never hard-coded: every host string below is built from the server's port fields
	/// after Start, in start() and in OtherGame.
	/// </summary>
	readonly StandInServer server = new StandInServer { chatPort = 0, roomsPort = 0, webPort = 0 };
	/// <summary>
	/// Every data folder handed out is kept here so Dispose can delete it.
	/// </summary>
	readonly List<string> folders = new List<string>();
	GameHost host;
	OtherGame other;

	public MultiplayerTests() { server.Start(); }

	/// <summary>The project's folder (where the game's sources and Resources are).</summary>
	public static string root([CallerFilePath] string file = "") { return Path.GetDirectoryName(Path.GetDirectoryName(file)); }

	string folder()
	{
		// Format "N" gives 32 hex digits with no dashes. Each game gets its own folder, so this
		// game and the other one never share player data.
		string f = Path.Combine(Path.GetTempPath(), "dw-mp-" + Guid.NewGuid().ToString("N"));
		folders.Add(f);
		return f;
	}

	void start(string webHost = null)
	{
		// These statics outlive a test in this process. Without resetting them, the previous
		// test's menu place, game type or opponent would carry over.
		MenuHelper.firstExecution = true;
		MenuHelper.menuDestination = MenuHelper.MenuDestination.MAIN_MENU;
		MenuHelper.menuEnabled = true;
		GameHelper.gameType = GameHelper.GameType.NONE;
		GameHelper.Reset();
		UserData.otherPlayerUserName = UserData.otherPlayerDeckContent = string.Empty;
		host = new GameHost(dataPath: folder(), resourcesRoot: Path.Combine(root(), "src", "Assets", "Resources"), playerName: "Tester", webHost: webHost ?? "127.0.0.1:" + server.webPort,
			chatHost: "127.0.0.1:" + server.chatPort, photonHost: "127.0.0.1:" + server.roomsPort);
		host.LoadScene("Menu");
	}

	bool shows(string text) { return host.Widgets.Any(w => w.text == text); }
	/// <summary>
	/// First throws when no button has that text. Click must also report the click as taken.
	/// </summary>
	void click(string text) { Widget w = host.Widgets.First(x => x.kind == "button" && x.text == text); Assert.True(host.Click(w.index)); }

	// Lets this game (and the other one) run, in real time too, until the condition holds.
	void until(Func<bool> condition, string what)
	{
		// the condition is looked at only after a pause, never right after the other game was sent a wait
		for (DateTime end = DateTime.UtcNow.AddSeconds(30); !condition(); Engine.wait(0.1f)) {
			// On timeout the message carries this game's widgets and the last of the other game's
			// output.
			Assert.True(DateTime.UtcNow < end, "waited for " + what + "\n" + string.Join("\n", host.Widgets) + (other == null ? "" : "\nother:\n" + other.tail()));
			// The other game advances only while it runs a command. Sending it a short wait plus
			// an ack keeps it busy, and `idle` stays false until that wait is answered.
			if (other != null && other.idle) {
				other.send("wait 0.1");
				other.ack();
			}
			// Gives the other process and the network real time between checks.
			Thread.Sleep(30);
		}
	}

	[Fact]
	public void LobbyShowsThePlayersRelaysTheChatAndBackLeavesIt()
	{
		start();
		var received = new List<string>();
		var bob = new NetClient(new NetPeerConfiguration("chat"));
		bob.Start();
		NetOutgoingMessage hail = bob.CreateMessage();
		// The lobby is expected to list both the name and the number this hail carries.
		hail.Write("*Bob*1200*");
		bob.Connect("127.0.0.1", server.chatPort, hail);
		Func<string, bool> bobGot = text => {
			// Each call drains every pending message but records only Data ones, as "int text".
			// Status messages are dropped, and earlier lines stay in `received` until cleared.
			for (NetIncomingMessage m; (m = bob.ReadMessage()) != null;)
				if (m.MessageType == NetIncomingMessageType.Data) received.Add(m.ReadInt32() + " " + m.ReadString());
			return received.Any(r => r.Contains(text));
		};

		click("Multiplayer");
		until(() => shows("Bob") && shows("1200"), "Bob in the player list");
		Assert.True(bobGot("<name>Tester</name>"));

		NetOutgoingMessage line = bob.CreateMessage();
		// The leading int is the number the received lines start with, as in "1 Tester: hello
		// Bob".
		line.Write(1);
		line.Write("hi there");
		bob.SendMessage(line, NetDeliveryMethod.ReliableOrdered);
		until(() => shows("Bob: hi there"), "Bob's line");

		host.Type(host.Widgets.First(w => w.kind == "field").index, "hello Bob");
		click("Send");
		until(() => bobGot("1 Tester: hello Bob") && shows("Tester: hello Bob"), "the line at Bob's and here");

		// Only messages that arrive after Back count for the leave check.
		received.Clear();
		click("Back");
		until(() => bobGot("Tester left the lobby"), "Tester leaving");
		// Leaving the lobby also disconnects this game's own chat client.
		Assert.Equal(NetConnectionStatus.Disconnected, ChatClient.s_client.ConnectionStatus);
		bob.Disconnect("bye");
	}

	[Fact]
	public void ChallengeIsCancelledDeclinedThenAcceptedAndBothLoadTheMultiplayerTable()
	{
		start();
		other = new OtherGame("Bob", folder(), server);
		click("Multiplayer");
		other.send("click Multiplayer");
		until(() => shows("Bob"), "Bob in the player list");

		// Cancel, Decline, Accept
		other.skip();
		click("Challenge");
		until(() => other.shows("Tester challenges you!"), "the challenge at Bob's");
		click("Cancel");
		until(() => other.shows("Tester canceled the challenge"), "the cancel at Bob's");
		// Challenge comes back only after the cancel has gone through, and it must exist before it
		// is clicked again.
		until(() => shows("Challenge"), "the challenge button again");
		other.skip();
		click("Challenge");
		until(() => other.shows("Tester challenges you!"), "the second challenge");
		other.send("click Decline");
		until(() => shows("Bob declined your challenge"), "Bob's decline");
		other.skip();
		click("Challenge");
		until(() => other.shows("Tester challenges you!"), "the third challenge");
		other.send("click Accept");
		until(() => Application.loadedLevelName == "TableScene", "the table here");
		until(() => other.shows("--- TableScene ---"), "the table at Bob's");

		Assert.Equal(GameHelper.GameType.MULTIPLAYER, GameHelper.gameType);
		// The challenger becomes the room's master.
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.True(UserData.rankedMatch);
		Assert.Equal("Bob", UserData.otherPlayerUserName);
		Assert.Contains("<script>", UserData.otherPlayerDeckContent);
		Assert.NotNull(UserData.otherPlayerAvatarTexture);
	}

	// the room's master cannot read the opponent's rank (its web requests are refused): the match starts all the same
	[Fact]
	public void TheMatchStartsWhenTheOpponentsRankCannotBeRead()
	{
		// Port 9 on the loopback is expected to refuse the connection, so only this game, the
		// master, fails its web requests.
		start(webHost: "127.0.0.1:9");
		other = new OtherGame("Bob", folder(), server);
		click("Multiplayer");
		other.send("click Multiplayer");
		until(() => shows("Bob"), "Bob in the player list");
		other.skip();
		click("Challenge");
		until(() => other.shows("Tester challenges you!"), "the challenge at Bob's");
		other.send("click Accept");
		until(() => Application.loadedLevelName == "TableScene", "the table here");
		until(() => other.shows("--- TableScene ---"), "the table at Bob's");
	}

	/// <summary>
	/// Looked up on every read: this is null until TableScene is loaded.
	/// </summary>
	Table table { get { return (Table)UnityEngine.Object.FindObjectOfType(typeof(Table)); } }

	// Both enter the lobby, the other game challenges, this one accepts: this is the room's client
	void matchAsClientOf(string master)
	{
		start();
		other = new OtherGame(master, folder(), server);
		click("Multiplayer");
		other.send("click Multiplayer");
		// The other game can challenge only once it lists Tester, so both lobbies must be filled
		// first.
		until(() => shows(master) && other.shows("\"Tester\" (BoldText)"), "both in the lobby");
		other.send("click Challenge");
		until(() => shows(master + " challenges you!"), "the challenge");
		click("Accept");
		// Eight cards in each hand means the deal is done on this side.
		until(() => table != null && table.activePlayer.hand.Count() == 8 && table.opponent.hand.Count() == 8, "the hands dealt here");
		Assert.True(PhotonNetwork.room != null && !PhotonNetwork.isMasterClient);
	}

	// The master's last "TurnHelper: Phase: P / Turn:T / Initiative:I" log line, as this client's screen tells it
	static string flip(string turn) { return turn == "FIRSTPLAYERTURN" ? "SECONDPLAYERTURN" : turn == "SECONDPLAYERTURN" ? "FIRSTPLAYERTURN" : turn; }
	/// <summary>
	/// This is false until the master has logged at least one turn line. Phase is compared as is;
	/// turn and initiative are flipped to this client's side.
	/// </summary>
	bool sameTurnAsMaster()
	{
		// Only the most recent line counts, since the whole output is searched.
		Match m = Regex.Matches(other.all(), @"TurnHelper: Phase: (\w+) / Turn:(\w+) / Initiative:(\w+)").Cast<Match>().LastOrDefault();
		return m != null && TurnHelper.phase.ToString() == m.Groups[1].Value && TurnHelper.turn.ToString() == flip(m.Groups[2].Value)
			&& TurnHelper.initiative.ToString() == flip(m.Groups[3].Value);
	}

	// The master's `look`: the ids of the cards it shows with that place
	List<int> masterSees(string place)
	{
		// Commands still queued would print into the output read below.
		until(() => other.idle, "the master's commands done");
		// Skipping here means since() holds only this look's output.
		other.skip();
		other.send("look");
		other.ack();
		until(() => other.idle, "the master's look");
		// Distinct stops one card printed twice from being counted twice.
		return Regex.Matches(other.since(), @"\[" + place + @", id (\d+)").Cast<Match>().Select(x => int.Parse(x.Groups[1].Value)).Distinct().ToList();
	}

	[Fact]
	public void ClientSeesTheMastersTableKeepsItsTurnAndPlaysByClicking()
	{
		matchAsClientOf("Alice");
		// the same cards in the same hands (the master's first player is Alice)
		List<int> alice = table.activePlayer.hand.Select(c => c.cardID).OrderBy(i => i).ToList();
		List<int> mine = table.opponent.hand.Select(c => c.cardID).OrderBy(i => i).ToList();
		// The master's "you hand" is Alice's, which is this screen's activePlayer.
		Assert.Equal(masterSees("you hand").OrderBy(i => i), alice);
		Assert.Equal(masterSees("opponent hand").OrderBy(i => i), mine);

		// this player's summon phase (the turns go on as the master logs them): produce, then pick a card and its
		// location; Alice lets it resolve
		Card unit = null;
		bool nothing = false;   // this player had the initiative at the last look and nothing to summon: he passes
		until(() => {
			// The resource window would otherwise block the summon.
			if (shows("Produce resources")) click("OK");
			// Commands go to the master only when it is idle, so they never pile up.
			if (other.idle) {
				other.send("click OK");
				other.send("mouse PassButton");
			}
			unit = table.opponent.hand.FirstOrDefault(c => c.canBeSelected);
			// FIRSTPLAYERTURN here is the master's SECONDPLAYERTURN, so this is this player's own
			// summon phase.
			if (sameTurnAsMaster() && TurnHelper.phase == TurnHelper.Phase.SUMMONPHASE && TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && unit != null) return true;
			if (nothing && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN) host.Mouse("PassButton");
			// Recorded for the next check, so a pass needs initiative seen twice in a row.
			nothing = TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN;
			return false;
		}, "a card to summon");
		Assert.True(host.Mouse(label(unit)));
		Card place = null;
		until(() => (place = table.locations.FirstOrDefault(l => l.canBeTargeted)) != null, "a place to summon to");
		Assert.True(host.Mouse(label(place)));
		// The master passes so the summon can resolve. On the shared table this client's units are
		// player 2's.
		until(() => { if (other.idle) other.send("mouse PassButton"); return ((Location)place).unitsHerePlayer2.Contains(unit); }, "the unit at its place");
		// The master sees the same unit as its opponent's.
		Assert.Contains(unit.cardID, masterSees("opponent at " + place.name));
		until(sameTurnAsMaster, "the same turn again");
	}

	[Fact]
	public void MatchEndsForBothWithTheResults()
	{
		start();
		other = new OtherGame("Bob", folder(), server);
		click("Multiplayer");
		other.send("click Multiplayer");
		until(() => shows("Bob") && other.shows("\"Tester\" (BoldText)"), "both in the lobby");
		click("Challenge");
		until(() => other.shows("Tester challenges you!"), "the challenge");
		other.send("click Accept");
		until(() => table != null && table.activePlayer.hand.Count() == 8 && table.opponent.hand.Count() == 8, "the hands dealt");
		// The challenger, this game, is the master here.
		Assert.True(PhotonNetwork.isMasterClient);

		// the rules end the match here: Bob concedes (as when he leaves the room)
		table.opponent.gameConceded = true;
		until(() => shows("You Win!"), "the results here");
		until(() => other.shows("Tester Wins!"), "the results at Bob's");
		// Showing the results also leaves the room.
		Assert.Null(PhotonNetwork.room);
	}

	string label(Card card)
	{
		// The id must be followed by a space or ']', so id 12 never matches a line for id 123.
		string line = host.Objects().First(l => Regex.IsMatch(l, ", id " + card.cardID + "[ \\]]"));
		// The name `look` uses is everything before " at (".
		return line.Substring(0, line.IndexOf(" at ("));
	}

	[Fact]
	public void MainMenuShowsTheLastNewsItem()
	{
		// Two items are given; only the last one is expected on the menu.
		server.web.news = "<new><text>Old news</text><date>2013-01-01</date><link></link><image></image></new>"
			+ "<new><text>Season two begins</text><date>2013-02-01</date><link>http://www.draconianwars.example/</link><image></image></new>";
		start();
		until(() => shows("Season two begins"), "the news");
		Assert.False(shows("Old news"));
	}

	[Fact]
	public void FinishingATutorialPostsItsCompletion()
	{
		start();
		click("Single Player");
		// The tutorial card's button is the last window button before its label.
		host.Click(host.Widgets.Last(w => w.kind == "button" && w.style == "WindowButton" && w.index < host.Widgets.First(x => x.text == "TUTORIAL").index).index);
		click("Basic tutorial");
		until(() => shows("Welcome to Draconian Wars"), "the tutorial's first window");
		// on to its last window, whose OK ends it
		BasicTutorial tutorial = (BasicTutorial)UnityEngine.Object.FindObjectOfType(typeof(BasicTutorial));
		tutorial.actualWindow = 21;
		until(() => shows("OK") && !shows("Welcome to Draconian Wars"), "the last window");
		click("OK");
		// The record is "tutorial done: <userID> <tutorial name>".
		until(() => server.web.records.Contains("tutorial done: " + UserData.userID + " Basic Tutorial"), "the record");
		Assert.Equal("Menu", Application.loadedLevelName);
		// Left on, the flag would start the tutorial in a later test.
		BasicTutorial.tutorialEnabled = false;
	}

	public void Dispose()
	{
		// The other game is closed first, while the server it talks to is still up.
		if (other != null) other.Dispose();
		if (ChatClient.s_client != null) ChatClient.s_client.Disconnect("test over");
		PhotonNetwork.Disconnect();
		// Queue and sending are switched back on so a later test doesn't start with them off.
		PhotonNetwork.isMessageQueueRunning = true;
		PhotonNetwork.SetSendingEnabled(0, true);
		Engine.reset();
		server.Stop();
		// A folder still in use is left behind instead of failing the test.
		foreach (string f in folders) try { Directory.Delete(f, true); } catch (IOException) { }
	}
}

/// <summary>A second game: the host program in its own process, with its own player and data folder, reading console commands.</summary>
class OtherGame : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();
	int mark;

	public OtherGame(string player, string data, StandInServer server)
	{
		// The game's assembly is expected next to the one holding GameHost.
		string dll = Path.Combine(Path.GetDirectoryName(typeof(GameHost).Assembly.Location), "DraconianWars.dll");
		// DOTNET_HOST_PATH, when set by the dotnet tooling, names the running host. Otherwise
		// "dotnet" is taken from PATH.
		var info = new ProcessStartInfo(Environment.GetEnvironmentVariable("DOTNET_HOST_PATH") ?? "dotnet", "\"" + dll + "\"") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			WorkingDirectory = MultiplayerTests.root()
		};
		info.Environment["DW_DATA"] = data;
		info.Environment["DW_PLAYER"] = player;
		info.Environment["DW_WEB_HOST"] = "127.0.0.1:" + server.webPort;
		info.Environment["DW_CHAT_HOST"] = "127.0.0.1:" + server.chatPort;
		info.Environment["DW_PHOTON_HOST"] = "127.0.0.1:" + server.roomsPort;
		process = Process.Start(info);
		// Both streams go to one buffer under one lock, in arrival order. A null Data marks a
		// stream's end.
		process.OutputDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		process.ErrorDataReceived += (s, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
		// Reading starts only after both handlers are attached, so no early line is missed.
		process.BeginOutputReadLine();
		process.BeginErrorReadLine();
	}

	/// <summary>
	/// How many "?" were sent. Each one is answered by one "commands:" line.
	/// </summary>
	int acks;
	/// <summary>
	/// Commands sent after the process has exited are dropped.
	/// </summary>
	public void send(string command) { if (!process.HasExited) process.StandardInput.WriteLine(command); }
	/// <summary>Asks for an answer (an unknown command prints the list of commands) to know when the game has done what it was sent.</summary>
	public void ack() { acks++; send("?"); }
	/// <summary>
	/// Multiline makes ^ match at every line start. For example, three acks sent and two lists
	/// printed means not idle.
	/// </summary>
	public bool idle { get { lock (output) return Regex.Matches(output.ToString(), "^commands:", RegexOptions.Multiline).Count >= acks; } }

	/// <summary>Whether the game printed the text since it was last found (a widget's text, a scene title).</summary>
	public bool shows(string text)
	{
		lock (output) {
			// Ordinal search from the mark, so culture rules never affect a match.
			int at = output.ToString().IndexOf(text, mark, StringComparison.Ordinal);
			if (at < 0) return false;
			// The mark moves past the match: the same text is found again only if it is printed
			// again.
			mark = at + text.Length;
			return true;
		}
	}

	public string all() { lock (output) return output.ToString(); }
	public string since() { lock (output) return output.ToString(mark, output.Length - mark); }

	/// <summary>
	/// The last 3000 characters at most. A 5000-long buffer gives 2000..4999; a 1000-long one gives
	/// all of it.
	/// </summary>
	public string tail() { lock (output) return output.ToString(Math.Max(0, output.Length - 3000), Math.Min(3000, output.Length)); }

	/// <summary>What the game printed so far is not looked at again.</summary>
	public void skip() { lock (output) mark = output.Length; }

	public void Dispose()
	{
		send("quit");
		// The game gets 5 s to quit on its own before it is killed.
		if (!process.WaitForExit(5000)) process.Kill();
		process.Dispose();
	}
}
