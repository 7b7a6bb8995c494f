/*
 * Defines a gear card that attaches to a unit and, through the nested OngoingAbility, gives that
 * unit Force +2, Skill +2 and Armor +2. The text, cost, fate number and attach type come from
 * public fields, so inspector edits reach the Gear when Start copies them. The remaining card data
 * is set directly in Start.
 */
using UnityEngine;

public class FireBlessing : MonoBehaviour {
	//public
	public Card.Faction faction;
	//private
	private Gear gear;
		
	//public for inspector
	public Card.Type type	= Card.Type.GEAR;
	public Card.SubType subType = Card.SubType.NONE;
	//extra
	public Card.Type typeAttachesTo = Card.Type.UNIT;
	/// <summary>
	/// Rules text is display only; the bonuses themselves are hard-coded in OngoingAbility, so
	/// editing this string changes no stats.
	/// </summary>
	public string text = "This unit is Force + 2, Skill + 2 and Armor + 2.";
	public int cost = 1;
	public int fateNumber = 4;
	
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
		this.gear.labels.Add(Card.Label.FIRE);
		this.gear.labels.Add(Card.Label.ENCHANTMENT);
		this.gear.text = this.text;
		this.gear.fateNumber = this.fateNumber;
		this.gear.printedCost = this.cost;
		this.gear.typeAttachesTo = this.typeAttachesTo;
		this.gear.ongoingAbility = new OngoingAbility();
		this.gear.cardName = "Fire Blessing";
		this.gear.flavor = "May the fire be in your tooth and claws, to break down your enemies!";
		this.gear.typeText = "Gear (Unit)";
		this.gear.labelsText = "Fire - Enchantment";
		this.gear.illustrator = "Ivo Marsten";
		this.gear.rarity = Card.Rarity.COMMON; 
		this.gear.collectionNumber = 32;
		this.gear.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.gear.cardInfo.Add(Card.Info.TOURNAMENT_LEGAL);
	
	}
	
	//////// EFFECTS
	
	//0 - OngoingEffect
	private class OngoingAbility : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// The bearer is read from the gear's attachedTo and cast to Unit. The three modifiers,
			// each of value 2, are added on every resolve and passed player.firstPlayer.
			Gear agear = (Gear)source;
			Unit atked = (Unit)agear.attachedTo;
			atked.addStatModifier(2, Card.StatModifierType.UNIT_FORCE, player.firstPlayer);
			atked.addStatModifier(2, Card.StatModifierType.UNIT_SKILL, player.firstPlayer);
			atked.addStatModifier(2, Card.StatModifierType.UNIT_ARMOR, player.firstPlayer);
			return true;
		}

	}
	
	
	
}
