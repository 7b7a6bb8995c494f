/*
 * Configures a ground location card whose flank defaults to RIGHT. Awake copies type, subtype and
 * faction into TypeAuxCard, and Start later copies those values and the flank into the Ground
 * component.
 */
using UnityEngine;

public class GroundRightFlank : MonoBehaviour {

	public Card.Type type;
	public Card.SubType subType = Card.SubType.GROUND;
	public Card.Faction faction = Card.Faction.NEUTRAL;
	public Location.Flank flank = Location.Flank.RIGHT;
	private Ground ground;

	private void Awake()
	{
		this.GetComponent<TypeAuxCard> ().type = type;
		this.GetComponent<TypeAuxCard> ().subType = subType;
		this.GetComponent<TypeAuxCard> ().faction = faction;
	}

	// Use this for initialization
	void Start () {
		ground= this.GetComponent<Ground>();
		ground.type = type;
		ground.subType = subType;
		ground.faction = faction;
		ground.flank = flank;
	}
}
