/*
 * Sets up a unique ground unit card with an optional enter-play trigger. The player views up to
 * five cards taken from the end of mainDeck.cards, may play one qualifying ground unit from them
 * at this unit's place, and the rest go back. EnterPlayEffect is resolved repeatedly: while the
 * selection is incomplete, each call asks for one more card. The final call removes the chosen
 * cards from the deck, re-adds the unplayed ones in the order picked and deploys the unit. Its
 * fields carry this state between calls and are reset at the end.
 */
using UnityEngine;
using System.Collections.Generic;

public class StephanLawrence : MonoBehaviour {
	GroundUnit groundUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;
	
	void Awake()
	{
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		groundUnit = GetComponent<GroundUnit>();
		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>(new Card.Label[]{Card.Label.COMMANDER, Card.Label.WARRIOR});
		
		groundUnit.text = "Unique. After this unit enters play in a ground area, you may look at the top five cards of your main deck. Play one non-unique ground unit you found with cost 3 or less for free here. Put the rest on top of your main deck in any order.";
		groundUnit.printedCost = 4;
		groundUnit.fateNumber = 2;
		groundUnit.printedForce= 2;
		groundUnit.printedSkill = 3;
		groundUnit.printedArmor = 4;
		groundUnit.printedExtract = 0;
		groundUnit.printedTransport = 0;
		
		groundUnit.unique = true;
		groundUnit.immuneToFate = false;
		
		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[]{Card.Info.GROUND, Card.Info.ENTER_PLAY});
		
		TriggerAbility enterPlayTrigger = new TriggerAbility(groundUnit);
		enterPlayTrigger.optional = true;
		enterPlayTrigger.performingCondition = new EnterPlayPerforming();
		enterPlayTrigger.effect = new EnterPlayEffect();
		groundUnit.enterPlayTrigger = enterPlayTrigger;		
		
		groundUnit.cardName = "Stephan Lawrence";
		groundUnit.illustrator = "Pau Torrent";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 108;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Commander - Warrior";
		groundUnit.flavor = string.Empty;

	}
	
	/// <summary>
	/// Fires only for a unit placed in a ground-subtype area while the main deck is not empty.
	/// </summary>
	class EnterPlayPerforming : Effect{
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			Unit u = (Unit)source;
			return u.place != null && u.place.subType == Card.SubType.GROUND && player.mainDeck.Count > 0;
		}
	}
	
	class EnterPlayEffect : Effect{
		/// <summary>
		/// Set on the first call if any viewed card qualifies; it decides whether the first pick
		/// must be a unit and which label the prompt gets.
		/// </summary>
		bool unitAvailable = false;
		bool unitPlayed = false;
		
		/// <summary>
		/// Marks the first call of a resolution; it is set back to true once the selection has been
		/// applied.
		/// </summary>
		bool firstTime = true;
		public override bool resolve (SmartPlayer player, Card source, Card target, Action action, bool checking)
		{	
			if(firstTime){
				
				
				// Views min(deck count, 5) cards from the end of the list. Example: a 3-card deck
				// gives cardsToTake 3 and GetRange(0, 3).
				int cardsToTake = player.mainDeck.Count;
			if(cardsToTake > 5)
				cardsToTake = 5;
		
				List<Card> lastFive = new List<Card>();
				lastFive.AddRange(player.mainDeck.cards.GetRange(player.mainDeck.Count - cardsToTake, cardsToTake));
				
				bool unitFound = false;
				foreach(Card c in lastFive)
				{
					// Qualifying means a ground-subtype unit that is not unique and costs 3 or
					// less.
					if(c.type == Card.Type.UNIT && c.subType == Card.SubType.GROUND && !c.unique && c.cost <= 3){
						unitFound = true;
					}
				}
				
				if(unitFound)
					unitAvailable = true;
				
				firstTime = false;
			}
			
			// Keeps prompting while fewer than 5 cards are chosen and the deck holds more cards
			// than are chosen. Example: a 3-card deck ends after 3 picks, and a 10-card deck after
			// 5.
			if(action.choosenCards.Count >= 0 && action.choosenCards.Count < 5 && player.mainDeck.Count > action.choosenCards.Count)
			{
				// checking if the card is a card that can't be played by Stephans ability
				if(unitAvailable && action.choosenCards.Count == 1)
				{
					if(action.choosenCards[0].type != Card.Type.UNIT || action.choosenCards[0].unique || action.choosenCards[0].cost > 3 || 
					   action.choosenCards[0].type == Card.Type.UNIT && action.choosenCards[0].subType != Card.SubType.GROUND)
					{
						action.choosenCards.Clear();
					}
				}
				
				int cardsToTake = player.mainDeck.Count;
			if(cardsToTake > 5)
				cardsToTake = 5;
				
				List<Card> lastFive = new List<Card>();
				lastFive.AddRange(player.mainDeck.cards.GetRange(player.mainDeck.Count - cardsToTake, cardsToTake));
				string ksLabel = string.Empty;
				// The label depends on how many cards are already chosen and on unitAvailable.
				// With a unit available, each label comes one pick later. Example: 1 chosen with a
				// unit gives the label that 0 chosen gives without one.
				if(action.choosenCards.Count == 0 && unitAvailable)
					ksLabel = "TargetUnit";
				else if(action.choosenCards.Count == 0)
					ksLabel = "AlbinoSorcerer1";
				else if(action.choosenCards.Count == 1){
					if(unitAvailable)
						ksLabel = "AlbinoSorcerer1";
					else
						ksLabel = "AlbinoSorcerer2";
				}
				else if(action.choosenCards.Count == 2){
					if(unitAvailable)
						ksLabel = "AlbinoSorcerer2";
					else
						ksLabel = "AlbinoSorcerer3";
				}
				else if(action.choosenCards.Count == 3){
					if(unitAvailable)
						ksLabel = "AlbinoSorcerer3";
					else
						ksLabel = "AlbinoSorcerer4";
				}
				else if(action.choosenCards.Count == 4){
					if(unitAvailable)
						ksLabel = "AlbinoSorcerer4";
					else
						ksLabel = "AlbinoSorcerer5";
				}
				
				// Asks for one more card from the same viewed cards on each pass.
				action.chooseCard(lastFive, 1, ksLabel);
				
				
				// Only before the first pick, and only if a unit is available, are non-qualifying
				// shown cards marked unchoosable for this player.
				if(action.choosenCards.Count == 0 && unitAvailable)
				{
					// checking if the card is a card that can't be played by Stephans ability
					foreach(Card c in player.showCards)
					{
						if(c.type != Card.Type.UNIT || c.unique || c.cost > 3 || 
						   c.type == Card.Type.UNIT && c.subType != Card.SubType.GROUND)
						{
							c.setCanBeChoosen(false, player.firstPlayer);
						}
					}
				}
			}
			else
			{
				
				
				// Reached once selection ends. The first chosen card is played only if it
				// qualifies.
				Unit playedUnit = null;
				// first if the first card is a unit
				if(action.choosenCards[0].type == Card.Type.UNIT && action.choosenCards[0].subType == Card.SubType.GROUND 
					&& !action.choosenCards[0].unique && action.choosenCards[0].cost <= 3){
					playedUnit = (Unit)action.choosenCards[0];
				}
				
				// All chosen cards leave the deck first. The unit is then dropped from the list,
				// and the rest are added back in the order picked before enforceOrganize.
				foreach(Card c in action.choosenCards)
				{
					player.mainDeck.Remove(c);
				}
				
				if(playedUnit != null){
					action.choosenCards.RemoveAt(0);
				}
				
				foreach(Card c in action.choosenCards)
				{
					player.mainDeck.Add(c);
				}
				
				player.mainDeck.enforceOrganize();
				if(playedUnit != null)
				{	
					
					// Deploys through the player's deployAction, with its target set to this
					// unit's place and its source set to the chosen unit.
					Unit tu = (Unit)source;
					player.deployAction.target = tu.place;
					player.deployAction.source = playedUnit;
					player.deployAction.resolve();
					
				}
				
				// Resets the state so the next trigger begins with a fresh first call.
				firstTime = true;
				unitAvailable = false;
				unitPlayed = false;
			}
			
			return true;
		}
	}
}
