/*
 * Sets up a unique air unit card with an optional enter-play trigger. The trigger takes a ground
 * unit with airCombat above 0 from the player's discard pile and puts it aboard this unit.
 * Performing reports whether such a unit exists. TriggerEffect runs first with no chosen cards, to
 * offer the candidates, and again with the choice, to move it.
 */
using UnityEngine;
using System.Collections.Generic;

public class Stingray : MonoBehaviour {
	AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		
		airUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.ZEPPELIN});
		
		airUnit.text = "Unique. Capacity.\nAfter this unit enters play, you may play aboard a unit with Aircombat for free from your discard pile.";
		airUnit.printedCost = 3;
		airUnit.fateNumber = 3;
		airUnit.printedForce= 3;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 5;
		airUnit.printedExtract = 0;
		
		airUnit.capacity=1;
		airUnit.unique = true;
		airUnit.immuneToFate = false;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.AIR, Card.Info.ENTER_PLAY, Card.Info.CAPACITY, Card.Info.AIRCOMBAT});

		TriggerAbility enterPlayTrigger = new TriggerAbility(airUnit);
		enterPlayTrigger.optional = true;
		enterPlayTrigger.performingCondition = new Performing();
		enterPlayTrigger.effect = new TriggerEffect();
		airUnit.enterPlayTrigger = enterPlayTrigger;		
		
		airUnit.cardName = "Stingray";
		airUnit.illustrator = "Marta Ribes";
		airUnit.rarity = Card.Rarity.RARE;
		airUnit.collectionNumber = 105;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Zeppelin";
	}
	
	/// <summary>
	/// Scans the discard pile and returns true on the first ground unit with airCombat above 0. An
	/// empty pile, or none that qualify, gives false.
	/// </summary>
	class Performing : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			
			foreach(Card c in player.discardPile)
			{
				if(c.type == Card.Type.UNIT && c.subType == Card.SubType.GROUND)
				{
					// Ground-subtype unit cards must be GroundUnit instances or this cast throws.
					GroundUnit u = (GroundUnit)c;
					if(u.airCombat > 0)
						return true;
				}
			}
			return false;
		}
	}
	
	class TriggerEffect : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			// With nothing chosen yet, this builds the candidates using the same test as
			// Performing and asks for 1. If the list is empty, no prompt is shown.
			if(action.choosenCards.Count == 0)
			{
				List<Card> list = new List<Card>();
				foreach(Card c in player.discardPile)
				{
					if(c.type == Card.Type.UNIT && c.subType == Card.SubType.GROUND)
					{
						GroundUnit u = (GroundUnit)c;
						if(u.airCombat > 0)
							list.Add(u);
					}
				}
				
				if(list.Count > 0)
					action.chooseCard(list, 1, "Stingray");
			}else{
					
				// Chosen cards leave the discard pile in a first pass. The second pass links each
				// ground unit both ways: it joins this unit's aboardUnits and attachments, and its
				// aboard field points back here.
				foreach(Card c in action.choosenCards)
				{
					player.discardPile.Remove(c);
				}
					
				foreach(Card c in action.choosenCards)
				{
					AirUnit u = (AirUnit)source;
					if(c.type == Card.Type.UNIT && c.subType == Card.SubType.GROUND){
						GroundUnit gu = (GroundUnit)c;
						u.aboardUnits.Add(gu);
						u.attachments.Add(gu);
						gu.aboard = u;
					}
				}
				// The discard pile is reorganized after the cards have been removed from it.
				player.discardPile.enforceOrganize();
			}
			
			return true;
		}
	}
}
