/*
 * Builds the unique Jargen ground unit. Start installs an ongoing Effect, and each time it
 * resolves it does two things. First, it increments the owner's per-player dots modifier on every
 * activated ability of every weapon attached to this unit. Second, it registers a new nested
 * CostModifier with the owner's deploy action. The CostModifier keeps this unit as creator and
 * cuts 2 from the cost of weapons deployed onto it.
 */
using UnityEngine;
using System.Collections.Generic;

public class JargenTheEagleEye : MonoBehaviour {
	
	private GroundUnit groundUnit;
	
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	void Awake () {
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start () {
		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>{
				Card.Label.MERCENARY,
				Card.Label.COMMANDER
			};
		
		groundUnit.text = "Unique.\n" +
						  "Reduce the cost of weapons being attached to this unit by 2.\n" +
						  "Activated abilities on weapons attached to this unit can be used one more time per turn.";
		
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 1;
		groundUnit.printedForce = 3;
		groundUnit.printedSkill = 4;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 0;
		groundUnit.printedAirCombat = 0;
		groundUnit.unique = true;
		
		groundUnit.cardInfo = new List<Card.Info>{
			Card.Info.CORE,
			Card.Info.BLACK_SKUADRON
		};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Jargen \"the Eagle-Eye\"";
		groundUnit.illustrator = "Sam Keller";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 48;
		
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Mercenary - Commander";
	}
	
	private class Ongoing : Effect {
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			GroundUnit unit = (GroundUnit)source;
			
			// The two counters are kept apart by player. Each resolve adds 1 more to the owner's
			// counter on each attached weapon ability, so a weapon with two abilities gains one on
			// each.
			foreach(Weapon weapon in unit.getWeapons())
			{
				foreach(ActivatedAbility aAbility in weapon.activatedAbilities)
				{	
					if(player.firstPlayer)
					{
						aAbility.dotsModifierPl1++;
					}
					else
					{
						aAbility.dotsModifierPl2++;
					}
				}
			}
			
			// A fresh CostModifier is built and registered on every resolve of this effect.
			player.deployAction.addCostModifierEffect(new CostModifier(source),player.firstPlayer);
			
			return true;
		}
		
		private class CostModifier : Effect {
			
			public CostModifier(Card creator)  {
				this.creator = creator;
			}
			
			public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
			{
				// A weapon whose target is this unit gets costModifier reduced by 2. When the
				// weapon has no target yet, the discount applies only while this unit has no
				// weapons attached. Any other card passes through unchanged.
				if(source.type == Card.Type.WEAPON && target == creator)
				{
					source.costModifier -= 2;
				}
				else if(source.type == Card.Type.WEAPON && target == null)
				{
					Unit unit = (Unit)creator;
					if(unit.getWeapons().Count <= 0)
					{
						source.costModifier -= 2;
					}
				}
				return true;
			}
		}
	}
}
