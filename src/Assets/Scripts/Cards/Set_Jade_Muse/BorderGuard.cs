/*
 * Sets up an air unit card with one activated ability. The player moves a card with fateNumber 3
 * or less from hand to the consumed pile, and the opponent then moves a card from hand as well.
 * ActivatedPerforming gates activation, ActivatedCost takes the player's card, and ActivatedEffect
 * takes the opponent's. Both ActivatedCost and ActivatedEffect work over two calls: the first asks
 * for a choice through chooseCard, and a later call acts on action.choosenCards.
 */
using UnityEngine;
using System.Collections.Generic;

public class BorderGuard : MonoBehaviour {
	
	AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		TypeAuxCard tac = GetComponent<TypeAuxCard>();
		tac.type = type;
		tac.subType = subType;
		tac.faction = faction;
	}
	
	void Start () {
		
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		
		airUnit.cardName = "Border Guard";
		airUnit.text = "Capacity.\nAny phase: Put a card with fate 3 or less from your hand on top of your consumed pile £ Activate this ability only during your turn. Your opponent puts a card from his hand on top of his consumed pile.";
        airUnit.compresedAbilityLineHeight = true;
		airUnit.printedCost = 3;
		airUnit.fateNumber = 2;
		airUnit.printedForce = 2;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 4;
		airUnit.printedExtract = 0;
		airUnit.printedTransport = 0;
		
		airUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.ZEPPELIN});
		
		airUnit.unique = false;
		airUnit.immuneToFate = false;
		airUnit.printedCapacity = 1;
		
		airUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.AIR , Card.Info.CAPACITY});
		
		// first ability
		ActivatedAbility ability1 = new ActivatedAbility(airUnit);
		ability1.printedDots = 1;
		// No energy is charged here; the price is the card ActivatedCost moves out of the hand.
		ability1.energyCost = 0;
		ability1.performingCondition = new ActivatedPerforming();
		ability1.cost = new ActivatedCost();
		ability1.effect = new ActivatedEffect();
		ability1.paragraphNumber = 4;
		ability1.paragraphStart = 1;
        ability1.fontSize = 10.5f; 
		airUnit.addActivatedAbility(ability1);
		
		airUnit.illustrator = "Marta Ribes";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 106;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Zeppelin";

	}
	
	/// <summary>
	/// True only during the activating player's own turn, when the opponent holds a card and the
	/// player holds at least one card with fateNumber 3 or less. Example: first player's turn,
	/// opponent holds 2 cards, player's fates are 5 and 3, so the 3 gives true. With fates 5 and 4
	/// it gives false.
	/// </summary>
	class ActivatedPerforming : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			if((TurnHelper.turn == TurnHelper.Turn.FIRSTPLAYERTURN && player.firstPlayer) || 
			(TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN && !player.firstPlayer))
			{
				// An empty opposing hand blocks activation, because the effect needs a card to
				// take.
				if(player.opponent.hand.Count() == 0)
					return false;
				
				if(player.hand.Count() > 0)
				{
					foreach(Card c in player.hand)
					{
						if(c.fateNumber <= 3)
							return true;
					}
				}
			}
			return false;
		}
	}
	
	/// <summary>
	/// Does nothing when checking is true. Otherwise the first call, with no cards chosen, offers
	/// the hand cards of fateNumber 3 or less through chooseCard. A later call adds each chosen
	/// card to consumedPile and removes it from hand.
	/// </summary>
	class ActivatedCost : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			if(!checking)
			{
				if(action.choosenCards.Count <= 0)
				{
					
					List<Card> list = new List<Card>();
					foreach(Card c in player.hand)
					{
						if(c.fateNumber <= 3)
							list.Add(c);
					}
					
					action.chooseCard(list, 0, "BorderGuard");
				}
				else{
					foreach(Card c in action.choosenCards)
					{
						player.consumedPile.Add(c);
						player.hand.Remove(c);
					}
				}
			}
			
			return true;
		}
	}
	
	class ActivatedEffect : Effect{
		/// <summary>
		/// Carries state between two resolve calls in a human game. It is true before the opponent
		/// is asked to choose and false while that choice is pending. As an instance field it
		/// belongs to this one effect object.
		/// </summary>
		bool firstTime = true;
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// On the first call the opponent must hold a card. On the follow-up call, firstTime is
			// false and the check passes.
			if(!firstTime || player.opponent.hand.Count() > 0)
			{
				// With AI the opponent loses a random card index in [0, hand count) in one call,
				// and firstTime is left unchanged.
				if(GameHelper.usingAI)
				{
					System.Random r = new System.Random();
					int i = r.Next(player.opponent.hand.Count());
					player.opponent.consumedPile.Add(player.opponent.hand[i]);
					player.opponent.hand.Remove(player.opponent.hand[i]);
				}
				else
				{
					if(firstTime){
						firstTime = false;
						// Points the opponent's activate-ability action at this card's first
						// activated ability, then asks the opponent to pick 1 card from their
						// whole hand.
						player.opponent.activateAbilityAction.setAbility(source.activatedAbilities[0]);
						player.opponent.activateAbilityAction.chooseCard(player.opponent.hand.cards, 1, "BorderGuard");
					}
					else{
						// Adds every chosen card to player's consumedPile before removing any from
						// hand. It then reorganizes the main deck, re-arms firstTime and resets
						// player's activate-ability action for the next use.
						foreach(Card c in action.choosenCards)
						{
							player.consumedPile.Add(c);
						}
						foreach(Card c in action.choosenCards)
						{
							player.hand.Remove(c);
						}
						player.mainDeck.enforceOrganize();
						firstTime = true;
						player.activateAbilityAction.reset();
					}
				}
			}
			
			return true;
		}
	}
	
}
