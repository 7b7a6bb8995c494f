/*
 * Turns its GameObject's AirUnit component into Fireborn, a Draconian air unit, with fixed type,
 * subtype and faction written in both Awake and Start. Its ongoing ability registers an extra
 * effect on the player's draw destiny action. That effect raises the destiny value by 1 whenever
 * the source card has the FIRE label.
 */
using UnityEngine;
using System.Collections.Generic;
using LormeVik.Visuals;
using System;

public class Fireborn: MonoBehaviour {

        private AirUnit airUnit;

    
    public Fireborn() {
       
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
        airUnit.labels = new List<Card.Label>() { Card.Label.MAGE,Card.Label.FIRE };

        airUnit.text = "Your fire cards are Fate + 1";
        airUnit.cardName = "Fireborn";
        airUnit.typeText = "AIR UNIT";
		airUnit.labelsText = "Fire";
        airUnit.illustrator = "Jane Doe";
        airUnit.rarity = Card.Rarity.UNCOMMON;
        airUnit.collectionNumber = 2;
        airUnit.flavor = "Born in flames; melted in hate";

        airUnit.printedCost = 1;
        airUnit.fateNumber = 3;
        airUnit.printedForce = 2;
        airUnit.printedSkill = 1;
        airUnit.printedArmor = 3;
        airUnit.printedCapacity = 0;
        airUnit.ongoingAbility = new OngoingAbility();

        airUnit.cardInfo = new List<Card.Info>{Card.Info.AIR,Card.Info.MAGIC};
    }//start

    private class OngoingAbility : Effect {

        public OngoingAbility() { }//constructor

        /// <summary>
        /// Each resolve registers a new AdditionalEffect on the draw destiny action under
        /// player.firstPlayer.
        /// </summary>
        public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {
            player.drawDestinyAction.addEffect(new AdditionalEffect(), player.firstPlayer);
            return true;
        }//resolve

        private class AdditionalEffect : Effect {

            public AdditionalEffect() { }//constructor

            public override bool resolve(SmartPlayer player, Card source, Card target, Action action, bool checking) {

                // The action passed in is cast to DrawDestinyAction, so this effect expects to be
                // resolved by one.
                DrawDestinyAction drawDestinyAction = (DrawDestinyAction)action;

                // With no source card the destiny value stays unchanged. A destiny of 3 from a
                // card with the FIRE label becomes 4.
                if (source != null) {

                    if (source.labels.Contains(Card.Label.FIRE))
                        drawDestinyAction.destinyValue++;
                }

                return true;
            }//resolve
        }//AdditionalEffect


    }//OngoingAbility
}//Fireborn
