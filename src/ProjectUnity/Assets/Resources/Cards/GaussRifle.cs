/*
 * Defines a Technocrat weapon that attaches to ground units and carries one combat ability costing
 * 1 energy. Awake tags TypeAuxCard. Start configures the Weapon component and registers an
 * ActivatedAbility built from three nested effects. ActivatedPerforming decides when the ability
 * may be used, ActivatedTarget filters legal targets, and ActivatedEffect applies an outcome
 * chosen by the opponent's hand size.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class GaussRifle : MonoBehaviour {
	private Weapon weapon;
	public Card.Type type = Card.Type.WEAPON;
	public Card.SubType subType = Card.SubType.NONE;
	public Card.Faction faction = Card.Faction.TECHNOCRAT;

	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}

	// Use this for initialization
	void Start () {
		weapon= this.GetComponent<Weapon>();
		weapon.type = type;
		weapon.subType = subType;
		weapon.faction = faction;
		weapon.labels = new List<Card.Label>() {Card.Label.RANGED};
		weapon.typeAttachesTo = Card.Type.UNIT;
		weapon.subtypeAttachesTo = Card.SubType.GROUND;
		weapon.text = "Combat: Spend 1 £ If your opponent has less than 4 cards in hand, damage target enemy ground unit in combat here. If your opponent has more than 5 cards in hand, he puts a random card from his hand on top of his consumed pile.";
		weapon.printedCost = 1;
		weapon.fateNumber = 3;
		weapon.unique = false;
		weapon.cardInfo = new List<Card.Info>() {Card.Info.UNIVERSAL_ENERGY, Card.Info.COMBAT};

		// The ability is built on this weapon; the nested effects rely on that by casting source
		// to Weapon and its attachedTo to GroundUnit.
		ActivatedAbility activatedAbility1 = new ActivatedAbility(weapon);
		activatedAbility1.printedDots = 1;
		activatedAbility1.energyCost = 1;
		activatedAbility1.performingCondition = new ActivatedPerforming();
		activatedAbility1.targetCondition = new ActivatedTarget();
		activatedAbility1.effect = new ActivatedEffect();
		activatedAbility1.chooseTargetMessage = "TargetEnemyGroundUnit";
		activatedAbility1.paragraphNumber = 5;
		activatedAbility1.paragraphStart = 0;
		activatedAbility1.fontSize = 10.5f;
		weapon.addActivatedAbility(activatedAbility1);	
		weapon.cardName = "Gauss Rifle";
		weapon.illustrator = "Nora Lindqvist";
		weapon.rarity = Card.Rarity.UNCOMMON;
		weapon.collectionNumber = 109;
		weapon.typeText = "Weapon (Ground Unit)";
		weapon.labelsText = "Ranged";
	}

	private class ActivatedPerforming : Effect {
		public ActivatedPerforming() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			Weapon weaponSource = (Weapon)source;
			// A carrier that is not a GroundUnit makes this cast throw.
			GroundUnit unitAttached = (GroundUnit)weaponSource.attachedTo;
			// Usable only while the carrier has a place and that place has battleHere set. The
			// null check keeps an unplaced carrier from throwing on the flag read.
			if(unitAttached.place != null && unitAttached.place.battleHere)
			{
				return true;
			}
			return false;
		}
	}

	private class ActivatedTarget : Effect {
		public ActivatedTarget() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			Weapon weaponSource = (Weapon)source;
			GroundUnit unitAttached = (GroundUnit)weaponSource.attachedTo;
			// A legal target belongs to the other player, is in play, and is a ground unit. Only
			// after these checks is it cast to GroundUnit.
			if(player != target.player && target.isInPlay && target.type == Card.Type.UNIT && target.subType == Card.SubType.GROUND)
			{
				GroundUnit targetGroundUnit = (GroundUnit)target;
				// The target must also share the carrier's place; enemy ground units elsewhere are
				// rejected.
				return unitAttached.place == targetGroundUnit.place;
			}
			return false;
		}
	}

	private class ActivatedEffect : Effect {
		public ActivatedEffect() : base() {}
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
			GroundUnit targetGroundUnit = (GroundUnit) target;
			// Hand size picks the outcome. Three or fewer cards damages the target, and six or
			// more moves a random card from hand to the consumed pile. Exactly four or five does
			// nothing, yet resolve still returns true.
			if(player.opponent.hand.Count() < 4)
			{
				 player.damageAction.perform(targetGroundUnit);
			}
			else if (player.opponent.hand.Count() > 5)
			{
				// Next excludes its upper bound, so with 6 cards in hand the index falls in 0 to
				// 5.
				System.Random rnd = new System.Random();
				int randomPosition = rnd.Next(0, player.opponent.hand.Count());
				// The card is appended to the consumed pile before it is removed from the hand, so
				// the indexed lookup still refers to the chosen card.
				player.opponent.consumedPile.Add(player.opponent.hand[randomPosition]);
				player.opponent.hand.Remove(player.opponent.hand[randomPosition]);
			}
			return true;
		}
	}
}
