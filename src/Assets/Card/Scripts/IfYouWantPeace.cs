/*
 * Sets up a neutral gear that changes action costs through cost modifier effects. Ongoing
 * registers ReduceCost on the controller's battle action and AdditionalCost on both players' drain
 * actions. Each modifier adjusts the resourceCostModifier of the action it is applied to.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class IfYouWantPeace : MonoBehaviour {
    private Gear gear;

    public Card.Type type = Card.Type.GEAR;
    public Card.SubType subType = Card.SubType.NONE;
    public Card.Faction faction = Card.Faction.NEUTRAL;

    void Awake() {
        GetComponent<TypeAuxCard>().type = type;
        GetComponent<TypeAuxCard>().subType = subType;
        GetComponent<TypeAuxCard>().faction = faction;
    }

    // Use this for initialization
    void Start () {
        gear = GetComponent<Gear>();

        gear.type = type;
        gear.subType = subType;
        gear.faction = faction;

        gear.labels = new List<Card.Label>();
        gear.text = "Initiating a combat costs 1 less for you.\nAs an additional cost for a player to extract, that player spends 3 unless he controls a unit at ground area and a unit at an air area.";
        gear.printedCost = 1;
        gear.fateNumber = 3;
		gear.unique = false;

        gear.cardInfo = new List<Card.Info> { Card.Info.ICE_AGE_ISC, Card.Info.COMPASS };

        gear.ongoingAbility = new Ongoing();

        gear.cardName = "If you want peace...";
        gear.illustrator = "Morgan Hale";
        gear.rarity = Card.Rarity.RARE;
        gear.collectionNumber = 69;

        gear.typeText = "Gear";
        gear.flavor = "...prepare for war.";
    }

    private class Ongoing : Effect {
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            player.battleAction.addCostModifierEffect(new ReduceCost(), player.firstPlayer);
            player.drainAction.addCostModifierEffect(new AdditionalCost(), player.firstPlayer);
            player.opponent.drainAction.addCostModifierEffect(new AdditionalCost(), player.firstPlayer);
            return true;
        }
        private class ReduceCost : Effect {
            public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
                // This lowers the battle's cost modifier by 1. For example, a modifier of 0
                // becomes -1.
                action.resourceCostModifier--;
                return true;
            }
        }
        private class AdditionalCost : Effect {
            public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
                // The check uses the draining player's units (action.player), not the gear
                // controller's, so each player is judged on their own units.
                bool controlsAtAirArea = false;
                bool controlsAtGroundArea = false;
                // Locations come from player.tableLocations. An air location holding units sets
                // the air flag, and a ground location holding units sets the ground flag.
                foreach(Location location in player.tableLocations) {
                    if(location.subType == Card.SubType.AIR &&
                        location.getUnitsPlayer(action.player.firstPlayer).Count > 0) {
                        controlsAtAirArea = true;
                    }
                    else if(location.subType == Card.SubType.GROUND &&
                        location.getUnitsPlayer(action.player.firstPlayer).Count > 0) {
                        controlsAtGroundArea = true;
                    }
                }
                // The 3 is added unless both flags are set. With units only at ground areas,
                // controlsAtAirArea stays false and the drain's modifier rises by 3. With a unit
                // at one ground area and one air area, nothing is added.
                if(!controlsAtAirArea || !controlsAtGroundArea)
                    action.resourceCostModifier += 3;
                return true;
            }
        }
    }
}
