/*
 * Configures a ground unit with a combat ability, costing 1 energy, that calls loseEssenceAsEffect
 * with 1 on the opponent. Start fills GroundUnit and registers the ability. Performing allows the
 * ability only at combat step PLAYINTERRUPTSSTEP5, at this unit's own combat location, and only
 * while this player's total force beats the opponent's. ActivatedEffect then applies the loss.
 */
using UnityEngine;
using System.Collections.Generic;

public class ViperWarriors : MonoBehaviour
{
	GroundUnit groundUnit = null;

	/// <summary>
	/// This field has no initializer, so unless it is set in the inspector it holds the enum's
	/// default value. Awake and Start pass it on as it is.
	/// </summary>
	public Card.Faction faction;

	public Card.Type type = Card.Type.UNIT;
	public Card.SubType subType = Card.SubType.GROUND;

	// Use this so it is possible to enable/disable the script in the editor
	void Awake()
	{
		// just to say which ability is this card

		TypeAuxCard cardTypeFeedback = GetComponent<TypeAuxCard>();

		cardTypeFeedback.type = type;
		cardTypeFeedback.subType = subType;
		cardTypeFeedback.faction = faction;
	}

	void Start()
	{
		// this is just a shortcut for GetComponent<Gear()>.

		groundUnit = GetComponent<GroundUnit>();


		// store some data in the gear component for standarization

		groundUnit.type = type;
		groundUnit.subType = subType;
		groundUnit.faction = faction;
		
		groundUnit.labels = new List<Card.Label>(new Card.Label[] { Card.Label.ASSASSIN });
		groundUnit.text = "Combat: Spend 1 £ You may only use this ability after the force step. If your total force (including combat fate) in a ground combat here is higher than your opponent's total, your opponent discards 1.";

		groundUnit.printedCost = 2;
		groundUnit.fateNumber = 4;
		groundUnit.printedForce = 2;
		groundUnit.printedSkill = 2;
		groundUnit.printedArmor = 3;
		groundUnit.printedExtract = 0;
		
		groundUnit.unique = false;
		groundUnit.immuneToFate = false;

		groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.NONE, Card.Info.WEAPONIZE });

		// and fill the ability for this gear card

		ActivatedAbility activated = new ActivatedAbility(groundUnit);

		activated.printedDots = 1;
		activated.energyCost = 1;
		activated.performingCondition = new Performing();
		activated.effect = new ActivatedEffect();
		activated.paragraphNumber = 5;
		activated.paragraphStart = 0;
		activated.fontSize = 10.5f;

		groundUnit.addActivatedAbility(activated);


		// set the name of this card
		groundUnit.cardName = "Viper Warriors";
		groundUnit.illustrator = "Pere Albiol";
		groundUnit.rarity = Card.Rarity.UNCOMMON;
		groundUnit.collectionNumber = 117;
		groundUnit.typeText = "Ground Unit";
		groundUnit.labelsText = "Warrior";
	}

	private class Performing : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			Unit myself = (Unit) source;

			// Requires that exact combat step and that this unit's place is the same object as the
			// current combat location.
			if (TurnHelper.combatStep == TurnHelper.CombatStep.PLAYINTERRUPTSSTEP5 &&
				myself.place == GameHelper.combatLocation)
			{
				// Fate is read first for each side and then passed into that side's force total,
				// so combat fate is included. The negated flag selects the opponent.
				int combatFatePlayer1 = GameHelper.combatLocation.getBattlePanelFate(player.firstPlayer);
				int combatFatePlayer2 = GameHelper.combatLocation.getBattlePanelFate(!player.firstPlayer);

				int totalForcePlayer1 = GameHelper.combatLocation.getBattlePanelForce(player.firstPlayer, combatFatePlayer1);
				int totalForcePlayer2 = GameHelper.combatLocation.getBattlePanelForce(!player.firstPlayer, combatFatePlayer2);

				// The comparison is strictly higher: 7 against 5 allows the ability, while a tie
				// at 5 each does not.
				return totalForcePlayer1 > totalForcePlayer2;
			}

			return false;
		}
	}

	private class ActivatedEffect : Effect
	{
		public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
		{
			// Always takes exactly 1 from the opponent, passing NONE as the NotFromHere value.
			player.opponent.loseEssenceAsEffect(1, LoseEnergyAction.NotFromHere.NONE);

			return true;
		}
	}
}
