/*
 * Handles mouse input on a card's front face: while hovered it moves the scene object named
 * Highlight over the card, the zoom input opens the zoom view, and a click routes the card into a
 * pending choice, target, trigger or action. A master client, or a client that is not a non-master
 * in a room, applies clicks locally. A non-master client in a room sends the card's ID through the
 * network manager instead. The highlight, Card and zoom view references are set in Start and
 * fetched again in Update if they are lost.
 */
using UnityEngine;
using System;

public class Front : MonoBehaviour
{
	public GameObject highlight;		// Highlight of the card
	public bool highlighted = false;	// Dont go to ZoomCard, if we've just finished zooming. It just looks silly.
	public bool zoomed = false;			// Same same
	private Card card;					// The Card's script

	public ZoomCard zoomCard;

	// Use this for initialization
	void Start()
	{
		highlight = GameObject.Find("Highlight");
		card = transform.parent.gameObject.GetComponent<Card>();
		zoomCard = Camera.main.GetComponent<MainCamera>().zoomCard;
	}
	
	// Update is called once per frame
	void Update()
	{
		// References are only fetched again while neither the deck editor nor the end-game rewards
		// are showing.
		if (!DeckEditorScript.deckEditing && !EndGame.showingEndGameRewards)
		{
	
			if (zoomCard == null)
				zoomCard = Camera.main.GetComponent<MainCamera>().zoomCard;
	
			if (highlight == null)
				highlight = GameObject.Find("Highlight");
		
			if (card == null)
				card = transform.parent.gameObject.GetComponent<Card>();
		}
	}
	
	/** When mouse over a card. */
	void OnMouseOver()
	{
		if (!zoomed && TurnHelper.updated) 
		{
			// The small offsets keep the highlight from lying in exactly the same plane as the
			// card.
			highlight.transform.position = new Vector3(transform.position.x, transform.position.y + 0.001f, transform.position.z - 0.001f);
			highlight.transform.rotation = this.transform.rotation;
			highlighted = true;
		}
	}
	
	/** When mouse exit card. */
	void OnMouseExit()
	{
		// Hides the highlight by moving it far away rather than disabling it.
		highlight.transform.position = new Vector3(0, 100, -100);
		highlighted = false;
	}
	
	public void drawGUI(Event e)
	{
		// Zoom is asked for by scrolling up, releasing the middle mouse button, or releasing the Z
		// key.
		if ((Input.GetAxis("Mouse ScrollWheel")) > 0 || ((e.button == 2 && e.rawType == EventType.MouseUp) || (e.isKey && e.keyCode == KeyCode.Z && e.rawType == EventType.KeyUp)))
		{
			if (highlighted && zoomCard.zoomed && !zoomed)
			{
				if (card.type != Card.Type.PLAYER)
				{
	                Input.ResetInputAxes(); // Fixes scollwheeling bug at ZoomCard (otherwise it would zoom out directly after zooming in)
					zoomCard.Add(card);
				}
			}
		}
	}
	
	void OnMouseUp()
	{
		// Holding left ctrl when clicking sets keepInitiative on the action that is performed.
		bool keepInitiative = false;
		
		if(Input.GetKey("left ctrl"))
			keepInitiative = true;
		
		// The local branch returns when it is done, so a local click never reaches the network
		// branch below.
		if (card.networkmanagergame.isMasterClient() || (!card.networkmanagergame.isNonMasterClientInRoom() && !card.networkmanagergame.isMasterClient()))
		{
			if (!DeckEditorScript.deckEditing && !EndGame.showingEndGameRewards)
			{
				SmartPlayer player;
				// Always picks whichever of the pair is the first player, which matches the
				// Player1 lists read below.
				if (card.player.firstPlayer)
					player = card.player;
				else
					player = card.player.opponent;
				
				// Chosen, targeted, triggered and selected are checked in that order, and none of
				// them applies while either player is invoking.
				if (card.canBeChoosen && (!player.invoking && !player.opponent.invoking))
				{
					card.setCanBeChoosen(false, player.firstPlayer);
					player.actionWaitingForChoosing.addChoosenCard(card);
				}
				else if (card.canBeTargeted && (!player.invoking && !player.opponent.invoking))
				{
					player.getActionWaitingForTarget().setTarget(card);
				}
				else if (card.canBeTriggered && (!player.invoking && !player.opponent.invoking) && TurnHelper.triggerInitiative == TurnHelper.Turn.FIRSTPLAYERTURN)
				{
						// With several triggerable abilities, the zoom view opens so one can be
						// picked; with one, it is triggered at once.
						if (card.triggerableAbilitiesPlayer1.Count > 1)
						{
							// More than one ability to trigger
							if (highlighted && !zoomed)
							{
								if (!zoomCard.Empty())
									zoomCard.Clear();
								zoomCard.Add(card);
							}
						}
						else 
						{
							card.clearTriggerableAbilities(player.firstPlayer);
							TriggerAbilityAction action = new TriggerAbilityAction(player);
							action.keepInitiative = keepInitiative;
							card.setCanBeTriggered(false, player.firstPlayer);
							action.perform(card);
						}
				}
				else if (card.canBeSelected && (!player.invoking && !player.opponent.invoking)) 
				{
					// With exactly one applicable action it runs directly and stops the timer;
					// with more, the zoom view opens.
					if (card.applicableActionsPlayer1.Count == 1) 
					{
						player.timerStopped = true;
						player.actions[card.applicableActionsPlayer1[0]].keepInitiative = keepInitiative;
						player.actions[card.applicableActionsPlayer1[0]].perform(card);
					}
					else if (highlighted && !zoomed)
					{
						if (!zoomCard.Empty())
							zoomCard.Clear();
						zoomCard.Add(card);
					}
				} 
				return;
			}
		}
		
		if (card.networkmanagergame.isNonMasterClientInRoom())
		{
			if (card.canBeChoosen)
			{
				card.networkmanagergame.choosenFront(card.cardID);
			}
			else if (card.canBeTargeted)
			{
				card.networkmanagergame.targetedFront(card.cardID);
			}
			else if (card.canBeTriggered)
			{
				// Turns off the first player's spark animation before the trigger is handled or
				// sent.
				zoomCard.playersAvatar.firstPlayerSpark.animated = false;
				if (card.triggerableAbilitiesPlayer1.Count > 1)
					{
						// More than one ability to trigger
						if (highlighted && !zoomed)
						{
							if (!zoomCard.Empty())
								zoomCard.Clear();
							zoomCard.Add(card);
						}
					}
					else 
					{
						card.networkmanagergame.triggeredFront(card.cardID);
					}
			} 
			else if (card.canBeSelected)
			{
				zoomCard.playersAvatar.firstPlayerSpark.animated = false;
				if (card.applicableActionsPlayer1.Count == 1) 
				{
					card.networkmanagergame.selectedFront(card.cardID, keepInitiative);
				}
				else if (highlighted && !zoomed)
				{
					if (!zoomCard.Empty())
						zoomCard.Clear();
					zoomCard.Add(card);
				}
			} 
		}
	}
	private void resetShowing()
	{
		zoomed = false;
	}
}
