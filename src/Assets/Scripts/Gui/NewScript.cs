/*
 * Clickable GUI texture that tints on hover, plays a sound when effects are on, and resets the
 * deck editor to an empty deck named "New deck".
 */
using UnityEngine;

public class NewScript : MonoBehaviour {

	public DeckEditorScript deckEditor;
	
	void OnMouseOver(){
     	guiTexture.color = new Color(1, 0.9f, 0, 0.5f);
    }
    
	void OnMouseExit(){
     	guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
     }
  
  	void OnMouseUp(){
  		if(GameHelper.fxOn)
	 		audio.Play();
		deckEditor.deckName = "New deck";
		deckEditor.clearDeckCardsList();
	 }
	 
	public void deactivate(){
		guiTexture.enabled = false;
	}
	
	public void activate(){
		guiTexture.enabled = true;
	}

}
