using UnityEngine;

/**
 * Shown on a card of the deck editor's collection row: how many copies of the card the row stands for.
 * DeckEditorScript writes the count into number and enables the counter when there is more than one.
 */

public class EditorCardCounter : MonoBehaviour {

	public Card card;
	public TextMesh number; // on a child object of the counter

	void OnEnable(){
		number.gameObject.active = true;
	}

	void OnDisable(){
		number.gameObject.active = false;
	}
}
