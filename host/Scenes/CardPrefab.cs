// The prefabs the scenes that show cards instantiate (the deck editor, the table): the card and the zone.
using System;
using UnityEngine;

public static partial class Scenes
{
	static GameObject _cardPrefab;

	/// <summary>The card: TypeAuxCard and the card's sound on the root; the Front face (clicked; the texts printed on it
	/// are its children), the Back, the mark, the electric overlay, the effects Card.Init looks up, and the prefabs
	/// TypeAuxCard hands on (a unit's stats panel, the attachments zone, the unit icons). The script and the Card
	/// component are added to each copy by whoever makes the card.</summary>
	static GameObject cardPrefab()
	{
		if (_cardPrefab != null) return _cardPrefab;
		GameObject card = Engine.prefab("Card");
		Transform root = card.transform;
		card.AddComponent<AudioSource>();
		TypeAuxCard tac = (TypeAuxCard)assets(card.AddComponent<TypeAuxCard>());
		Transform front = part("Front", root, typeof(Renderer), typeof(Collider), typeof(Front)).transform;
		tac.nameText = printed("Name", front);
		tac.costText = part("Cost", front, typeof(TextMesh)).GetComponent<TextMesh>();
		tac.fateText = printed("Fate", front);
		tac.illusText = printed("Illustrator", front);
		tac.typeText = printed("Type", front);
		tac.abilityText = printed("Ability", front);
		tac.flavorText = printed("Flavor", front);
		tac.powerText = printed("Force", front);
		tac.tacticsText = printed("Skill", front);
		tac.defenseText = printed("Armor", front);
		tac.collectorText = printed("Collector", front);
		tac.draconianColorer = new CCTextMarkedColorer { name = "draconianColorer" };
		tac.technocratColorer = new CCTextMarkedColorer { name = "technocratColorer" };
		part("Back", root, typeof(Renderer), typeof(Collider), typeof(Back));
		part("CardMark", root, typeof(Renderer), typeof(CardMark));
		part("ElectricTexture", root, typeof(Renderer), typeof(ElectricTexture));
		part("InStackParticle", root, typeof(ParticleEmitter), typeof(ParticleRenderer), typeof(RotateAround));
		part("Halo", root, typeof(ParticleEmitter), typeof(ParticleRenderer));
		foreach (string effect in new[] { "Blue Rune", "Red Rune", "Warp Blast", "Energy Ring" }) part(effect, root, typeof(ParticleEmitter));

		tac.StatsPanel = part("UnitStats", null, typeof(TextMesh), typeof(UnitStats));
		tac.zonePrefab = zonePrefab().GetComponent<Zone>();
		GameObject icon = part("DynamicIcon", null, typeof(Renderer), typeof(DynamicIcon));
		tac.dinamycIconPrefab = icon.GetComponent<DynamicIcon>();
		tac.dinamycIconPrefab.text = printed("Number", icon.transform);
		return _cardPrefab = card;
	}

	/// <summary>A row of cards (the attachments of a card, the table's rows).</summary>
	static GameObject zonePrefab()
	{
		return part("Zone", null, typeof(Zone));
	}

	// A child of a prefab (a prefab of its own without a parent) with these components.
	static GameObject part(string name, Transform parent, params Type[] components)
	{
		GameObject go = Engine.prefab(name, parent);
		foreach (Type t in components) assets(go.AddComponent(t));
		return go;
	}

	static CCText printed(string name, Transform parent)
	{
		return part(name, parent, typeof(CCText)).GetComponent<CCText>();
	}
}
