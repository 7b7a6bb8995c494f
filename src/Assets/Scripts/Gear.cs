/*
 * Attachable card: returning it to hand first removes it from its host's attachments, or otherwise
 * from its owner's assets.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class Gear : Card
{
	public bool canAttachOnEnemyCard = false;
	public Card attachedTo;

	public Type typeAttachesTo = Type.NONE;
	public SubType subtypeAttachesTo = SubType.NONE;
	public Label labelAttachesTo = Label.NONE;

	public override void returnToItsOwnerHand()
	{
		if(attachedTo != null)
			attachedTo.attachments.Remove(this);
		else
			player.assets.Remove(this);
		
		base.returnToItsOwnerHand();		
	}
	
	
	
}
