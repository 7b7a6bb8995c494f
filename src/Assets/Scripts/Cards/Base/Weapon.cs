/*
 * A card that attaches to a unit; returning it to hand first removes it from that unit's
 * attachments, then runs the base return.
 */
using UnityEngine;

public class Weapon : Card {


	public Card.Type typeAttachesTo = Card.Type.ALL;
	public Card.SubType subtypeAttachesTo = Card.SubType.ALL;
	public Card.Label labelAttachesTo = Card.Label.NONE;
	public Unit attachedTo;

	public override void returnToItsOwnerHand(){
		if (attachedTo != null) {
			attachedTo.attachments.Remove(this);
		}
		base.returnToItsOwnerHand ();
	}

}
