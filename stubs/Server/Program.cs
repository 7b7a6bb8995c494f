// Stand-in for the game's servers, which can't be had: the lobby chat server (Lidgren.Network), the Photon
// game server and the web server's scripts. One plain program that lets the game's own code run on this
// machine, on loopback; it knows nothing of the game's rules. Started by hand or by a test:
//   dotnet run --project stubs/Server [-- --chat PORT --rooms PORT --web PORT --news FILE --ranks FILE]
// Ports default to 14242 (chat), 5055 (rooms) and 8080 (web); 0 picks a free one. It prints where each
// service listens and what the web scripts record, and runs until `quit` on its standard input, or until it is
// stopped (Ctrl+C) when its input is closed (started in the background).
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		var server = new StandInServer();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			string value = args[i + 1];
			switch (args[i]) {
				case "--chat": server.chatPort = int.Parse(value); break;
				case "--rooms": server.roomsPort = int.Parse(value); break;
				case "--web": server.webPort = int.Parse(value); break;
				case "--news": server.web.news = File.ReadAllText(value); break;
				case "--ranks": server.web.loadRanks(File.ReadAllLines(value)); break;
				default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		server.web.log = Console.WriteLine;
		server.Start();
		Console.WriteLine("chat 127.0.0.1:" + server.chatPort);
		Console.WriteLine("rooms 127.0.0.1:" + server.roomsPort);
		Console.WriteLine("web 127.0.0.1:" + server.webPort);
		string line;
		while ((line = Console.ReadLine()) != null && line.Trim() != "quit") { }
		if (line == null) System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
		server.Stop();
		return 0;
	}
}

/// <summary>The three services together; a test may run it in its own process.</summary>
public class StandInServer
{
	public int chatPort = 14242, roomsPort = 5055, webPort = 8080;
	public readonly ChatServer chat = new ChatServer();
	public readonly RoomServer rooms = new RoomServer();
	public readonly WebServer web = new WebServer();

	public void Start()
	{
		chatPort = chat.Start(chatPort);
		roomsPort = rooms.Start(roomsPort);
		webPort = web.Start(webPort);
	}

	public void Stop()
	{
		chat.Stop();
		rooms.Stop();
		web.Stop();
	}
}
