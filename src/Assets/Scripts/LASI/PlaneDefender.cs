/*
 * Defines the Plane Defender air unit, filling its AirUnit component with printed stats and an
 * ongoing ability. While the player's pool holds fewer than 9 tokens, the ongoing ability
 * registers a cost modifier on the player's move action. That modifier lowers the resource cost by
 * 1 only when the moving unit is this card.
 */
using System.Collections.Generic;
using UnityEngine; 
 
public class PlaneDefender : MonoBehaviour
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
		airUnit.text = "Capacity.\nWhile you have fewer than 9 tokens in your pool, this unit's movement costs 1 less.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 3;
		airUnit.printedForce = 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.ASSAULT, Card.Info.AIR, Card.Info.TRANSFER};
		airUnit.ongoingAbility = new Ongoing();
		airUnit.cardName = "Plane Defender";
		airUnit.illustrator = "Tom Brandt";
		airUnit.rarity = Card.Rarity.UNCOMMON;
		airUnit.collectionNumber = 40;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Native - Eagle";
		airUnit.flavor = "They hate Draconians and Technocrats. Both pollute their holy land.";
	}

	private class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Eight tokens qualify and nine do not; when the test fails, nothing is registered for
			// this resolution.
			if (player.getTotalPoolToken() < 9)
			{
				player.moveAction.addCostModifierEffect(new ConditionalCost(source), player.firstPlayer);
			}
			return true;
		}
		private class ConditionalCost : Effect
		{
			public ConditionalCost(Card creator)
			{
				this.creator = creator;
			}
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				MoveAction moveAction = (MoveAction)action;
				Unit unit = (Unit)source;
				Unit creator = (Unit)this.creator;
				// Other units moved through the same move action keep their full cost. The creator
				// reference set in the constructor is what identifies this unit.
				if (unit == creator)
				{
					moveAction.resourceCostModifier--;
				}
				return true;
			}
		}
	}
}
