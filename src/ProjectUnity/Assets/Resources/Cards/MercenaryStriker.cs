/*
 * Defines a mercenary air unit with a combat ability that gives a friendly air unit Armor +1 until
 * end of turn, for 1 energy. Awake tags TypeAuxCard. Start fills AirUnit and registers an
 * ActivatedAbility built from three nested effects. ActivatedPerforming allows use only where a
 * battle is flagged, ActivatedTarget limits targets to the owner's air units at the same place,
 * and ActivatedEffect adds the modifier.
 */
using UnityEngine;
using System.Collections.Generic;

public class MercenaryStriker : MonoBehaviour {
	private AirUnit airUnit;
	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	
	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}
	
	// Use this for initialization
	void Start () {
		
		airUnit = this.GetComponent<AirUnit>();
		airUnit.type = type;
		airUnit.subType = subType;
		airUnit.faction = faction;
		airUnit.labels = new List<Card.Label>() {Card.Label.MERCENARY};
		airUnit.text = "Capacity. Transport.\nCombat: Spend 1 £ Up to three times per turn. Your target air unit in combat here is Armor +1 until end of turn.";
		airUnit.printedCost = 4;
		airUnit.fateNumber = 2;
		airUnit.printedForce = 4;
		airUnit.printedSkill = 3;
		airUnit.printedArmor = 5;
		airUnit.printedExtract = 0;
		airUnit.unique = false;
		airUnit.printedCapacity = 1;
		airUnit.printedTransport = 1;
		airUnit.cardInfo = new List<Card.Info>() {Card.Info.CAN_TRANSPORT, Card.Info.CAPACITY, Card.Info.MOVE};
		ActivatedAbility activatedAbility1 = new ActivatedAbility(airUnit);
		// The card text allows three uses per turn, and this ability sets printedDots to 3, where
		// the single-use abilities in these cards set 1.
		activatedAbility1.printedDots = 3;
		activatedAbility1.energyCost = 1;
		activatedAbility1.performingCondition = new ActivatedPerforming();
		activatedAbility1.targetCondition = new ActivatedTarget();
		activatedAbility1.effect = new ActivatedEffect();
		activatedAbility1.chooseTargetMessage = "TargetYourAirUnit";
		activatedAbility1.paragraphNumber = 3;
		activatedAbility1.paragraphStart = 1;
		activatedAbility1.fontSize = 10.5f;
		airUnit.addActivatedAbility(activatedAbility1);
		airUnit.cardName = "Mercenary Striker";
		airUnit.illustrator = "Tomas Whitby";
		airUnit.rarity = Card.Rarity.COMMON;
		airUnit.collectionNumber = 39;
		airUnit.typeText = "Air Unit";
		airUnit.labelsText = "Mercenary";
	}
	
	private class ActivatedPerforming : Effect {
		public ActivatedPerforming() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitSource = (AirUnit)source;
			// An unplaced unit cannot use the ability. Otherwise the location's battleHere flag
			// alone decides.
			if(airUnitSource.place != null)
			{
				return airUnitSource.place.battleHere;
			}
			return false;
		}
	}
	
	private class ActivatedTarget : Effect {
		public ActivatedTarget() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			// The target must belong to the source's player and be an air unit at the same place.
			// This unit itself meets those checks.
			if(target.player == source.player)
			{
				AirUnit airUnitSource = (AirUnit)source;
				if(target.type == Card.Type.UNIT && target.subType == Card.SubType.AIR)
				{
					AirUnit airUnitTarget = (AirUnit)target;
					return airUnitTarget.place == airUnitSource.place;
				}
			}
			return false;
		}
	}
	
	private class ActivatedEffect : Effect {
		public ActivatedEffect() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			AirUnit airUnitTarget = (AirUnit)target;
			// Each resolution makes its own +1 call with this modifier type, so repeated uses on
			// one target each add a modifier.
			airUnitTarget.addStatModifier(1,Card.StatModifierType.UNIT_UEOT_ARMOR,player.firstPlayer);
			return true;
		}
	}
}
