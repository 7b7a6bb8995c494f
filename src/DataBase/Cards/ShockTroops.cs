/*
 * Sets up a non-unique ground unit whose ongoing ability makes enemy movement more expensive.
 * Awake copies the card's classification onto TypeAuxCard. Start fills GroundUnit and installs
 * Ongoing. Each time Ongoing resolves, it registers a ConditionalCost on the opponent's move
 * action, keyed by this card as creator. When the opponent later prices a move, ConditionalCost
 * adds 2 to the resource cost if the move goes into or out of this unit's current location.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShockTroops: MonoBehaviour
{
	//2/2/2/3
	//Warrior
	//While this unit is at a ground area, normal movement of enemy units to or from here costs 2 more.
	
	
	//They are trained in surrounding enemies and limiting their mobility

	GroundUnit groundUnit;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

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
		{Card.Label.WARRIOR};
		
		groundUnit.text = "While this unit is at a ground area, normal movement of enemy units to or from here costs 2 more.";
		
		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 2;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;
		
		groundUnit.printedAirCombat = 0;
		
		groundUnit.cardInfo = new List<Card.Info> {Card.Info.DESCRIPTOR, Card.Info.ENFORCE_CONDITION};
		
		groundUnit.ongoingAbility = new Ongoing();
		
		groundUnit.cardName = "Shock Troops";
		groundUnit.illustrator = "Pere Tomasson";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 88;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Warrior";
		
		groundUnit.flavor = "They are trained in surrounding enemies and limiting their mobility";
	}

	class Ongoing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
		{
			// The modifier goes on the opponent's move action, so only enemy movement is taxed.
			// The source card is handed over as creator so its location can be read at the moment
			// a move is priced.
			player.opponent.moveAction.addCostModifierEffect(new ConditionalCost(source),
			                                                 player.firstPlayer);
			return true;
		}

		private class ConditionalCost : Effect
		{
			public ConditionalCost(Card creator)
			{
				this.creator = creator;
			}
			/// <summary>
			/// In this call, source is the moving enemy unit, target is the destination or null,
			/// and action is the MoveAction whose cost is adjusted.
			/// </summary>
			public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking = false)
			{
				MoveAction moveAction = (MoveAction)action;
				Unit victim = (Unit)source;
				Unit me = (Unit)creator;

				Location fromHere = me.place;
				// If this unit is not at a location, no move is taxed.
				if(fromHere != null)
				{
					// With no destination given, only the origin can match, so 2 is added when the
					// mover starts here.
					if(target == null)
					{
						if(victim.place == fromHere)
						{
							moveAction.resourceCostModifier += 2;
						}
					}
					else if(target.type == Card.Type.LOCATION)
					{
						Location toHere = (Location)target;
						// The else-if chain adds at most 2 per call. For example, entering here
						// from elsewhere adds 2, leaving here for elsewhere adds 2, and a move
						// unrelated to this location adds nothing.
						if(toHere == fromHere)	
						{
							moveAction.resourceCostModifier += 2;
						}
						else if(victim.place == fromHere)
						{
							moveAction.resourceCostModifier += 2;
						}
					}
				}
				return true;
			}
		}
	}
}
