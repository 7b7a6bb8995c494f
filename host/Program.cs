// The start: the console program that plays the Unity player's part. It opens the scene "Menu",
// prints the screen's widgets, then reads commands from standard input (see the README).
using System;

public static class Program
{
	public static int Main(string[] args)
	{
		var host = new GameHost();
		host.LoadScene("Menu");
		host.PrintWidgets(Console.Out);
		string line;
		while (!host.Quit && (line = Console.ReadLine()) != null)
			if (!host.Execute(line, Console.Out)) break;
		UnityEngine.Engine.shutdown();
		return 0;
	}
}
