/*
 * Defines a gear card with no activated ability whose ongoing effect gives each Mindless unit its
 * player has in play Armor +2. Awake copies type, subtype and faction into TypeAuxCard. Start
 * configures the sibling Gear and installs the nested OngoingAbility as its ongoingAbility.
 */
using UnityEngine;

public class DefendYourMasters : MonoBehaviour {
	//public
	public Card.Faction faction;
	//private
	private Gear gear;
		
	//public for inspector
	public Card.Type type	= Card.Type.GEAR;
	public Card.SubType subType = Card.SubType.NONE;
	
	// Use this for pre initialization
	void Awake () {
		//type and subtype
		gameObject.GetComponent<TypeAuxCard>().type = this.type;
		gameObject.GetComponent<TypeAuxCard>().subType = this.subType;
		gameObject.GetComponent<TypeAuxCard>().faction = this.faction;
	
	}
	// Use this for initialization
	void Start () {

		/*Ongoing Ability*/
		//get gear
		this.gear = GetComponent<Gear>();
		
		//type and subtype
		this.gear.type = this.type;
		this.gear.subType = this.subType;
		this.gear.faction = this.faction;
		
		//gear
		this.gear.labels = new System.Collections.Generic.List<Card.Label>();
		this.gear.cardName = "Defend your masters";
		this.gear.text = "Your Mindless units are Armor +2";
		this.gear.flavor = "Charge! Make their blood run everywhere!";
		this.gear.illustrator = "Ivo Marsten";
		this.gear.typeText = "Gear";
		this.gear.rarity = Card.Rarity.UNCOMMON; 
		this.gear.collectionNumber = 31;
		this.gear.printedCost = 1;
		this.gear.fateNumber = 3;
		this.gear.unique = false;
		this.gear.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.gear.cardInfo.Add(Card.Info.TOURNAMENT_LEGAL);
		
		
		//create ongoing ability
		this.gear.ongoingAbility = new OngoingAbility ();
	}
	
	//////// EFFECTS
	
	//0 - OngoingEffect
	private class OngoingAbility : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			// Scans every card the player has in play, not only units near the gear, and ignores
			// source and target; each unit with the MINDLESS label gets a +2 armor modifier,
			// passed player.firstPlayer.
			foreach (Card tCard in player.cardsInPlay)
			{
				if( (tCard.type == Card.Type.UNIT) && ( tCard.labels.Contains(Card.Label.MINDLESS) ) )
				{
					Unit tUnt = (Unit)tCard;
					tUnt.addStatModifier(2, Card.StatModifierType.UNIT_ARMOR, player.firstPlayer);
				}
			}
			
			return true;
		}

	}
	
	
	
}
