/*
 * Configures a cheap air unit; Awake copies its type fields to TypeAuxCard, and Start copies them
 * to AirUnit with stats and card attributes. Its optional enter-play trigger makes the opponent
 * pay 1 energy. The trigger can be performed only while the opponent's resource pile is non-empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class StingerBots : MonoBehaviour
{
    private AirUnit airUnit;

    // Card Type and Subtype.
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.AIR;
    public Card.Faction faction = Card.Faction.TECHNOCRAT;

    private void Awake()
    {
        GetComponent<TypeAuxCard>().type = this.type;
        GetComponent<TypeAuxCard>().subType = this.subType;
        GetComponent<TypeAuxCard>().faction = this.faction;
    }

    private void Start()
    {
        airUnit = GetComponent<AirUnit>();

        // Set Card Type and Subtype
        airUnit.type = this.type;
        airUnit.subType = this.subType;
        airUnit.faction = this.faction;

        // Set labels.
        airUnit.labels = new List<Card.Label> { Card.Label.AUTOMATON };

        //	Other attributes:
        airUnit.text = "After this unit enters play, your opponent spends 1.";
        airUnit.printedCost = 1;
        airUnit.fateNumber = 4;
        airUnit.printedForce = 2;
        airUnit.printedSkill = 1;
        airUnit.printedArmor = 3;
        airUnit.printedExtract = 0;
        airUnit.printedTransport = 0;
        airUnit.unique = false;
        airUnit.immuneToFate = false;

        airUnit.printedCapacity = 0;

        airUnit.cardInfo = new List<Card.Info> { Card.Info.DEPLOY };

        //	Enter Play Trigger:
        TriggerAbility enterPlayTrigger = new TriggerAbility(airUnit);
        // The trigger is marked optional, but its select utility below scores it at 1.
        enterPlayTrigger.optional = true;
        enterPlayTrigger.performingCondition = new EnterPlayPerforming();
        enterPlayTrigger.effect = new EnterPlayEffect();
        enterPlayTrigger.selectUFunction = new SelectAbilityUtility();
        airUnit.enterPlayTrigger = enterPlayTrigger;

        // Card Attributes.
        airUnit.cardName = "Stinger Bots";
        airUnit.illustrator = "Samuel Brandt";
        airUnit.rarity = Card.Rarity.UNCOMMON;
        airUnit.collectionNumber = 77;
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Automaton";
        airUnit.flavor = "They cannot kill a dragon, but they are perfect as a distraction. - Henri Giffard.";
    }

    private class EnterPlayPerforming : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // Checks the opponent's resource pile rather than the owner's, because the payment is
            // taken from the opponent.
            return player.opponent.resourcePile.Count > 0;
        }
    }

    private class EnterPlayEffect : Effect
    {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking)
        {
            // The opponent pays the 1 through its own payEnergy; the owner pays nothing.
            player.opponent.payEnergy(1);
            return true;
        }
    }

    private class SelectAbilityUtility : UFunction
    {
        public override float getUtility(SmartPlayer player, Card source)
        {
            // Constant 1 for any player and source.
            return 1f;
        }
    }
}
