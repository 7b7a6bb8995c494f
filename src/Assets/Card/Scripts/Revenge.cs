/*
 * Sets up a unique neutral discard disrupt that opens another combat at an area already fought
 * over this turn. Performing allows play only in the combat phase with combatStep NONE, and only
 * when some table location battled this turn and holds units of both players. Target accepts such
 * a location. DisruptEffect makes that location the combat location and resets its per-player
 * combat values.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Revenge : MonoBehaviour {
    private Interrupt interrupt;

    public Card.Type type = Card.Type.DISRUPT;
    public Card.SubType subType = Card.SubType.DISCARD;
    public Card.Faction faction = Card.Faction.NEUTRAL;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start () {
        interrupt = GetComponent<Interrupt>();

        interrupt.type = type;
        interrupt.subType = subType;
        interrupt.faction = faction;

        interrupt.text = "Unique.\nCombat: You may only play this disrupt when you could initiate a combat. Initiate a combat at no cost at a target area where a combat has already taken place this turn.";
        interrupt.labels = new List<Card.Label>();
        interrupt.printedCost = 2;
        interrupt.fateNumber = 6;

        interrupt.performingCondition = new Performing();
        interrupt.targetCondition = new Target();
        interrupt.effect = new DisruptEffect();

        interrupt.chooseTargetMessage = "TargetArea";

        interrupt.unique = true;

        interrupt.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE, Card.Info.KICK_THE_HORNETS_NEST };
        interrupt.cardName = "Revenge";
        interrupt.illustrator = "Jordan Reyes";
        interrupt.rarity = Card.Rarity.RARE;
        interrupt.collectionNumber = 61;

        interrupt.typeText = "Disrupt (Discard)";
    }

    private class Performing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // The play window requires combatStep NONE during COMBATPHASE, so it is closed while a
            // combat step is running.
            if(TurnHelper.combatStep == TurnHelper.CombatStep.NONE &&
               TurnHelper.phase == TurnHelper.Phase.COMBATPHASE) {
                foreach(Location location in player.tableLocations) {
                    // A location qualifies only if it battled this turn and both sides still have
                    // units there. For example, a battled area where one side has no units left
                    // does not enable the card.
                    if(location.battledThisTurn &&
                       location.getUnitsPlayer(true).Count > 0 &&
                       location.getUnitsPlayer(false).Count > 0)
                        return true;
                }
            }
            return false;
        }
    }

    private class Target : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            // Non-location targets are rejected before the cast to Location.
            if(target.type == Card.Type.LOCATION) {
                Location location = (Location)target;
                if(location.battledThisTurn &&
                   location.unitsHerePlayer1.Count > 0 &&
                   location.unitsHerePlayer2.Count > 0)
                    return true;
            }
            return false;
        }
    }

    private class DisruptEffect : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            Location location = (Location)target;

            // The combat is started by setting battleHere, combatLocation and the
            // PLAYINTERRUPTSSTEP1 step directly, not through battleAction.
            location.battleHere = true;
            GameHelper.combatLocation = location;
            TurnHelper.combatStep = TurnHelper.CombatStep.PLAYINTERRUPTSSTEP1;

            // Fate, damage and force are zeroed and the modifier-applied flags cleared for both
            // players, so values left from the earlier combat at this location don't carry into
            // the new one.
            location.fatePlayer1 = 0;
            location.damagePlayer1 = 0;
            location.forcePlayer1 = 0;
            location.forceModifiersPlayer1Applied = false;
            location.damageModifiersPlayer1Applied = false;

            location.fatePlayer2 = 0;
            location.damagePlayer2 = 0;
            location.forcePlayer2 = 0;
            location.forceModifiersPlayer2Applied = false;
            location.damageModifiersPlayer2Applied = false;

            return true;
        }
    }
}
