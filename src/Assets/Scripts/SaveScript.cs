/*
 * Saves the deck being edited as an encrypted XML file under persistentDataPath/data/decks when
 * this button is clicked. A click first checks that the deck holds exactly 50 cards. checkDeck
 * then looks for a saved deck with the same name: if there is none, it writes a fresh file with
 * zero matches and victories. If there is one, it raises an overwrite prompt whose OK keeps the
 * editor's counts. OnGUI shows each window whose flag is set, and each window's buttons clear its
 * own flag.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
 
public class SaveScript : MonoBehaviour
{
	public Hand deckCards;
    public DeckEditorScript deckEditorScript;
    
    /// <summary>
    /// Rebuilt from scratch by createDeckFile on every call, so the field only holds the latest
    /// XML.
    /// </summary>
    private string deckScript;
    /// <summary>
    /// Each flag keeps its window drawn across OnGUI passes until that window's button clears it.
    /// </summary>
    private bool showWindow = false;
    private bool showOverwriteWindow = false;
    private bool showSavedWindow = false;

    private Rect saveWindow;
    private Rect overwriteWindow;
    private Rect savedWindow;
    private Rect not50CardsWindow;

    public GUISkin GUISkin;
   
    private string resultText = string.Empty;
    private NecromancerGui gui = new NecromancerGui();

    private bool not50Cards=false;

    void OnMouseOver()
    {
        // The hover tint is yellow at half alpha. OnMouseExit sets a fixed grey rather than the
        // texture's original colour.
        guiTexture.color = new Color(1f, 0.9f, 0f, 0.5f);
    }

    void OnMouseExit()
    {
        guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    }

    void OnMouseUp(){
        if (GameHelper.fxOn)
        {
            audio.Play();
        }

        // Only a deck of exactly 50 cards reaches the save path; any other count just raises the
        // warning window.
        if (deckEditorScript.deckCardsList.Count == 50)
        {
            checkDeck();
        }
        else
        {
            not50Cards = true;
        }
    }

    /// <summary>
    /// Builds the deck XML by string concatenation. With update true, the match and victory counts
    /// come from the editor; otherwise both start at 0. Cards are grouped by name in first-seen
    /// order: a list A, B, A gives an entry for A with 2 copies, then B with 1.
    /// </summary>
    private string createDeckFile(bool update)
    {
        // dicc counts copies per card name, while auxList records the order in which names first
        // appear, because Hashtable enumeration order is not defined.
        Hashtable dicc = new Hashtable();
        List<string> auxList = new List<string>();
        deckScript = "<?xml version='1.0' encoding='utf-8'?>";
        deckScript = deckScript + "<deck><type>"+deckEditorScript.deckFaction+"</type>";

        if (update)
        {
            deckScript = deckScript + "<matches>" + deckEditorScript.deckMatches + "</matches>";
        }
        else
        {
            deckScript = deckScript + "<matches>" + 0 + "</matches>";
        }

        if (update)
        {
            deckScript = deckScript + "<victories>" + deckEditorScript.deckVictories + "</victories>";
        }
        else
        {
            deckScript = deckScript + "<victories>" + 0 + "</victories>";
        }
        deckScript = deckScript + "<image>" + deckEditorScript.deckImageID + "</image>";
        deckScript += "<cardlist>";
        foreach (Card c in deckEditorScript.deckCardsList)
        {
            int n = 0;
            
            if (dicc.ContainsKey(c.name))
            {
                dicc[c.name]=((int)dicc[c.name] +1);
                n =(int)( dicc[c.name]);
            } 
            else
            {
                dicc.Add(c.name, 1);
                auxList.Add(c.name);
            }

        }

        foreach (string s in auxList)
        {
            int q = (int)(dicc[s]);
            deckScript = deckScript + "<card><copies>" + q +"</copies><script>"+s+"</script></card>";
        }

        deckScript += "</cardlist></deck>";

        return deckScript;
    }

    /// <summary>
    /// Reads every file in the decks folder. A file that decrypts to null is logged and skipped. A
    /// file whose base name equals the deck name opens the overwrite prompt instead of saving.
    /// Achievements are granted only on this first-save path, not when overwriting.
    /// </summary>
    private void checkDeck()
    {
        bool deckOverwritten = false;
        // GetFiles throws if this folder does not exist.
        DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/data/decks/");
        FileInfo[] decks = dir.GetFiles();
        foreach (FileInfo f in decks)
        {
            string xmlDeck = UserData.decryptBinaryFile(Application.persistentDataPath + "/data/decks/" + f.Name);

            if (xmlDeck != null)
            {
                // The comparison is exact and case-sensitive and ignores the extension, so a file
                // with any extension can match.
                if (deckEditorScript.deckName == Path.GetFileNameWithoutExtension(Application.persistentDataPath + "/data/decks/" + f.Name))
                {
                    showOverwriteWindow=true;
                    deckOverwritten = true;
                }
            }
            else
            {
                print("Error llegint xml de deck. Tal vegada l'arxiu no existeix");
            }

        }

        if(!deckOverwritten){
            string deckContent = createDeckFile(false);
            saveDeck(deckContent, deckEditorScript.deckName);
            showSavedWindow=true;
            UserData.grantAchievement(5);

            if (deckEditorScript.deckFaction == "neutral")
            {
                UserData.grantAchievement(6);
            }
        }
    }

    private void saveDeck(string deckContent, string deckName)
    {
        PlayerPrefs.SetString("defaultDeck", deckName);
        // The file is named deckName.dck inside the same folder that checkDeck scans, so the next
        // save of this name finds it.
        UserData.encryptAndSaveXMLFile(deckContent, Application.persistentDataPath + "/data/decks/" + deckName + ".dck");
        Debug.Log("Nuevo deck creado en " + Application.persistentDataPath + "/data/decks/" + deckName + ".dck");

    }
 
    /// <summary>
    /// The window rects are recomputed on every pass so they stay centred on the current screen
    /// size.
    /// </summary>
    void OnGUI()
    {
        GUI.skin = GUISkin;
        if (showWindow)
        {
            saveWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 175, 400,320);
            saveWindow = GUI.Window(0, saveWindow, save, string.Empty);
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
        if (showOverwriteWindow)
        {
            overwriteWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 175, 400,320);
            overwriteWindow = GUI.Window(0, overwriteWindow, overwrite, string.Empty);
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
        if (showSavedWindow)
        {
            savedWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400,300);
            savedWindow = GUI.Window(0, savedWindow, saved, string.Empty);
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }

        if (not50Cards)
        {
            not50CardsWindow = new Rect(Screen.width / 2 - 200, Screen.height / 2 - 150, 400, 300);
            not50CardsWindow = GUI.Window(0, not50CardsWindow, not50CardsContent, string.Empty);
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Each window callback follows the same layout: a header from MechanicTop, a title, a divider,
    /// message lines, then buttons centred between FlexibleSpace calls.
    /// </summary>
    void save(int WindowID)
    {
        gui.MechanicTop(saveWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Saving deck");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.Label(resultText,"BoldText");
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK",GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
            {
                audio.Play();
            }

            showWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    void not50CardsContent(int WindowID) {
        gui.MechanicTop(not50CardsWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Watch out!");
        GUILayout.Label(string.Empty, "Divider");

        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Your deck must contain exactly 50 cards!","BoldText");
        GUILayout.EndHorizontal();
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
            {
                audio.Play();
            }

            not50Cards = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    void overwrite(int WindowID)
    {
        gui.MechanicTop(overwriteWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Saving deck");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Label("You have a deck with the same name.","BoldText");
        GUILayout.Label("Do you want to overwrite it?", "BoldText");
        GUILayout.Space(10);
        GUILayout.Label(resultText, "BoldText");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
            {
                audio.Play();
            }

            // Passing true carries the stored match and victory counts over from the editor
            // instead of resetting them to zero.
            string deckContent = createDeckFile(true);
            saveDeck(deckContent, deckEditorScript.deckName);

            // Swapping both flags in one click replaces the prompt with the confirmation window on
            // the next pass.
            showOverwriteWindow = false;
            showSavedWindow = true;
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Cancel", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
            {
                audio.Play();
            }

            // Cancel closes the prompt without writing anything.
            showOverwriteWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }
    void saved(int WindowID)
    {
        gui.MechanicTop(savedWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Deck saved");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.Label("The deck has been succesfully saved.","BoldText");
        GUILayout.EndHorizontal();
        GUILayout.Space(20);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK",GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
            {
                audio.Play();
            }

            showSavedWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Hides the button's texture; activate shows it again.
    /// </summary>
    public void deactivate()
    {
        guiTexture.enabled = false;
    }

    public void activate()
    {
        guiTexture.enabled = true;
    }
}
