// The cards on the table: `look` tells where a gear or a weapon is attached when the table's own places don't say (a gear
// on an area, a weapon on a unit aboard), and the texts printed on the face of the card the player zooms in on (hover
// a card, then Z), as he reads them there; the ability bars of its activated abilities are the images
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
			if (card == null) return s;
			Card on = card is Gear ? ((Gear)card).attachedTo : card is Weapon ? ((Weapon)card).attachedTo : null;
			if (s != null && on != null) s = s.Replace(" table,", " on " + on.name + ",");
			if (card.front == null || !card.front.zoomed) return s;
			string[] texts = card.front.GetComponentsInChildren<CCText>().Select(t => t.Text).Where(t => !string.IsNullOrEmpty(t)).ToArray();
			return s + " zoomed: \"" + string.Join(" | ", texts).Replace("\n", " ") + "\"";
		};
	}
}
