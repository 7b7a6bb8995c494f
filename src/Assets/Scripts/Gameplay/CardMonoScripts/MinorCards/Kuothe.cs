/*
 * Turns its GameObject's AirUnit component into Kuothe, a unique Draconian air unit with a printed
 * cost of 9. It sets a cost modifier effect that lowers the card's costModifier by the number of
 * this player's units in the ground location of the same flank. When no location is given, the
 * effect assumes the flank where that number is highest.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeVik.Visuals;
using System;

public class Kuothe: MonoBehaviour {

        private AirUnit airUnit;


    public Kuothe() {
       
    }//constructor

	void Awake () {
		GetComponent<TypeAuxCard>().type = Card.Type.UNIT;
		GetComponent<TypeAuxCard>().subType = Card.SubType.AIR;
		GetComponent<TypeAuxCard>().faction = Card.Faction.DRACONIAN;
	}
    void Start () {
        airUnit = GetComponent<AirUnit>();
		airUnit.type = Card.Type.UNIT;
		airUnit.subType = Card.SubType.AIR;
		airUnit.faction = Card.Faction.DRACONIAN;
        airUnit.labels = new List<Card.Label>() { Card.Label.ANCIENTONE, Card.Label.SORCERER };

        airUnit.cardName = "Kuothe";
        airUnit.text = "Unique. Extract 1. Capacity." + "\n" + "When you summon this unit, for each unit you control in this flank's" +
                                                    " ground area reduce this unit's cost by 1.";

        airUnit.rarity = Card.Rarity.RARE;
        airUnit.collectionNumber = 3;
        airUnit.illustrator = "Jane Doe";
        airUnit.typeText = "Air Unit";
        airUnit.labelsText = "Ancient One - Sorcerer";

        airUnit.printedCost = 9;
        airUnit.fateNumber = 2;
        airUnit.printedForce = 9;
        airUnit.printedSkill = 3;
        airUnit.printedArmor = 7;
        airUnit.printedExtract = 1;
        airUnit.unique = true;
        airUnit.printedCapacity = 1;

        airUnit.cardInfo = new List<Card.Info>{Card.Info.AIR,
                                                Card.Info.EXTRACT,
                                                Card.Info.CAPACITY,Card.Info.COMBAT,Card.Info.UNIQUE};
				
        airUnit.costModifierEffect = new AdditionalCost();
				
    }//start

    private class AdditionalCost : Effect {

        public AdditionalCost() { }//constructor

        /// <summary>
        /// With an air location as target, costModifier drops by the number of this player's units
        /// in that flank's ground location. With 3 units it drops by 3. A target that is not an air
        /// location changes nothing.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

            if (target != null) {
                if (target.type == Card.Type.LOCATION && target.subType == Card.SubType.AIR) {
                    Air air = (Air) target; 
                    source.costModifier += -(air.getGroundLocationInThisFlank().getUnitsPlayer(player.firstPlayer).Count);
                }            

            }
            else {
                // With no target, entries 0, 3 and 4 of the player's table locations are treated
                // as air locations, and the largest ground-unit count among their flanks is used.
                int max = 0;
                foreach (Air air in new List<Air>() {
                    (Air) player.tableLocations[0],
                    (Air) player.tableLocations[3],(Air) player.tableLocations[4]}) {
                    int tempNumber = air.getGroundLocationInThisFlank().getUnitsPlayer(player.firstPlayer).Count;
                    if (tempNumber > max)
                        max = tempNumber;

                }
                // With counts of 1, 2 and 0 the modifier drops by 2. Each resolve adds to any
                // earlier value rather than replacing it.
                source.costModifier += -(max);

            }
            return true;
        }//resolve
    }//AdditionalCost
}//Kuothe
