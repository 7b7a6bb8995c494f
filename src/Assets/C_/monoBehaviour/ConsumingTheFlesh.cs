/*
 * Defines a gear card whose activated ability damages a chosen undamaged unit of the player at the
 * combat location and then produces twice that unit's printed cost. Awake pushes type, subtype and
 * faction into TypeAuxCard. Start fills the sibling Gear component and attaches one
 * ActivatedAbility built from the three nested Effect classes. ActivatedEffect reads the first
 * card recorded in action.choosenCards, so it depends on ActivatedCost having filled that list
 * through its choice.
 */
using UnityEngine;

public class ConsumingTheFlesh : MonoBehaviour {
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
		// Unity runs Awake before any Start, so TypeAuxCard holds these values before the Gear is
		// configured in Start.
		gameObject.GetComponent<TypeAuxCard>().subType = this.subType;
		gameObject.GetComponent<TypeAuxCard>().faction = this.faction;
	
	}
	// Use this for initialization
	void Start () {

		/*Activated Ability*/
		
		//get gear
		this.gear = GetComponent<Gear>();
		
		//type and subtype
		this.gear.type = this.type;
		this.gear.subType = this.subType;
		this.gear.faction = this.faction;
		
		//gear
		this.gear.labels = new System.Collections.Generic.List<Card.Label>();
		this.gear.labels.Add(Card.Label.SEER);
		this.gear.typeAttachesTo = Card.Type.UNIT;
		this.gear.labelAttachesTo = Card.Label.SORCERER;
		this.gear.cardName = "Consuming the flesh";
		this.gear.text = "Combat: Damage a unit you control in combat here £ Produce X. X is equal to twice the damaged unit's cost";
		this.gear.flavor = "Our legions grow with the souls of the fallen soldiers.";
		this.gear.typeText = "Gear (Sorcerer)";
		this.gear.labelsText = "Shadow";
		this.gear.illustrator = "Tomas Reyl";
		this.gear.rarity = Card.Rarity.COMMON; 
		this.gear.collectionNumber = 30;
		this.gear.printedCost = 0;
		this.gear.fateNumber = 3;
		this.gear.unique = false;
		this.gear.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.gear.cardInfo.Add(Card.Info.TOURNAMENT_LEGAL);
		this.gear.cardInfo.Add(Card.Info.SEER);
		this.gear.cardInfo.Add(Card.Info.COMBAT);
		
		//create AA
		ActivatedAbility aa = new ActivatedAbility(this.gear);
		
		//data
		aa.printedDots = 1;
		aa.energyCost = 0;
			
		aa.effect = new ActivatedEffect ();
		aa.cost = new ActivatedCost ();
		aa.performingCondition = new ActivatedPerforming ();
			
		aa.paragraphNumber = 3; 
		aa.paragraphStart = 0;
		aa.fontSize = 10.5f;
			
		//add AA
		this.gear.addActivatedAbility(aa);  
	
	}
	
	//////////Conditions
	
	//0 - Activated - performs
	private class ActivatedPerforming : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			// A ground unit with no place is aboard a carrier, so the carrier's place is used as
			// the bearer's location instead.
			Gear agear = (Gear)source;
			Unit agearBearer =  (Unit)agear.attachedTo; 
			Location location;
			
			if ( (agearBearer.subType == Card.SubType.GROUND) && ( agearBearer.place == null ) ){
				GroundUnit agroundBearer = (GroundUnit)agearBearer;
				location = agroundBearer.aboard.place;
			}
			else{
				location = agearBearer.place;
			}
			
			// The ability can be used only when that location is the current combat location and
			// the player has at least one undamaged unit listed there; units aboard air units are
			// not examined in this check.
			if(location == GameHelper.combatLocation){
				foreach (Unit card in location.getUnitsPlayer(player.firstPlayer)){
					if(!card.damaged){
						return true;
					}
				}
			}
			return false;
		}
		
	}
	
	/////////////
	//0 - Cost - resolves Activated
	private class ActivatedCost : Effect{
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			// When only checking, nothing is chosen or damaged and the cost reports itself
			// payable.
			if(!checking){
				// Resolution takes two passes: the first call, with nothing chosen yet, builds the
				// candidate list and asks for a choice; a later call, once action.choosenCards is
				// filled, damages each chosen card.
				if(action.choosenCards.Count <= 0){
					
					Gear agear = (Gear)source;
					Unit agearBearer =  (Unit)agear.attachedTo; 
					Location location;
					
					if ( (agearBearer.subType == Card.SubType.GROUND) && ( agearBearer.place == null ) ){
						GroundUnit agroundBearer = (GroundUnit)agearBearer;
						location = agroundBearer.aboard.place;
					}
					else{
						location = agearBearer.place;
					}
					
					System.Collections.Generic.List<Card> tChoosable = new System.Collections.Generic.List<Card>();
					foreach(Unit tCard in location.getUnitsPlayer(player.firstPlayer)){
						if(!tCard.damaged){
							tChoosable.Add(tCard);
						}
						// Ground units aboard an air unit are candidates too if undamaged, even
						// when the air unit itself is damaged and left out.
						if(tCard.subType == Card.SubType.AIR)
						{
							AirUnit tAir = (AirUnit)tCard;
							foreach(GroundUnit tGrndAb in tAir.aboardUnits)
							{
								if(!tGrndAb.damaged)
								{
									tChoosable.Add(tGrndAb);
								}
							}
						}
					}
					string tMessage = "ConsumingTheFlesh";
					action.chooseCard(tChoosable, 0, tMessage); //Choose a card
				}
				else{
					foreach(Card card in action.choosenCards){
						player.damageAction.perform(card);
					}
				}
			}
			return true;
		}
		
	}
	
	/////////
	
	//0 - Resolve - Produce
	private class ActivatedEffect : Effect{
	
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			// Uses the first card chosen during the cost; for example, a damaged unit with printed
			// cost 3 makes this perform(6).
			player.activationAction.perform(2*action.choosenCards[0].printedCost);
			
			return true;
		}
	}
}
