/*
 * Sets up a cheap, non-unique ground unit whose only ability is an optional enter-play trigger.
 * Awake copies the card's classification onto TypeAuxCard. Start fills the sibling GroundUnit with
 * stats, labels, text and flavor, and attaches the trigger as enterPlayTrigger. The trigger is
 * offered only while the owner's discard pile has cards. Its effect calls player.recover(1), and
 * its utility function scores it at a constant 1.
 */
using UnityEngine;
using System.Collections.Generic;

public class FirstLineAutomaton : MonoBehaviour
{
	//1/3/1/6
	//Automaton
	//After this unit enters play, you may recover a card.
	
	//Technocrats are ready for an attrition war. First line automatons are cheap and
	//easily made

	GroundUnit groundUnit;
	
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake () 
	{
		gameObject.GetComponent<TypeAuxCard>().type = type;
		gameObject.GetComponent<TypeAuxCard>().subType = subType;
		gameObject.GetComponent<TypeAuxCard>().faction = faction;
	}

	void Start()
	{

		groundUnit = GetComponent<GroundUnit>();
		
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		//Labels
		groundUnit.labels = new List<Card.Label> 
		{Card.Label.AUTOMATON};
		
		groundUnit.text = "After this unit enters play, you may recover a card.";
		
		groundUnit.printedCost = 1;
		groundUnit.fateNumber = 6;
		groundUnit.printedForce = 1;
		groundUnit.printedSkill = 1;
		groundUnit.printedArmor = 3;

		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;

		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.GAIN_RESOURCE};

		TriggerAbility trigger = new TriggerAbility(groundUnit);
		// Because the trigger is optional, the owner may decline it. SelectAbilityUtility supplies
		// the score used when the choice is scored.
		trigger.optional = true;
		trigger.performingCondition = new EnterPlayPerforming();
		trigger.effect = new EnterPlayEffect();
		trigger.selectUFunction = new SelectAbilityUtility();
		
		groundUnit.enterPlayTrigger = trigger;

		groundUnit.cardName = "First Line Automaton";
		groundUnit.illustrator = "Pere Tomasson";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 84;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Automaton";
		
		groundUnit.flavor = "Technocrats are " +
			"ready for an attrition war. First line automatons are cheap and easily made.";
	}
	
	class EnterPlayPerforming : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// The trigger is offered only when the discard pile is non-empty. With an empty pile
			// the recover step is never reached.
			return player.discardPile.Count > 0;
		}
	}
	
	class EnterPlayEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// This asks the player's recover routine for exactly one card.
			player.recover(1);
			return true;
		}
	}

	class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			// The score is the same in every game state; it does not depend on the hand, the deck
			// or the board.
			return 1f;
		}
	}
}
