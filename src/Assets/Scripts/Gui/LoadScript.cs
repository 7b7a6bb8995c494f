/*
 * Lets the player browse, load and delete saved decks through IMGUI windows opened by clicking
 * this object's GUI texture. A click decrypts every file under persistentDataPath/data/decks,
 * parses each into a DeckData summary, and lists them with match counts and win-ratio stars.
 * Picking a deck reloads its file and marks its cards as selected in the deck editor. Deleting
 * asks for confirmation, removes the file, clears the default-deck preference if it named that
 * deck, and rebuilds the list. OnGUI draws a window for each flag that is set, and the button
 * handlers pass control between windows by switching those flags.
 */
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System.Xml.Serialization;

public class LoadScript : MonoBehaviour {
	
	private string deckScript;
	/// <summary>
	/// OnGUI draws one window per set flag; the handlers below clear one flag and set another to
	/// move between windows.
	/// </summary>
	private bool showDeckListWindow = false;
	private bool showLoadWindow = false;
	private bool showDeleteDeckWindow = false;
	
	private Rect loadWindow;
	private Rect decksListWindow;
	private Rect promptDeleteDeckWindow;
	public GUISkin GUISkin;
	
	public DeckEditorScript deckEditorScript;
	
	/// <summary>
	/// File name without its .dck extension, copied from DeckData.name; loadDeck appends the
	/// extension again.
	/// </summary>
	private string deckFileToLoad;
	/// <summary>
	/// Also without extension; shown in the confirmation prompt and passed to deleteDeck.
	/// </summary>
	private string deletingDeckFile = string.Empty;
	private string resultText = string.Empty;
	private Vector2 deckScrollPosition;
	
	/// <summary>
	/// getDecksList only appends to this list, so every caller clears it first or entries would
	/// appear twice.
	/// </summary>
	private List<DeckData> decksDataList = new List<DeckData>();
	
	public Texture2D deleteIcon;
	public Texture2D fullStarTexture;
	public Texture2D halfStarTexture;
	public Texture2D emptyStarTexture;
	
	private NecromancerGui gui = new NecromancerGui();
	
	/// <summary>
	/// Summary of one deck file; name is the file name minus extension, and fields missing from the
	/// file keep their defaults (null or 0).
	/// </summary>
	struct DeckData{
		public string name;
		public string faction;
		public int matches;
		public int victories;
		public string content;
		public Texture image;
	}
	
	void OnMouseOver(){
     	guiTexture.color = new Color(1, 0.9f, 0, 0.5f);
    }
    
	void OnMouseExit(){
     	guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
     }
    
    /// <summary>
    /// Clearing before the rebuild keeps the list to one entry per file.
    /// </summary>
    void OnMouseUp(){
    	if(GameHelper.fxOn)
	 		audio.Play();
        showDeckListWindow = true;
        decksDataList.Clear();
        getDecksList();
    }
    
    /// <summary>
    /// Reads every file in the folder with no extension filter; DirectoryInfo.GetFiles throws if
    /// the folder does not exist. Files whose decryption yields null are skipped with a log
    /// message.
    /// </summary>
    void getDecksList(){
    	DirectoryInfo decksDir = new DirectoryInfo(Application.persistentDataPath + "/data/decks/");
		FileInfo[] decksFiles = decksDir.GetFiles();
		
		foreach(FileInfo fi in decksFiles){
			string fileContent = UserData.decryptBinaryFile(Application.persistentDataPath + "/data/decks/" + fi.Name);
			if(fileContent != null){
				// Path.GetFileNameWithoutExtension turns "Draconian Starter Deck.dck" into
				// "Draconian Starter Deck", the name that showList compares against to hide the
				// delete button.
				loadDeckData(fileContent, Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/data/decks/" + fi.Name));
			}else{
				print("Error llegint xml de deck. Tal vegada l'arxiu no existeix");
			}
		}
    }
    
	/// <summary>
	/// The outer loop looks for the opening deck tag, then Read("deck") walks the tags nested
	/// inside it. int.Parse throws on a non-numeric matches, victories or image value. An entry is
	/// added even when no deck tag is found, with only its name set.
	/// </summary>
	private void loadDeckData(string source, string name){
		XmlReader reader = new XmlReader(source);
		DeckData deckData = new DeckData();
		deckData.name = name;
		while(reader.Read()){//Entran totes les etiquetes d'obertura i Tancament
			if(reader.tagName=="deck" && reader.isOpeningTag){
				while(reader.Read("deck")){//Entren només les etiquetes internes al deck
					if(reader.tagName=="type" && reader.isOpeningTag) {
						deckData.faction = reader.content;
					} else if(reader.tagName=="matches" && reader.isOpeningTag){
						deckData.matches = int.Parse(reader.content);
					} else if(reader.tagName=="victories" && reader.isOpeningTag){
						deckData.victories = int.Parse(reader.content);
					} else if(reader.tagName=="image" && reader.isOpeningTag){
						// The resource key joins the faction and the image number, so type must
						// come before image in the file; faction "X" with image 2 gives
						// "DeckImages/Xdeck2". Resources.Load returns null when nothing matches,
						// which showList checks before drawing.
						deckData.image = (Texture)Resources.Load("DeckImages/"+deckData.faction+"deck"+int.Parse(reader.content));
					} else if(reader.tagName=="cardlist" && reader.isOpeningTag){
						deckData.content = reader.content;
					}
				}
			}
		}
		decksDataList.Add(deckData);
	}
    
    private void loadDeck(){
    	loadDeckFromFile(UserData.decryptBinaryFile(Application.persistentDataPath + "/data/decks/" + deckFileToLoad + ".dck"));
    }
	
	/// <summary>
	/// Empties the editor's deck first, then reads tags without scoping them to a deck element and
	/// writes faction, stats and image straight into the editor.
	/// </summary>
	private void loadDeckFromFile(string deckFile){
		deckEditorScript.clearDeckCardsList();
		
		XmlReader reader = new XmlReader(deckFile);
		while(reader.Read()){//Entran totes les etiquetes d'obertura i Tancament
			if(reader.tagName=="type" && reader.isOpeningTag) {
				deckEditorScript.deckFaction = reader.content;
			} else if(reader.tagName=="matches" && reader.isOpeningTag){
				deckEditorScript.deckMatches = int.Parse(reader.content);
				print("deckEditorScript.deckMatches: "+deckEditorScript.deckMatches);
			} else if(reader.tagName=="victories" && reader.isOpeningTag){
				deckEditorScript.deckVictories = int.Parse(reader.content);
			} else if(reader.tagName=="image" && reader.isOpeningTag){
				deckEditorScript.deckImage = (Texture)Resources.Load("DeckImages/"+deckEditorScript.deckFaction+"deck"+int.Parse(reader.content));
				deckEditorScript.deckImageID = int.Parse(reader.content);
			} else if(reader.tagName=="card" && reader.isOpeningTag){
				// Reset for each card so that a card without a copies tag selects nothing; copies
				// must come before script, because script uses the count read so far.
				int copiesCards = 0;
				while(reader.Read("card")){
					if(reader.tagName=="copies" && reader.isOpeningTag){
						// Convert.ToInt16 throws on values above 32767 or on non-numeric text.
						copiesCards =  System.Convert.ToInt16(reader.content);
					} if(reader.tagName=="script" && reader.isOpeningTag) {
						string cardscriptName = reader.content;
						// For each copy, the first card in allCardsList with the matching name is
						// marked selected, then updateLists is called; copies 3 runs this lookup
						// three times.
						for(int i=0; i<copiesCards; i++){
							for(int j=0; j<deckEditorScript.allCardsList.Count; j++){
								if(deckEditorScript.allCardsList[j].name == cardscriptName){
									deckEditorScript.allCardsList[j].GetComponentInChildren<CardBehaviour>().selected = true;
									deckEditorScript.updateLists();
									break;
								}
							}
						}
					}
				}
			}
		}
		showLoadWindow = false;
		resultText = "Deck loaded!";
		print("Deck loaded!");
	}

	void OnGUI() {
		GUI.skin = GUISkin;
		if(showDeckListWindow){
			// Centres the 460×450 window; on a 1280×720 screen it sits at x 410, y 135.
			decksListWindow = new Rect(Screen.width/2 - 230, Screen.height/2 - 225, 460, 450);
			decksListWindow = GUI.Window(4, decksListWindow, showList,  string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		}
		if(showLoadWindow){
			loadWindow = new Rect(Screen.width/2 - 150, Screen.height/2 - 110, 300, 220);
			loadWindow = GUI.Window(0, loadWindow, load, string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		}
		if(showDeleteDeckWindow){
			promptDeleteDeckWindow = new Rect(Screen.width/2 - 200, Screen.height/2 - 140, 400, 280);
			promptDeleteDeckWindow = GUI.Window(0, promptDeleteDeckWindow, promptDeleteDeck,  string.Empty);
			GUI.BeginGroup(new Rect(0, 0, 100, 100));
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Each row shows the deck image as a button, the name with an optional delete button, the
	/// matches and victories, and five rating stars.
	/// </summary>
	void showList(int WindowID){
		gui.MechanicTop(decksListWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label("Select deck");
		GUILayout.Space(5);
		float heightScrollView = 240;
		deckScrollPosition = GUILayout.BeginScrollView(deckScrollPosition, GUILayout.Height(heightScrollView));
		GUILayout.FlexibleSpace();
		foreach(DeckData dataDeck in decksDataList){
			GUILayout.BeginHorizontal();
			GUILayout.Space(18);
			GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height(81));
			if(dataDeck.image!=null)
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), dataDeck.image);
			// Before the file is loaded, every card in the editor's current deck is marked
			// selected and the lists are updated; loadDeck then runs in the same click.
			if(GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "draconianDeckButton")){
				if(GameHelper.fxOn)
	 				audio.Play();
				showDeckListWindow = false;
				showLoadWindow = true;
				deckFileToLoad = dataDeck.name;
				deckEditorScript.deckName = dataDeck.name;
				foreach(Card card in deckEditorScript.deckCardsList){
					card.GetComponentInChildren<CardBehaviour>().selected=true;
				}
				deckEditorScript.updateLists();
				loadDeck();
			}
			GUILayout.Space(5);
			GUILayout.BeginVertical();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(dataDeck.name, "BoldText");
			GUILayout.FlexibleSpace();
			// The two starter decks get no delete button.
			if(dataDeck.name!="Draconian Starter Deck" && dataDeck.name!="Technocrat Starter Deck"){
				if(GUILayout.Button(string.Empty,"DeleteDeckButton")){
					if(GameHelper.fxOn)
		 				audio.Play();
					showDeleteDeckWindow = true;
					showDeckListWindow = false;
					deletingDeckFile = dataDeck.name;
				}
			}
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Matches:", "BoldText");
			GUILayout.FlexibleSpace();
			GUILayout.Label(dataDeck.matches.ToString(), "BoldText");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label("Victories:", "BoldText");
			GUILayout.FlexibleSpace();
			GUILayout.Label(dataDeck.victories.ToString(), "BoldText");
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			// winRatio stays 0 when there are no matches, so there is no division by zero.
			float winRatio = 0;
			if(dataDeck.matches>0){
				winRatio = ((float)dataDeck.victories)/((float)dataDeck.matches);
			}
			// Five star slots, 20 px apart and starting 70 px right of
			// GUILayoutUtility.GetLastRect(), each with a full and a half threshold. For example,
			// 7 victories in 10 matches gives 0.7: full, full, full, half (0.69 ≤ 0.7 < 0.76),
			// then empty.
			if(winRatio>=0.2f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+70, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), fullStarTexture);
			}else if(winRatio>=0.1f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+70, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), halfStarTexture);			
			}else{
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+70, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), emptyStarTexture);			
			}
			
			if(winRatio>=0.4f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+90, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), fullStarTexture);
			}else if(winRatio>=0.3f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+90, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), halfStarTexture);			
			}else{
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+90, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), emptyStarTexture);			
			}
			
			if(winRatio>=0.6f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+110, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), fullStarTexture);
			}else if(winRatio>=0.5f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+110, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), halfStarTexture);			
			}else{
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+110, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), emptyStarTexture);			
			}
			
			if(winRatio>=0.76f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+130, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), fullStarTexture);
			}else if(winRatio>=0.69f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+130, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), halfStarTexture);			
			}else{
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+130, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), emptyStarTexture);			
			}
			
			if(winRatio>=0.95f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+150, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), fullStarTexture);
			}else if(winRatio>=0.87f){
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+150, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), halfStarTexture);			
			}else{
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin+150, GUILayoutUtility.GetLastRect().yMin+20, 20, 20), emptyStarTexture);			
			}
			
			GUILayout.EndVertical();
			
			GUI.skin.GetStyle("BoldText").alignment = TextAnchor.UpperLeft;
			GUILayout.EndHorizontal();
			GUILayout.Label(string.Empty, "Divider");
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndScrollView();
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		// Cancel hides the list and drops the parsed entries; the next click rebuilds them.
		if(GUILayout.Button("Cancel", GUILayout.Width(100))){
			if(GameHelper.fxOn)
	 			audio.Play();
			showDeckListWindow = false;
			decksDataList.Clear();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		GUI.BringWindowToFront(WindowID); 
	}
	
	void load(int WindowID){
		gui.MechanicTop(loadWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label("Loading deck");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.EndVertical();
	}
	
	/// <summary>
	/// Both buttons return to the list after clearing it. OK rebuilds the list through deleteDeck,
	/// and Cancel rebuilds it directly.
	/// </summary>
	void promptDeleteDeck(int WindowID){
		gui.MechanicTop(promptDeleteDeckWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label("Delete deck");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Space(10);
		GUILayout.Label("Are you sure you want to delete " + deletingDeckFile, "BoldText");
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("OK", GUILayout.Width(100))){
			if(GameHelper.fxOn)
	 			audio.Play();
			showDeckListWindow = true;
			showDeleteDeckWindow = false;
			decksDataList.Clear();
			deleteDeck(deletingDeckFile);
		}
		GUILayout.FlexibleSpace();
		if(GUILayout.Button("Cancel", GUILayout.Width(100))){
			if(GameHelper.fxOn)
	 			audio.Play();
			showDeckListWindow = true;
			showDeleteDeckWindow = false;
			decksDataList.Clear();
			getDecksList();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
	
	public void deactivate(){
		guiTexture.enabled = false;
	}
	
	public void activate(){
		guiTexture.enabled = true;
	}
	
	/// <summary>
	/// File.Delete does not throw when the file is already absent. Resetting defaultDeck stops the
	/// preference from naming a deck that no longer has a file. The caller must clear decksDataList
	/// before this call, since getDecksList appends.
	/// </summary>
	private void deleteDeck(string deckFileToDelete){
		System.IO.File.Delete(Application.persistentDataPath + "/data/decks/" + deckFileToDelete + ".dck");
		if(PlayerPrefs.GetString("defaultDeck").Equals(deckFileToDelete)){
			PlayerPrefs.SetString("defaultDeck", string.Empty);
		}
		getDecksList();
	}
}
