using UnityEngine;

/// <summary>
/// Sets up the Gear as "Withering touch": gives its sorcerer Extract 1, one copy per sorcerer.
/// </summary>
public class WitheringTouch : MonoBehaviour {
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
		this.gear.typeAttachesTo = Card.Type.UNIT;
		this.gear.labelAttachesTo = Card.Label.SORCERER;
		this.gear.cardName = "Withering touch";
		this.gear.text = "You can’t attach more than one copy of this gear to the same sorcerer. This unit has Extract 1";
		this.gear.flavor = "When performed on a human corpse, this ritual heals the sorcerer's wounds and pleases the Draconian gods.";
		this.gear.typeText = "Gear (Sorcerer)";
		this.gear.illustrator = "Ivo Marsten";
		this.gear.rarity = Card.Rarity.UNCOMMON; 
		this.gear.collectionNumber = 33;
		this.gear.printedCost = 1;
		this.gear.fateNumber = 1;
		this.gear.unique = false;
		this.gear.cardInfo = new System.Collections.Generic.List<Card.Info>();
		this.gear.cardInfo.Add(Card.Info.TOURNAMENT_LEGAL);
		this.gear.cardInfo.Add(Card.Info.EVIL);
		
		//create performing cond
		this.gear.performingCondition = new PerformingCondition ();
		
		//create targeting cond
		this.gear.targetCondition = new TargetCondition ();
		
		//create ongoing ability
		this.gear.ongoingAbility = new OngoingAbility ();
	}
	
	//////////Conditions
	
	private class PerformingCondition : Effect{
		/// <summary>
		/// Playable only if at least one of the player's sorcerer units does not already carry a
		/// gear with this gear's name.
		/// </summary>
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			//we search for sorcerers of the player
			foreach(Card tCard in player.cardsInPlay)
				{
					//if it is a sorcerer
					if((tCard.type == Card.Type.UNIT) && tCard.labels.Contains(Card.Label.SORCERER))
					{
						//if it does not have this gear
						
						bool found = false;
						
						foreach( Card tGear in tCard.getGears())
						{
							// Copies are matched by name, not by reference.
							if(((Gear)tGear).name == ((Gear)source).name)
							{
								found = true;
							}
						}
						
						// If it does not have this ability we return true as we are performing it.
						if(!found)
						{
							return true;
						}
					}
				}
			
			// Reached when the player has no sorcerer, or every sorcerer already has a copy.
			return false;
		}

	}
	
	//0 - At time of targeting
	private class TargetCondition : Effect{
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			//if target is unit
			if(( target.type == Card.Type.UNIT ))
			{
				// A unit target is refused if any attachment shares this gear's name; this keeps
				// copies to one per unit. Non-unit targets are always refused.
				Unit tUnt = (Unit)target;
				foreach(Card tCard in tUnt.attachments)
				{
					if(tCard.name == source.name)
					{
						return false;
					}
				}
				
				return true;
			}
			
			return false;
		}

	}
	
	//////// EFFECTS
	
	//0 - OngoingEffect
	private class OngoingAbility : Effect{
		
		public override bool resolve ( SmartPlayer player,  Card source ,  Card target ,  Action action ,  bool checking){
			
			Gear agear = (Gear)source;
			Unit aunitAttached = (Unit)agear.attachedTo;
			// Extract +1 for the bearer, keyed to this player's side.
			aunitAttached.addStatModifier(1, Card.StatModifierType.UNIT_EXTRACT, player.firstPlayer);
			
			return true;
		}

	}
	
	
	
}
