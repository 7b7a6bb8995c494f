/*
 * Defines a ground unit with Aircombat 2 whose optional enter-play trigger produces 2 when the
 * triggering action's target is an Ancient One air unit. Start copies the inspector-editable
 * fields onto the sibling GroundUnit. It then builds a TriggerAbility from three nested helpers: a
 * performing condition, the effect, and a utility function assigned to selectUFunction.
 */
using UnityEngine;

public class AncientOneRider : MonoBehaviour {

	//public
	public Card.Faction faction;
	
	//private
	private GroundUnit groundUnit;
	
	//public for inspector
	public Card.Type type	= Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public System.Collections.Generic.List<Card.Label> labels = new System.Collections.Generic.List<Card.Label>();
	public string text = "Aircombat 2.\nAfter you summon this unit, if it is aboard an Ancient One, you may produce 2.";
	public int cost = 2;
	public int fateNumber = 4;
	public int printedPower = 1;
	public int printedTactics = 1;
	public int printedDefense = 3;
	public int aircombat = 2;
	
	// Use this for pre initialization
	void Awake () {
	
		//type and subtype
		gameObject.GetComponent<TypeAuxCard>().type = this.type;
		gameObject.GetComponent<TypeAuxCard>().subType = this.subType;
		gameObject.GetComponent<TypeAuxCard>().faction = this.faction;
	
	}
	// Use this for initialization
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
		this.groundUnit.printedForce = this.printedPower;
		this.groundUnit.printedArmor = this.printedDefense;
		this.groundUnit.printedSkill = this.printedTactics;
		// printedAirCombat comes from the aircombat field, separately from the number written in
		// text.
		this.groundUnit.printedAirCombat = this.aircombat;
		
		//create ETB
		TriggerAbility ta = new TriggerAbility(this.groundUnit);
			ta.optional = true;
		
		//effect
		ta.effect = new EnterPlayEffect();
		
		//condition
		ta.performingCondition = new EnterPlayPerformingCondition();
		
		//ai
		ta.selectUFunction = new SelectAbilityUtility();
		
		//add
		this.groundUnit.enterPlayTrigger = ta;
		
		this.groundUnit.cardName = "Ancient one raider";
		this.groundUnit.illustrator = "Dane Colvy";
		this.groundUnit.rarity = Card.Rarity.COMMON; 
		this.groundUnit.collectionNumber = 10;
		this.groundUnit.typeText = "Ground Unit";
		this.groundUnit.flavor = "Blessed are those who can ride the arrogant Ancient Ones.";
		this.groundUnit.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.groundUnit.cardInfo.Add(Card.Info.DRACONIAN);
		this.groundUnit.cardInfo.Add(Card.Info.PRODUCE);
	}
	
	///////// CONDITIONS
	
	//0 - Enter Play - Performs
	private class EnterPlayPerformingCondition : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// The action is cast to TriggerAbilityAction to reach the action that fired the
			// trigger; that action's target is tested, not this unit. The target must be of type
			// UNIT, subtype AIR and carry the ANCIENTONE label, so any other target, such as a
			// ground unit, yields false.
			TriggerAbilityAction tAction = (TriggerAbilityAction)action;
			
			Card atarget = tAction.triggeringAction.target;
			
			if(atarget.type == Card.Type.UNIT && atarget.subType == Card.SubType.AIR && atarget.labels.Contains(Card.Label.ANCIENTONE)){ //if unit was summoned
				return true;
			}
			return false;
			}
	}
	
	///////// EFFECTS
	
	//0 - Enter Play
	private class EnterPlayEffect : Effect{
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// Produces a fixed 2 through player.Activate, with no card choice involved.
			player.Activate(2);
			return true;
		}

	}
	
	private class SelectAbilityUtility : UFunction
	{

		public override float getUtility ( SmartPlayer player,  Card source){
			//count cards in deck > 2
			if(player.mainDeck.Count >2)
			{
				return 1f;
			}
			return 0f;
		}
	}
	
}
