/*
 * Sets up a plain ground unit card with no abilities of its own. Awake copies type, subtype and
 * faction to the sibling TypeAuxCard, and Start copies the printed numbers, labels and display
 * text to the sibling GroundUnit.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class LifeDrainer : MonoBehaviour {
    public Card.Type type = Card.Type.UNIT;
    public Card.SubType subType = Card.SubType.GROUND;
    public Card.Faction faction;
    public List<Card.Label> labels = new List<Card.Label>(new Card.Label[] { Card.Label.SORCERER });
    public string text = "Extract 2";
    public int cost = 3;
    public int fateNumber = 2;
    public int printedPower = 1;
    public int printedTactics = 1;
    public int printedDefense = 2;
    /// <summary>
    /// Start copies this into GroundUnit.printedExtract; the rules text shows the same value of 2.
    /// </summary>
    public int printedExtract = 2;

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
        // The names change between the two components: printedPower becomes printedForce,
        // printedDefense becomes printedArmor and printedTactics becomes printedSkill.
        groundUnit.printedForce = printedPower;
        groundUnit.printedArmor = printedDefense;
        groundUnit.printedSkill = printedTactics;
        groundUnit.printedExtract = printedExtract;

        groundUnit.cardName = "Life Drainer";
        groundUnit.illustrator = "Pavel Ostrin";
        groundUnit.rarity = Card.Rarity.UNCOMMON;
        groundUnit.collectionNumber = 15;
        groundUnit.typeText = "Ground Unit";
        groundUnit.labelsText = "Sorcerer";
        groundUnit.flavor = "The lizard smiled as his life was leaking from his body.";
        groundUnit.cardInfo = new List<Card.Info>(new Card.Info[] { Card.Info.FORCHARTI, Card.Info.SLAVER });
    }
}
