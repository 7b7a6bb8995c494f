/*
 * Draws the deck editor's search field and switches its filter and sort toggles on or off as a
 * group. OnGUI draws the field only while activated, and DeckEditorScript rebuilds its lists
 * whenever the typed text changes.
 */
using UnityEngine;

public class CardListGUI : MonoBehaviour {
	
	public string searchText = "";
	
	public ToggleButton DraconianIcon;
	public ToggleButton TechnocratIcon;
	public ToggleButton NeutralIcon;
	
	public ToggleButton AssetsText;
	public ToggleButton InterruptsText;
	public ToggleButton ShipsText;
	public ToggleButton UnitsText;
	public ToggleButton WeaponsText;
	
	public ToggleButton TitleText;
	public ToggleButton BodyText;
	
	public ToggleButton orderByName;
	public ToggleButton orderByCost;
	public ToggleButton orderByDestiny;
	

	public GUISkin GUISkin;

	public ToggleButton showRepeated;


	public GUIText count;
	public GUIText totalCount;
		
	public GUIText orderBy;	
	
	public DeckEditorScript deckEditor;

	public bool searchFieldPositionOnTop = true;
	
	bool activated = true;
	

	void Start () {

	
	}
	
	void Update () {
	}
	
	
	void OnGUI () {

		if (activated) {
			float searchFieldY;
			// The field sits 2.5% of the screen height from the top, or 13.5% of it above the
			// bottom; on a screen 1000 pixels tall that is y 25 or y 865.
			if (searchFieldPositionOnTop) {
				searchFieldY = Screen.height * 0.025f;
			} else {
				searchFieldY = Screen.height - Screen.height * 0.135f;
			}

			// The field is a fifth of the screen wide and 20 pixels high, and input is capped at
			// 40 characters.
			string newSearchText = GUI.TextField (new Rect (Screen.width / 2.8f, searchFieldY, Screen.width / 5, 20f), searchText, 40);
			if (newSearchText != searchText) {
				searchText = newSearchText;
				deckEditor.updateLists ();
			}
		}
	
	}

	
	/// <summary>
	/// showRepeated is optional and is toggled only when assigned; the orderBy label is disabled
	/// directly rather than through a toggle.
	/// </summary>
	public void deactivateGUI(){
		activated = false;
		DraconianIcon.deactivate ();
		TechnocratIcon.deactivate ();
		NeutralIcon.deactivate ();
		AssetsText.deactivate ();
		InterruptsText.deactivate ();
		ShipsText.deactivate ();
		UnitsText.deactivate ();
		WeaponsText.deactivate ();
		TitleText.deactivate ();
		BodyText.deactivate ();
		orderByName.deactivate ();
		orderByCost.deactivate ();
		orderByDestiny.deactivate ();
		orderBy.enabled = false;
		if (showRepeated != null) {
			showRepeated.deactivate ();
		}
	}
	
	 
	public void activateGUI(){
		activated = true;
		DraconianIcon.activate ();
		TechnocratIcon.activate ();
		NeutralIcon.activate ();
		AssetsText.activate ();
		InterruptsText.activate ();
		ShipsText.activate ();
		UnitsText.activate ();
		WeaponsText.activate ();
		TitleText.activate ();
		BodyText.activate ();
		orderByName.activate ();
		orderByCost.activate ();
		orderByDestiny.activate ();
		orderBy.enabled = true;
		if (showRepeated != null) {
			showRepeated.activate ();
		}
	}

}
