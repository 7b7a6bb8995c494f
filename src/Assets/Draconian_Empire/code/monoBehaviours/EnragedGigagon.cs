/*
 * Defines a Mindless Gigagon ground unit with Transport whose mandatory enter-play trigger
 * sacrifices one of its controller's ground units at the same spot. The nested target condition
 * decides which units may be chosen, and chooseTargetMessage names the prompt. The effect then
 * sacrifices whatever target was chosen. Defaults come from the constructor and are copied onto
 * the sibling GroundUnit in Start.
 */
using UnityEngine;

public class EnragedGigagon : MonoBehaviour {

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
	
	public EnragedGigagon () {
		this.type = Card.Type.UNIT;
		this.subType = Card.SubType.GROUND;
		this.labels = new System.Collections.Generic.List<Card.Label>();
		this.labels.Add(Card.Label.MINDLESS);
		this.labels.Add(Card.Label.GIGAGON);
		this.text = "Transport.\nAfter this unit enters play, sacrifice a ground unit here.";
		this.cost = 3;
		this.fateNumber = 1;
		
		this.printedPower = 7;
		this.printedTactics = 2;
		this.printedDefense = 5;
		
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
		this.groundUnit.printedForce = this.printedPower;
		this.groundUnit.printedArmor = this.printedDefense;
		this.groundUnit.printedSkill = this.printedTactics;
		// Transport is fixed at 1 here rather than taken from a field, unlike the other stats.
		this.groundUnit.printedTransport = 1;
		
		//create ETB
		TriggerAbility ta = new TriggerAbility(this.groundUnit);
			ta.optional = false;
		
		//effect
		ta.effect = new EnterPlayEffect();
		
		//condition
		ta.targetCondition = new EnterPlayTargetCondition();
		
		//Message
		ta.chooseTargetMessage = "SacrificeGroundUnit";
		
		//add
		this.groundUnit.enterPlayTrigger = ta;
		
		this.groundUnit.cardName = "Enraged Gigagon";
		this.groundUnit.illustrator = "Dane Colvy";
		this.groundUnit.rarity = Card.Rarity.RARE; 
		this.groundUnit.collectionNumber = 12;
		this.groundUnit.typeText = "Ground Unit";
		this.groundUnit.labelsText = "Gigagon - Mindless";
		this.groundUnit.flavor = "Ten tons of sharpened scales and hammering horns.";
		this.groundUnit.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.groundUnit.cardInfo.Add(Card.Info.DRACONIAN);
		this.groundUnit.cardInfo.Add(Card.Info.ATTACKS);
	}
	
	
	///////// CONDITIONS
	
	//0 - Enter Play - Target
	private class EnterPlayTargetCondition : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// Only ground units belonging to the same player as the Gigagon qualify; the Gigagon
			// itself also passes the later place checks, since its place always equals its own.
			if((target.player == source.player) && (target.type == Card.Type.UNIT) && (target.subType == Card.SubType.GROUND)){
				
				//convert
				GroundUnit tSource = (GroundUnit)source;
				GroundUnit tGroundTarget = (GroundUnit)target;
				
				//if in battlefield
				if((tSource.place != null) && (tSource.place.type == Card.Type.LOCATION) && (tSource.place.subType == Card.SubType.GROUND)){
					
					return tGroundTarget.place == tSource.place;
							
				}else
				//board
				if((tSource.aboard != null) && (tGroundTarget.aboard != null)){
					
					return tSource.aboard.place == tGroundTarget.aboard.place; //both in the same place
							
				}
				
			}
			
			return false;
			}
	}
	
	///////// EFFECTS
	
	//0 - Enter Play
	private class EnterPlayEffect : Effect{
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// The target is the unit accepted by EnterPlayTargetCondition, and it is passed
			// straight to performSacrifice with no further check.
			player.destroyAction.performSacrifice(target); //sacrifices the target, that is one chosen in condt.
			
			return true;
		}

	}
	
}
