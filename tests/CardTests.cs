// The cards (issue 4): every card script made by its class name in a match, then the mechanisms the cards run on,
// each through real card classes on the table of a training match.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Turn = TurnHelper.Turn;
using Phase = TurnHelper.Phase;

public class CardTests : Game
{
	Table table { get { return (Table)UnityEngine.Object.FindObjectOfType(typeof(Table)); } }
	SmartPlayer you { get { return table.activePlayer; } }
	SmartPlayer ai { get { return table.opponent; } }

	void startTraining(int seed = 3)
	{
		UnityEngine.Random.seed = seed;
		Assert.True(host.Mouse("Training"));
		waitFor(() => table != null && you.hand.Count() == 8 && ai.hand.Count() == 8, 20);
	}
	void waitFor(Func<bool> done, float seconds)
	{
		for (float t = 0; !done() && t < seconds; t += 0.25f) host.Wait(0.25f);
		Assert.True(done());
	}

	static IEnumerable<string> allCards()
	{
		XmlReader reader = new XmlReader(((TextAsset)Resources.Load("rewards")).text);
		while (reader.Read())
			if (reader.isOpeningTag && reader.tagName == "script") yield return reader.content;
		foreach (string flank in new[] { "Ground", "Air" })
			foreach (string side in new[] { "Left", "Center", "Right" }) yield return flank + side + "Flank";
	}

	[Fact]
	public void EveryCardIsMadeByItsClassNameWithItsPrintedData()
	{
		startTraining();
		var made = new List<Card>();
		foreach (string script in allCards()) made.Add(you.createCard(script));
		host.Wait(0.1f);
		var wrong = new List<string>();
		foreach (Card c in made) {
			string w = "";
			if (c.GetComponents<MonoBehaviour>().All(m => m.GetType().Name != c.name)) w += " no script";
			if (c.type != Card.Type.LOCATION && string.IsNullOrEmpty(c.cardName)) w += " no name";
			if (c.type != Card.Type.LOCATION && string.IsNullOrEmpty(c.text)) w += " no text";
			Unit u = c as Unit;
			if (u != null && (u.force != u.printedForce || u.skill != u.printedSkill || u.armor != u.printedArmor)) w += " stats";
			if (w != "") wrong.Add(c.name + ":" + w + " [" + c.GetType().Name + "]");
		}
		Assert.Equal(130, made.Count);
		Assert.True(wrong.Count == 0, string.Join("\n", wrong));
	}
}
