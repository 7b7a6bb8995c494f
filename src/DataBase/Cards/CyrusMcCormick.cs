/*
 * Sets up a unique ground unit card with two activated abilities when its game object starts.
 * Awake copies the card's type, subtype and faction onto the TypeAuxCard component. Start fills
 * the sibling GroundUnit with printed stats, labels, text and display data, then registers both
 * abilities. The first ability works only in the combat phase: its cost discards a random card
 * from the hand, and its effect gives the unit an until-end-of-turn modifier. The second costs 2
 * energy and resolves in two passes: the first asks the player to choose a hand card, and the
 * second moves that card from the hand to the main deck.
 */
using UnityEngine;
using System.Collections.Generic;

public class CyrusMcCormick : MonoBehaviour
{
	//3/5/3/3
	//INVENTOR - TECHNOCRAT
	
	//Combat: Discard a random card from your hand -> Shielded until EOT
	//Spend 2: Put a card from your Hand on top of your deck.

	GroundUnit groundUnit;

	/// <summary>
	/// Start forwards this value to GroundUnit.printedExtract. As a public serialized field, it
	/// stays 0 unless it is set in the inspector.
	/// </summary>
	public int printedExtract = 0;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	public string text = "Unique.\nCombat: Discard a card at random " +
"from your hand £ This unit is Shielded until end of turn.\nAny Phase: Spend 2 £ " +
"Put a card from your hand on top of your main deck.";

	public int cost = 3;
	public int fateNumber = 5;
	public int printedPower = 3;
	public int printedTactics = 5;
	public int printedDefense = 3;
	
	/// <summary>
	/// Unity runs Awake before Start, so TypeAuxCard already has the classification before Start
	/// configures GroundUnit.
	/// </summary>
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
		{
			Card.Label.INVENTOR};
		
		groundUnit.text = text;
		groundUnit.fateNumber = fateNumber;
		
		groundUnit.printedCost = cost;
		groundUnit.printedForce = printedPower;
		groundUnit.printedArmor = printedDefense;
		groundUnit.printedSkill = printedTactics;
		
		groundUnit.printedExtract = printedExtract;
		
		groundUnit.unique = true;
		
		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.SHEILDED, Card.Info.SEARCH, Card.Info.HAND_MANIPULATION};

		// The energy cost is 0 because this ability is paid through Activated1Cost, which discards
		// a card, rather than through energy.
		ActivatedAbility activated1 = new ActivatedAbility(groundUnit);
		activated1.printedDots = 1;
		activated1.energyCost = 0;
		activated1.cost = new Activated1Cost();
		activated1.performingCondition = new Activated1Performing();
		activated1.effect = new Activated1Effect();

		activated1.paragraphNumber = 2;
		activated1.paragraphStart = 1;
		activated1.fontSize = 10.5f;
		
		groundUnit.addActivatedAbility(activated1);

		// No cost object is set here, so the 2 energy is the only payment. The ability is offered
		// whenever Activated2Performing holds, which means the hand is not empty.
		ActivatedAbility activated2 = new ActivatedAbility(groundUnit);
		activated2.printedDots = 1;
		activated2.energyCost = 2;
		activated2.performingCondition = new Activated2Performing();
		activated2.effect = new Activated2Effect();

		activated2.paragraphNumber = 2;
		activated2.paragraphStart = 3;
		activated2.fontSize = 10.5f;
		
		groundUnit.addActivatedAbility(activated2);

		groundUnit.cardName = "Cyrus McCormick";
		groundUnit.illustrator = "Omar Haddik";
		groundUnit.rarity = Card.Rarity.RARE;
		groundUnit.collectionNumber = 81;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Inventor";
	}
	
	class Activated1Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			if(TurnHelper.phase == TurnHelper.Phase.COMBATPHASE)
			{
				return true;
			}
			return false;
		}
	}
	
	class Activated1Cost : Effect
	{
		/// <summary>
		/// When checking is true, the method only reports whether the cost can be paid, which needs
		/// at least one card in hand. When it is false, it pays the cost.
		/// </summary>
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			if(checking)
			{
				return player.hand.Count() > 0;
			}
			else
			{
				//Descarta una carta al azar
				int index = Random.Range(0, player.hand.Count());
				// The card is added to the discard pile before it is removed. Both lines read
				// hand[index], so the removal must come second or the index would point at a
				// different card.
				player.discardPile.Add(player.hand[index]);
				player.hand.Remove(player.hand[index]);
				return true;
			}
		}
	}
	
	class Activated1Effect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			GroundUnit unit = (GroundUnit) source;
			
			// The modifier is recorded under this card owner's side, taken from
			// player.firstPlayer.
			unit.addStatModifier(true, Card.StatModifierType.UNIT_UEOT_IMMUNETOFATE, player.firstPlayer);
			
			return true;
		}
	}
	
	class Activated2Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			return player.hand.Count() > 0;
		}
	}
	
	class Activated2Effect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// On the first pass nothing is chosen yet, so the player is asked for one hand card.
			// Once chooseCard has filled choosenCards, the next resolve takes the else branch.
			if(action.choosenCards.Count == 0 && player.hand.Count() > 0)
			{
				//Select Card in hand
				List<Card> select = new List<Card>();
				select.AddRange(player.hand);
				
				action.chooseCard(select, 1, "CyrusMcCormick");
			}
			else
			{
				// Only the first chosen card is moved, matching the single card requested from
				// chooseCard.
				player.hand.Remove(action.choosenCards[0]);
				player.mainDeck.Add(action.choosenCards[0]);
			}
			return true;
		}
	}
}
