// The scene registry: each scene's builder lives in its own file under Scenes/ and registers itself
// with a line like `static readonly bool menu = add("Menu", buildMenu);` in this partial class.
using System;
using System.Collections.Generic;

public static partial class Scenes
{
	/// <summary>The build order of the scenes: the position is the level index (Menu is level 0).</summary>
	public static readonly string[] levels = { "Menu", "TableScene", "DeckEditor", "Map", "Credits" };

	static Scenes() { }  // the registration lines of every part run before the first use

	static Dictionary<string, System.Action> _builders;
	public static Dictionary<string, System.Action> builders { get { return _builders ?? (_builders = new Dictionary<string, System.Action>()); } }

	static bool add(string name, System.Action build)
	{
		builders[name] = build;
		return true;
	}

	public static bool Has(string name) { return builders.ContainsKey(name); }

	/// <summary>Builds the objects of a scene; a scene without a builder is reported and nothing is built.</summary>
	public static bool Build(string name)
	{
		System.Action build;
		if (!builders.TryGetValue(name, out build)) {
			Console.WriteLine("scene " + name + " is not built yet");
			return false;
		}
		build();
		return true;
	}
}
