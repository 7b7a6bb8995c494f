/*
 * Configures an air unit with one activated ability that has only an effect, with no condition,
 * cost or target set. Start sets the printed stats and flavour on the AirUnit component and
 * registers the ability. When resolved, ActivatedEffect moves the unit to the player's consumed
 * pile by way of the hand.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunderHunter : MonoBehaviour {

	private AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	void Awake(){
		GetComponent<TypeAuxCard>().type = type;
		GetComponent<TypeAuxCard>().subType = subType;
		GetComponent<TypeAuxCard>().faction = faction;
	}

	// Use this for initialization
	void Start () {
		airUnit = GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>{Card.Label.glider,Card.Label.electric};
		airUnit.text = "Any Phase: Spend 0 £ Put this unit on top of your consumed pile.";
		airUnit.printedCost = 4;
		airUnit.fateNumber = 4;
		airUnit.printedForce = 2;
		airUnit.printedSkill = 1;
		airUnit.printedArmor = 2;
		airUnit.printedExtract = 0;
		airUnit.printedTransport = 0;
		airUnit.unique = false;
		airUnit.immuneToFate = false;
		airUnit.printedCapacity = 0;
		airUnit.cardInfo = new List<Card.Info>{Card.Info.begin};

		ActivatedAbility activatedAbility;
		activatedAbility = new ActivatedAbility(airUnit);
		activatedAbility.printedDots = 1;
		activatedAbility.energyCost = 0;
		activatedAbility.effect = new ActivatedEffect();
		activatedAbility.paragraphNumber = 2;
		activatedAbility.paragraphStart = 0;
		activatedAbility.fontSize = 10.5f;
		airUnit.addActivatedAbility(activatedAbility);
				
		airUnit.cardName = "Thunder Hunter";
		airUnit.illustrator = "Sam Porter";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 79;
		airUnit.typeText = "Air Unit"; 
		airUnit.labelsText = "Glider - Electric"; 
		airUnit.flavor = "Technocrat inventors has made the most of the unpredictable weather of Hyperborea.";
	}

	private class ActivatedEffect: Effect {
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking){
			// Order matters here. The card is first returned to its owner's hand, then taken out
			// of this player's hand and added to the consumed pile. When the owner is this player,
			// the card ends in the pile rather than in the hand.
			source.returnToItsOwnerHand();
			player.hand.Remove(source);
			player.consumedPile.Add(source);
			return true;
		}
	}
}
