/*
 * Configures an air location card whose flank defaults to RIGHT. Awake copies type, subtype and
 * faction into TypeAuxCard, and Start later copies those values and the flank into Air.
 */
using UnityEngine;

public class AirRightFlank : MonoBehaviour {

	public Card.Type type;
	public Card.SubType subType = Card.SubType.AIR;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	public Location.Flank flank = Location.Flank.RIGHT;
	private Air air;

	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}

	// Use this for initialization
	void Start () {
		air= this.GetComponent<Air>();
		air.type = type;
		air.subType = subType;
		air.faction = faction;
		air.flank = flank;
	}
}
