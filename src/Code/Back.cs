/*
 * Turns mouse clicks on a card's back into game actions for the parent Card. On the master client,
 * or when no non-master client is in the room, the click is applied locally; otherwise only the
 * card ID is sent through the network manager. Holding left ctrl sets pumpUp, which becomes
 * keepInitiative.
 */
using UnityEngine;

public class Back : MonoBehaviour {

    public Card card;
	// Use this for initialization
	void Start () {
        card = transform.parent.gameObject.GetComponent<Card>();
	}
	
	// Update is called once per frame
	void Update () {
        // Retries the lookup each frame while card is still null.
        if(card == null)
        {
            card = transform.parent.gameObject.GetComponent<Card>();
        }
	}

    void OnMouseUp()
    {
        bool pumpUp = false;
        if(Input.GetKey("left ctrl"))
        {
            pumpUp = true;
        }
        if(card.networkmanagergame.isMasterClient() || (!card.networkmanagergame.isMasterClient() && !card.networkmanagergame.isNonMasterClientInRoom()))
        {
            SmartPlayer player;
            // The acting player is always whichever of the pair is firstPlayer, regardless of
            // which side owns the card.
            if(card.player.firstPlayer)
            {
                player = card.player;
            }
            else
            {
                player = card.player.opponent;
            }
            if(card.canBeTargeted)
            {
                player.getActionWaitingForTarget().setTarget(card);
            }
            else if(card.canBeSelected)
            {
                // Only the first applicable action is used, and keepInitiative is set before
                // perform so the action can read it.
                player.actions[card.applicableActionsPlayer1[0]].keepInitiative = pumpUp;
                player.actions[card.applicableActionsPlayer1[0]].perform(card);
            }
        }
        else
        {
            if(card.canBeTargeted)
            {
                card.networkmanagergame.getTargetedBack(card.cardID);
            }
            else if(card.canBeSelected)
            {
                card.networkmanagergame.getSelectedBack(card.cardID, pumpUp);
            }
        }
    }
}
