// The cards on the table: `look` tells the texts printed on the face of the card the player zooms in on (hover a
// card, then Z), as he reads them there; the ability bars of its activated abilities are the images
// "abilityTexture" among the widgets, and `mouse N` on one of them activates that ability.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
	static void cardTexts()
	{
		System.Func<GameObject, string> described = Engine.describe;
		Engine.describe = go => {
			string s = described == null ? null : described(go);
			Card card = go.GetComponent<Card>();
			if (card == null || card.front == null || !card.front.zoomed) return s;
			string[] texts = card.front.GetComponentsInChildren<CCText>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
			return s + " zoomed: \"" + string.Join(" | ", texts).Replace("\n", " ") + "\"";
		};
	}
}
