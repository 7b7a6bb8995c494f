/*
 * Defines a ground Sorcerer unit whose optional enter-play trigger lets the player pick up to
 * three cards from the end of the main deck's card list and put them back in the order picked.
 * Default card data is set in the constructor and copied onto the sibling GroundUnit in Start. The
 * trigger's effect is resolved repeatedly: each call either asks for one more card or, once the
 * choice is complete, reorders the deck.
 */
using UnityEngine;

public class AlbinoSorcerer : MonoBehaviour {

	//private
	private GroundUnit groundUnit;
	
	//public
	public Card.Type type;
	public Card.SubType subType;
	public Card.Faction faction;
	public System.Collections.Generic.List<Card.Label> labels;
	public string text;
	public int cost;
	public int fateNumber;
	public int printedPower;
	public int printedTactics;
	public int printedDefense;
	
	/// <summary>
	/// These constructor values act as defaults; Unity applies serialized inspector data after
	/// construction, so values saved on the object replace them.
	/// </summary>
	public AlbinoSorcerer () {
		this.type = Card.Type.UNIT;
		this.subType = Card.SubType.GROUND;
		this.labels = new System.Collections.Generic.List<Card.Label>();
		this.labels.Add(Card.Label.SORCERER);
		this.text = "After this unit enters play, you may reveal the top three cards of your main deck and replace them in any order.";
		this.cost = 3;
		this.fateNumber = 2;
		
		this.printedPower = 3;
		this.printedTactics = 1;
		this.printedDefense = 4;
		
	}
	
	// Use this for initialization
	void Awake () {
		//type and subtype
		gameObject.GetComponent<TypeAuxCard>().type = this.type;
		gameObject.GetComponent<TypeAuxCard>().subType = this.subType;
		gameObject.GetComponent<TypeAuxCard>().faction = this.faction;
	}
	void Start () {
		
		//get g unit
		this.groundUnit = GetComponent<GroundUnit>();
		
		//fields
		this.groundUnit.type = this.type;
		this.groundUnit.subType = this.subType;
		this.groundUnit.faction = this.faction;
		
		//fields
		this.groundUnit.labels = this.labels;
		this.groundUnit.text = this.text;
		this.groundUnit.fateNumber = this.fateNumber;

		//stats
		this.groundUnit.printedCost = this.cost;
		// Power, Defense and Tactics map onto Force, Armor and Skill respectively.
		this.groundUnit.printedForce = this.printedPower;
		this.groundUnit.printedArmor = this.printedDefense;
		this.groundUnit.printedSkill = this.printedTactics;
		
		//create ETB
		TriggerAbility ta = new TriggerAbility(this.groundUnit);
			ta.optional = true;
		
		//conditions
		ta.performingCondition = new EnterPlayPerforming();
		
		//effects
		ta.effect = new EnterPlayEffect();
		
		//add
		this.groundUnit.enterPlayTrigger = ta;
		
		this.groundUnit.cardName = "Albino Sorcerer";
		this.groundUnit.illustrator = "Pau Terrell";
		this.groundUnit.rarity = Card.Rarity.UNCOMMON; 
		this.groundUnit.collectionNumber = 9;
		this.groundUnit.typeText = "Ground Unit";
		this.groundUnit.labelsText = "Sorcerer";
		this.groundUnit.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.groundUnit.cardInfo.Add(Card.Info.DRACONIAN);
	}
	
	///////// CONDITIONS
	
	//0 - Enter Play - Performs
	private class EnterPlayPerforming : Effect{	
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// The trigger can be performed only when the main deck has at least one card.
			return (player.mainDeck.Count > 0);
		}
	}
	
	///////// EFFECTS
	
	//0 - Enter Play
	private class EnterPlayEffect : Effect{
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			//choose cards and return
			if(action.choosenCards.Count >= 0 && action.choosenCards.Count < 3 && player.mainDeck.Count > action.choosenCards.Count){
				//amount
				int tMax = player.mainDeck.Count;
					if(tMax > 3){
						tMax = 3;
					} //less than 3
				
				System.Collections.Generic.List<Card> cardsAmountToChoose = new System.Collections.Generic.List<Card>();
				
				// Offers the last tMax entries of the card list; with 10 cards this is GetRange(7,
				// 3), indexes 7 to 9.
				cardsAmountToChoose.AddRange(player.mainDeck.cards.GetRange(player.mainDeck.Count - tMax, tMax)); //from tmax - count, as many count.
				
				string tMessage = string.Empty;
				if(action.choosenCards.Count == 0){
					tMessage = "AlbinoSorcerer1";
				}
				if(action.choosenCards.Count == 1){
					tMessage = "AlbinoSorcerer2";
				}
				if(action.choosenCards.Count == 2){
					tMessage = "AlbinoSorcerer3";
				}
				
				// The message key depends on how many cards are already picked, so each of the
				// three prompts can differ.
				action.chooseCard(cardsAmountToChoose, 1, tMessage); //Choose a card
			}else{ //change order
				//remove
				foreach(Card tRemove in action.choosenCards){
					player.mainDeck.Remove(tRemove);
				}
				//add in new order
				foreach(Card tRemove in action.choosenCards){
					player.mainDeck.Add(tRemove);
				}
				//enforce organize (just in case)
				player.mainDeck.enforceOrganize();
			}
			
			
			return true;
		}

	}
	
}
