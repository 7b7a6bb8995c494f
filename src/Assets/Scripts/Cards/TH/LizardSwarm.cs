/*
 * Sets up a ground unit card with a non-optional trigger on the destroy actions of both players.
 * Start fills the sibling GroundUnit and registers the trigger. TriggerPerformingCondition decides
 * whether a given destroy concerns this unit, and TriggerEffect then makes the opponent lose 1
 * essence.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class LizardSwarm : MonoBehaviour {
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction;
    public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] { Card.Label.MINDLESS });
    public string text = "When this unit is destroyed your opponent discards 1.";
    public int cost = 2;
    public int fateNumber = 4;
    public int printedPower = 2;
    public int printedTactics = 2;
    public int printedDefense = 2;

    private GroundUnit groundUnit;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }
    // Use this for initialization
    void Start () {
        groundUnit = GetComponent<GroundUnit>();
        groundUnit.type = type;
        groundUnit.subType = subType;
        groundUnit.faction = faction;
        groundUnit.labels = labels;
        groundUnit.text = text;
        groundUnit.fateNumber = fateNumber;
        groundUnit.printedCost = cost;
        groundUnit.printedForce = printedPower;
        groundUnit.printedArmor = printedDefense;
        groundUnit.printedSkill = printedTactics;

        TriggerAbility triggerAbility = new TriggerAbility(groundUnit);
        triggerAbility.optional = false;
        triggerAbility.performingCondition = new TriggerPerformingCondition();
        triggerAbility.effect = new TriggerEffect();
        // Attached to DESTROY actions of either player and to this unit's own destruction, so
        // every destroy reaches the condition below, which filters them.
        triggerAbility.indexActionAttachedTo = SmartPlayer.ActionIndex.DESTROY;
        triggerAbility.attachOnSelfAction = true;
        triggerAbility.attachOnOpponentAction = true;
        triggerAbility.delayed = false;
        triggerAbility.triggerOnSelfDestroy = true;
        groundUnit.triggeredAbilities.Add(triggerAbility);

        groundUnit.cardName = "Lizard Swarm";
        groundUnit.illustrator = "Dana Merrow";
        groundUnit.rarity = Card.Rarity.COMMON;
        groundUnit.collectionNumber = 16;
        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Mindless";
        groundUnit.flavor = "They are so mindless...";
        groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.FORCHARTI, Card.Info.MINDLESS });

    }
    
    class TriggerPerformingCondition : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            TriggerAbilityAction triggerAction = (TriggerAbilityAction)action;
            // Goes ahead when the triggering action's source is this unit. It also goes ahead when
            // that source is an air unit with this unit in its aboardUnits, so a destroy whose
            // source is the air unit carrying it also counts.
            if (source == triggerAction.triggeringAction.source) return true;
            else {
                // The type and subtype check guards the AirUnit cast; any other source that is not
                // this unit returns false.
                if (triggerAction.triggeringAction.source.type == Card.Type.UNIT && triggerAction.triggeringAction.source.subType == Card.SubType.AIR) {
                    AirUnit airUnit = (AirUnit)triggerAction.triggeringAction.source;
                    if (airUnit.aboardUnits.Contains((GroundUnit)source))
                        return true;
                }
                return false;
            }
        }
    }

    class TriggerEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The loss is charged to player.opponent, not to the player passed to resolve, and
            // goes through loseEssenceAsEffect rather than a cost payment.
            player.opponent.loseEssenceAsEffect(1, LoseEnergyAction.NotFromHere.NONE);
            return true;
        }
    }
}
