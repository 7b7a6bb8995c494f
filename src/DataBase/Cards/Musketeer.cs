/*
 * Sets up a non-unique ground unit with an optional enter-play weapon search and an ongoing
 * Extract bonus. Awake copies the card's classification onto TypeAuxCard. Start fills GroundUnit,
 * installs Ongoing and attaches the trigger. The trigger has two paths. For the second player when
 * GameHelper.usingAI is set, it picks a random weapon from the main deck with no prompt. Otherwise
 * it first offers the deck's weapons through chooseCard, then on the next resolve moves the chosen
 * weapon to the hand. Both paths shuffle the deck after taking a card.
 */
using UnityEngine;
using System.Collections.Generic;

public class Musketeer : MonoBehaviour
{
	//2/2/2/3
	//Commander-Warrior-Gunner
	//When this unit enters play, you may search for a weapon, putting it into your hand. Shuffle your deck.
	//When this unit has a weapon equipped, it gains +1 Extract.
	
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
		{Card.Label.WARRIOR, Card.Label.GUNNER, Card.Label.COMMANDER};
		
		groundUnit.text = "When this unit enters play, you may search a weapon.\n" + 
			"While this unit has a weapon it gains Extract 1.";
		
		groundUnit.printedCost = 3;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce = 2;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;
		
		groundUnit.printedAirCombat = 0;

		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.HAND_MANIPULATION, Card.Info.ABILITY_CHANGE};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		TriggerAbility trigger = new TriggerAbility(groundUnit);
		trigger.optional = true;
		trigger.performingCondition = new Performing();
		trigger.effect = new TriggerEffect();
		trigger.selectUFunction = new SelectAbilityUtility();
		
		groundUnit.enterPlayTrigger = trigger;
		
		groundUnit.cardName = "Musketeer";
		groundUnit.illustrator = "Pere Tomasson";
		groundUnit.rarity = Card.Rarity.COMMON;
		groundUnit.collectionNumber = 87;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Commander - Warrior - Gunner";
	}
	
	class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// The trigger needs only a non-empty deck, not a weapon in it. If no weapon is found,
			// neither path moves a card.
			return player.mainDeck.Count > 0;
		}
	}
	
	class TriggerEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// This path covers only the second player while AI play is on, so the AI never goes
			// through chooseCard.
			if(GameHelper.usingAI && !player.firstPlayer)
			{
				List<Card> weapons = new List<Card>();
				foreach(Card card in player.mainDeck)
				{
					if(card.type == Card.Type.WEAPON)
					{
						weapons.Add(card);
					}
				}
				if(weapons.Count > 0)
				{
					// Random.Range excludes the upper bound, so the index is always a valid
					// position in weapons.
					int index = Random.Range(0, weapons.Count);
					Card weapon = weapons[index];
					player.mainDeck.Remove(weapon);
					player.hand.Add(weapon);
					player.mainDeck.shuffle();
					// After the shuffle, enforceOrganize is called; the deck is shuffled only once
					// a card has been taken.
					player.mainDeck.enforceOrganize();
				}
			}
			else if(action.choosenCards.Count == 0)
			{
				//El primer paso es elegir los objetivos.
				List<Card> select = new List<Card>();
				foreach(Card card in player.mainDeck)
				{
					if(card.type == Card.Type.WEAPON)
					{
						select.Add(card);
					}
				}
				
				// With no weapons in the deck, no prompt is raised, the deck is not shuffled, and
				// choosenCards stays empty.
				if(select.Count > 0)
				{
					string eventMessage = "Musketeer";
					
					action.chooseCard(select, 1, eventMessage);
				}
			}
			else
			{
				// All chosen cards leave the deck before any are added to the hand. With the
				// single card requested above, this moves one card.
				foreach(Card card in action.choosenCards)
				{
					player.mainDeck.Remove(card);
				}
				foreach(Card card in action.choosenCards)
				{
					player.hand.Add(card);
				}
				player.mainDeck.shuffle();
				player.mainDeck.enforceOrganize();
			}
			return true;
		}
	}
	
	class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			Unit myUnit = (Unit) source;
			
			// Any number of weapons gives the same single +1 Extract.
			if(myUnit.getWeapons().Count > 0)
			{
				myUnit.addStatModifier(1, Card.StatModifierType.UNIT_EXTRACT, player.firstPlayer);
			}
			return true;
		}
	}
	
	class SelectAbilityUtility : UFunction
	{
		public override float getUtility(SmartPlayer player, Card source)
		{
			return 1f;
		}
	}
}
