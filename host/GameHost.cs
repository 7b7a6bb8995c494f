// The host's API: the settings, and the console commands as methods (used by Program.cs and by the tests).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class GameHost
{
	/// <summary>The player's name (env DW_PLAYER); scene builders hand it to the login.</summary>
	public static string PlayerName = "Player";

	/// <summary>Settings: the data folder (env DW_DATA), the game's Resources folder, the player name
	/// (env DW_PLAYER) and where the game's web hosts go (env DW_WEB_HOST: "host:port" for all, or "name=host:port,..."),
	/// the lobby chat's server (env DW_CHAT_HOST, "host:port") and the Photon game server (env DW_PHOTON_HOST, "host:port";
	/// unset: the rooms are kept in this program).</summary>
	public GameHost(string dataPath = null, string resourcesRoot = null, string playerName = null, string webHost = null,
		string chatHost = null, string photonHost = null)
	{
		Engine.reset();
		string home = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		Application.persistentDataPath = dataPath ?? Environment.GetEnvironmentVariable("DW_DATA") ?? Path.Combine(home, "DraconianWars");
		Directory.CreateDirectory(Application.persistentDataPath);
		Screen.restore();
		string src = FindSource();
		UnityEngine.Resources.root = resourcesRoot ?? Path.Combine(src ?? ".", "Assets", "Resources");
		Application.dataPath = Path.Combine(src ?? ".", "Assets");
		PlayerName = playerName ?? Environment.GetEnvironmentVariable("DW_PLAYER") ?? "Player";
		WWW.hostMap.Clear();
		foreach (string entry in (webHost ?? Environment.GetEnvironmentVariable("DW_WEB_HOST") ?? "127.0.0.1:8080").Split(',')) {
			int eq = entry.IndexOf('=');
			if (eq < 0) WWW.hostMap["*"] = entry.Trim();
			else WWW.hostMap[entry.Substring(0, eq).Trim()] = entry.Substring(eq + 1).Trim();
		}
		Lidgren.Network.NetClient.hostMap.Clear();
		Lidgren.Network.NetClient.hostMap["*"] = chatHost ?? Environment.GetEnvironmentVariable("DW_CHAT_HOST") ?? "127.0.0.1:14242";
		PhotonNetwork.serverAddress = photonHost ?? Environment.GetEnvironmentVariable("DW_PHOTON_HOST");
		Engine.levels = Scenes.levels.ToList();
		Engine.findScene = name => {
			if (Scenes.Has(name)) return () => Scenes.Build(name);
			Console.WriteLine("scene " + name + " is not built yet");
			return null;
		};
	}

	/// <summary>The project's src folder, searched upwards from the program and the working folder.</summary>
	public static string FindSource([System.Runtime.CompilerServices.CallerFilePath] string here = "")
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory(), Path.GetDirectoryName(here) })
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				if (Directory.Exists(Path.Combine(d.FullName, "src", "Assets", "Resources"))) return Path.Combine(d.FullName, "src");
		return null;
	}

	public List<Widget> Widgets { get { return GUI.widgets; } }
	public List<string> Objects() { return Engine.look(); }
	public bool Quit { get { return Engine.quit; } }

	public void LoadScene(string name) { Application.LoadLevel(name); Settle(); }
	public void Settle() { Engine.settle(); }
	public void Wait(float seconds) { Engine.wait(seconds); Settle(); }

	Widget find(string what, params string[] kinds)
	{
		int n;
		if (int.TryParse(what, out n)) return Widgets.FirstOrDefault(w => w.index == n);
		var candidates = Widgets.Where(w => kinds.Contains(w.kind)).ToList();
		return candidates.FirstOrDefault(w => string.Equals(w.text, what, StringComparison.OrdinalIgnoreCase))
			?? candidates.FirstOrDefault(w => w.text.IndexOf(what, StringComparison.OrdinalIgnoreCase) >= 0);
	}
	bool give(string what, string value, params string[] kinds)
	{
		Widget w = find(what, kinds);
		if (w == null || !kinds.Contains(w.kind)) return false;
		Engine.input(w.index, value);
		Engine.frame();
		Settle();
		return true;
	}

	/// <summary>Clicks a button (or flips a toggle) by its number or its text.</summary>
	public bool Click(string what) { return give(what, "", "button", "toggle"); }
	public bool Click(int n) { return Click(n.ToString()); }
	/// <summary>Types text into a text field.</summary>
	public bool Type(int n, string text) { return give(n.ToString(), text ?? "", "field"); }
	/// <summary>Sets a slider's value.</summary>
	public bool Set(int n, float value) { return give(n.ToString(), value.ToString(CultureInfo.InvariantCulture), "slider"); }
	/// <summary>Presses a key (down one frame, up the next).</summary>
	public bool Key(string name) { return keyed(name, Input.press); }
	public bool Hold(string name) { return keyed(name, Input.hold); }
	public bool Release(string name) { return keyed(name, Input.release); }
	bool keyed(string name, System.Action<KeyCode> act)
	{
		KeyCode k = Input.keyCode(name);
		if (k == KeyCode.None) return false;
		act(k);
		Settle();
		return true;
	}
	/// <summary>Rests the mouse on a scene object (OnMouseOver each frame), e.g. a card to zoom in on with Z.</summary>
	public bool Hover(string objectName)
	{
		if (!Engine.hover(objectName)) return false;
		Settle();
		return true;
	}
	/// <summary>Clicks a scene object by name (OnMouseUp, as Unity does for the collider under the mouse).</summary>
	public bool Mouse(string objectName)
	{
		if (!Engine.mouse(objectName)) return false;
		Settle();
		return true;
	}

	/// <summary>Runs one console command; returns false for `quit`. Output goes to the writer.</summary>
	public bool Execute(string line, TextWriter output)
	{
		line = (line ?? "").Trim();
		if (line.Length == 0) return true;
		int sp = line.IndexOf(' ');
		string cmd = (sp < 0 ? line : line.Substring(0, sp)).ToLowerInvariant(), rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		string before = string.Join("\n", Widgets);
		string arg2 = rest.IndexOf(' ') < 0 ? "" : rest.Substring(rest.IndexOf(' ') + 1);
		string arg1 = rest.IndexOf(' ') < 0 ? rest : rest.Substring(0, rest.IndexOf(' '));
		int n;
		float f;
		bool ok = true;
		switch (cmd) {
			case "quit": return false;
			case "click": ok = Click(rest); break;
			case "type": ok = int.TryParse(arg1, out n) && Type(n, arg2); break;
			case "set": ok = int.TryParse(arg1, out n) && float.TryParse(arg2, NumberStyles.Float, CultureInfo.InvariantCulture, out f) && Set(n, f); break;
			case "key": ok = Key(rest); break;
			case "hold": ok = Hold(rest); break;
			case "release": ok = Release(rest); break;
			case "mouse": ok = Mouse(rest); break;
			case "hover": ok = Hover(rest); break;
			case "wait": ok = float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out f); if (ok) Wait(f); break;
			case "look":
				foreach (string o in Objects()) output.WriteLine(o);
				return !Quit;
			default:
				output.WriteLine("commands: click N|TEXT, type N TEXT, set N VALUE, key NAME, hold NAME, release NAME, mouse OBJECT, hover OBJECT, wait SECONDS, look, quit");
				return true;
		}
		if (!ok) output.WriteLine("cannot " + line);
		if (string.Join("\n", Widgets) != before) PrintWidgets(output);
		else output.WriteLine("(no change)");
		return !Quit;
	}

	public void PrintWidgets(TextWriter output)
	{
		output.WriteLine("--- " + Application.loadedLevelName + " ---");
		foreach (Widget w in Widgets) output.WriteLine(w);
	}
}
