/*
 * Marks a card selected when the mouse is released over it and, when a deck editor or end-game
 * object exists in the scene, clears that screen's zoomed card; each frame it fills in the card's
 * printed text while the cost label is blank.
 */
using UnityEngine;

public class CardBehaviour : MonoBehaviour {

	/**
	 * Variable para decir si esta carta esta seleccionada
	 */
	public bool selected=false;

	private DeckEditorScript deckEditor;
	private EndGame endGame;

	public TypeAuxCard typeAuxCard;

	void Start () {

		// The scene lookups run once in Start, so a DeckEditor or EndGameScript object created
		// later is not picked up.
		if (GameObject.Find ("DeckEditor") != null) {
			deckEditor=GameObject.Find("DeckEditor").GetComponent<DeckEditorScript>();
		}

		if (GameObject.Find("EndGameScript")!=null) {

			endGame=GameObject.Find("EndGameScript").GetComponent<EndGame>();

		}


	}

	void Update () {
		if (typeAuxCard != null && typeAuxCard.costText.text == string.Empty) {
			typeAuxCard.initCardText();
		}

	}

	void OnMouseUp(){

		selected = true;

		if (deckEditor != null) {
			//desactivamos el zoom del DeckEditorScript
			deckEditor.zoomCard.Clear ();
			deckEditor.zoomCard.zoomed = true;
			deckEditor.updateLists();
		}
		if (endGame != null) {
			endGame.zoomCard.Clear();
			endGame.zoomCard.zoomed=true;

		}
	}

}
