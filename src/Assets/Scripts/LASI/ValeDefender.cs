/*
 * Defines the Vale Defender air unit, whose ongoing ability gives it Force +2 and Skill +1 while
 * the player's pool holds fewer than 9 tokens.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class ValeDefender : MonoBehaviour
{
	private AirUnit airUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;

	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>{Card.Label.NATIVE, Card.Label.EAGLE};
		airUnit.text = "Capacity.\nWhile you have fewer than 9 tokens in your pool, this unit is Force +2 and Skill +1.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 3;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.ASSAULT, Card.Info.AIR, Card.Info.TRANSFER};
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Vale Defender";
		airUnit.illustrator = "Tom Brandt";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 42;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
	}

	private class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// The modifiers are applied to the source card, the unit carrying this ability.
			AirUnit unit = (AirUnit)source;
			// Example: with 8 pool tokens, the printed Force 3 and Skill 1 gain +2 and +1 through
			// two stat modifiers tagged with the player's seat. At 9 or more tokens, no modifier
			// is added.
			if (player.getTotalPoolToken() < 9)
			{
				unit.addStatModifier(2, Card.StatModifierType.UNIT_FORCE, player.firstPlayer);
				unit.addStatModifier(1, Card.StatModifierType.UNIT_SKILL, player.firstPlayer);
			}
			return true;
		}
	}
}
