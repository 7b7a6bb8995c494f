/*
 * Defines a ground Commander unit with two abilities tied to Mindless units. Its optional
 * enter-play trigger is allowed only when the controller has a Mindless unit at this unit's place,
 * and it gives those Mindless units Force +2 until end of turn. Its ongoing ability registers a
 * ReduceCost modifier with the player's battle action. That modifier decrements
 * resourceCostModifier by one at this unit's place while a friendly Mindless unit is there.
 * Defaults come from the constructor and are copied onto the sibling GroundUnit in Start.
 */
using UnityEngine;

public class Caporal : MonoBehaviour {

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
	
	public Caporal () {
		this.type = Card.Type.UNIT;
		this.subType = Card.SubType.GROUND;
		this.labels = new System.Collections.Generic.List<Card.Label>();
		this.labels.Add(Card.Label.COMMANDER);
		this.text = "After this unit enters play, your Mindless units here are Force +2 until end of turn.\nWhile this unit is at a ground area and you control a Mindless unit here, initiating combats here costs 1 less for you.";
		this.cost = 3;
		this.fateNumber = 4;
		
		this.printedPower = 4;
		this.printedTactics = 2;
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
		
		//add OG
		this.groundUnit.ongoingAbility = new Ongoing ();
		
		this.groundUnit.cardName = "Caporal";
		this.groundUnit.illustrator = "Dane Colvy";
		this.groundUnit.rarity = Card.Rarity.UNCOMMON; 
		this.groundUnit.collectionNumber = 11;
		this.groundUnit.typeText = "Ground Unit";
		this.groundUnit.labelsText = "Commander";
		this.groundUnit.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.groundUnit.cardInfo.Add(Card.Info.DRACONIAN);
	}
	
	///////// CONDITIONS
	
	//0 - Enter Play - Performs
	private class EnterPlayPerforming : Effect{	
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			GroundUnit tUnit = (GroundUnit) source;

			// A unit with no place, for example one aboard another unit, never satisfies this
			// condition.
			if(tUnit.place != null){
				foreach(Unit tCard in tUnit.place.getUnitsPlayer(player.firstPlayer)){ //for each unit, if mindless return
					if(tCard.labels.Contains(Card.Label.MINDLESS)){
						return true;
					}
				}
			}
			return false;
			}
	}
	
	///////// EFFECTS
	
	//0 - Enter Play
	private class EnterPlayEffect : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
		
			GroundUnit tUnit = (GroundUnit) source;

			// Chooses the side-specific list at the unit's place by player.firstPlayer and casts
			// each entry to GroundUnit; only units labelled Mindless get the until-end-of-turn
			// force modifier.
			if(player.firstPlayer){
				foreach(GroundUnit tCard in tUnit.place.unitsHerePlayer1){ //for each unit, if mindless it gets force +2 until end of turn
					if(tCard.labels.Contains(Card.Label.MINDLESS)){
						tCard.addStatModifier(2, Card.StatModifierType.UNIT_UEOT_FORCE, player.firstPlayer);
					}
				}
			}
			else{
				foreach(GroundUnit tCard in tUnit.place.unitsHerePlayer2){ //for each unit, if mindless it gets force +2 until end of turn
					if(tCard.labels.Contains(Card.Label.MINDLESS)){
						tCard.addStatModifier(2, Card.StatModifierType.UNIT_UEOT_FORCE, player.firstPlayer);
					}
				}
			}
			return false;
		}
	}
	
	private class Ongoing : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			// Each resolve hands the battle action a new ReduceCost bound to this card, keyed by
			// player.firstPlayer; the discount check itself lives in ReduceCost.
			player.battleAction.addCostModifierEffect(new ReduceCost(source), player.firstPlayer);
			
			return true;
		}
		
		private class ReduceCost : Effect{
			/// <summary>
			/// Stores the Caporal card as creator so the modifier can later check that unit's own
			/// place and controller, whatever source is passed at resolve time.
			/// </summary>
			public ReduceCost( Card creator){
				this.creator = creator;
			}
			
			public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
				
				Unit tCreator = (Unit)creator;
				
				//if source is the place and the creator is in the place
				if(tCreator.place != null && tCreator.place == source){
					
					foreach(Unit tUnit in tCreator.place.getUnitsPlayer(tCreator.player.firstPlayer)) //for each unit here owned by the controller
					{
						if(tUnit.labels.Contains(Card.Label.MINDLESS))	//if it is mindless
						{
							// The break caps the discount at one: two Mindless units at the place
							// still lower resourceCostModifier by exactly 1.
							action.resourceCostModifier--;	//Decrease
							break;							//break
						}
					}				
				}
				
				return true; //ALWAYS: return true
			}
		}

	}
	
}
