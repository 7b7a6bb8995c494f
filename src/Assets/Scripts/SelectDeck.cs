/*
 * Shows the chosen deck in a bottom-right panel with its name, image, match count, victory count
 * and a five-star win-rate rating. Clicking the deck image opens a modal window that lists every
 * entry in decksDataList with the same data. Picking an entry copies it into selectedDeck, writes
 * its name and content to UserData, stores its name in PlayerPrefs and closes the window. While
 * the window is open, MenuHelper.menuEnabled is set to false. Cancel or a pick sets it back to
 * true.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectDeck : MonoBehaviour {
	/// <summary>
	/// Set to true by the deck-image button and back to false by a pick or Cancel; it decides
	/// whether the list window is drawn.
	/// </summary>
	bool showSelectDeckWindow;
	Rect selectDeckWindow;
	public GUISkin GUISkin;
	NecromancerGui gui = new NecromancerGui();
	
	Vector2 deckScrollPosition = new Vector2(0,0);
	
	/// <summary>
	/// One saved deck as listed in the picker; isDefault is kept as an int and imageID next to
	/// image.
	/// </summary>
	public struct DeckData 
	{
		public string name;
		public int id;
		public int isDefault;
		public string content;
		
		public string faction;
		
		public int matches;
		public int victories;
		
		public Texture image;
		public int imageID;
	}
	
	/// <summary>
	/// A default struct has a null faction, so the bottom-right panel stays hidden until a deck is
	/// assigned here.
	/// </summary>
	public DeckData selectedDeck;
	
	public List<DeckData> decksDataList = new List<DeckData>();
	
	public Texture2D technocratDeckTexture;
	public Texture2D draconianDeckTexture;
	public Texture2D neutralDeckTexture;
	public Texture2D fullStarTexture;
	public Texture2D halfStarTexture;
	public Texture2D emptyStarTexture;
	
	// Use this for initialization
	void Start () 
	{
		showSelectDeckWindow = false;
	}
	
	void OnGUI()
	{
        GUI.skin = GUISkin;

        // Base
        GUI.Label(new Rect(Screen.width - 340, Screen.height - 110, 200, 150), string.Empty, "WindowButton");

		if (showSelectDeckWindow)
		{
            float height = decksDataList.Count * 100 + 220;
            if (height > 450)
                height = 450;
            // The window is 460 wide and 450 tall, centred horizontally by subtracting half its
            // width (230).
            selectDeckWindow = new Rect(Screen.width / 2 - 230, Screen.height / 2 - 250, 460, 450);

            // Window id 4 is drawn through the selectDeck callback, and any drag result is stored
            // back into selectDeckWindow.
            selectDeckWindow = GUI.Window(4, selectDeckWindow, selectDeck, string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
		}

        // Uses the null faction as a "no deck chosen yet" test before drawing the panel.
        if (selectedDeck.faction != null)
        {
            //Draw squad
            GUI.skin.GetStyle("BoldText").alignment = TextAnchor.MiddleCenter;
            GUI.Label(new Rect(Screen.width - 330, Screen.height - 110, 180, 30), selectedDeck.name, "BoldText");

            GUI.DrawTexture(new Rect(Screen.width - 315, Screen.height - 85, 55, 81), selectedDeck.image);

            // Select squad button
            if (GUI.Button(new Rect(Screen.width - 315, Screen.height - 85, 55, 81), string.Empty, "DraconianDeckButton"))
            {
                // The click only counts while the main menu is enabled; disabling the menu while
                // the window is open stops this button from reopening it.
                if (MenuHelper.menuEnabled)
                {
                    print("Clicked");
                    if (GameHelper.fxOn)
                        audio.Play();
                    showSelectDeckWindow = true;
                    MenuHelper.menuEnabled = false;
                }
            }

            // Draw selected squad data
            GUI.Label(new Rect(Screen.width - 270, Screen.height - 80, 100, 30), "Matches:", "BoldText");
            GUI.Label(new Rect(Screen.width - 225, Screen.height - 80, 100, 30), selectedDeck.matches.ToString(), "BoldText");
            GUI.Label(new Rect(Screen.width - 270, Screen.height - 60, 100, 30), "Victories:", "BoldText");
            GUI.Label(new Rect(Screen.width - 225, Screen.height - 60, 100, 30), selectedDeck.victories.ToString(), "BoldText");

            // Stays 0 for a deck with no matches, which avoids dividing by zero. The float cast
            // keeps the fraction; for example, 7 victories out of 10 matches gives 0.7 instead of
            // 0.
            float ratio = 0;
            if (selectedDeck.matches > 0)
                ratio = selectedDeck.victories / (float)selectedDeck.matches;

            // Each of the five stars has its own full and half threshold. With a ratio of 0.7, the
            // first three stars are full, the fourth is half (0.69 <= 0.7 < 0.76) and the fifth is
            // empty.
            if (ratio >= 0.2f)
                GUI.DrawTexture(new Rect(Screen.width - 260, Screen.height - 30, 20, 20), fullStarTexture);
            else if (ratio >= 0.1f)
                GUI.DrawTexture(new Rect(Screen.width - 260, Screen.height - 30, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(Screen.width - 260, Screen.height - 30, 20, 20), emptyStarTexture);

            if (ratio >= 0.4f)
                GUI.DrawTexture(new Rect(Screen.width - 240, Screen.height - 30, 20, 20), fullStarTexture);
            else if (ratio >= 0.3f)
                GUI.DrawTexture(new Rect(Screen.width - 240, Screen.height - 30, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(Screen.width - 240, Screen.height - 30, 20, 20), emptyStarTexture);

            if (ratio >= 0.6f)
                GUI.DrawTexture(new Rect(Screen.width - 220, Screen.height - 30, 20, 20), fullStarTexture);
            else if (ratio >= 0.5f)
                GUI.DrawTexture(new Rect(Screen.width - 220, Screen.height - 30, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(Screen.width - 220, Screen.height - 30, 20, 20), emptyStarTexture);

            if (ratio >= 0.76f)
                GUI.DrawTexture(new Rect(Screen.width - 200, Screen.height - 30, 20, 20), fullStarTexture);
            else if (ratio >= 0.69f)
                GUI.DrawTexture(new Rect(Screen.width - 200, Screen.height - 30, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(Screen.width - 200, Screen.height - 30, 20, 20), emptyStarTexture);

            if (ratio >= 0.95f)
                GUI.DrawTexture(new Rect(Screen.width - 180, Screen.height - 30, 20, 20), fullStarTexture);
            else if (ratio >= 0.87f)
                GUI.DrawTexture(new Rect(Screen.width - 180, Screen.height - 30, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(Screen.width - 180, Screen.height - 30, 20, 20), emptyStarTexture);

            GUI.skin.GetStyle("BoldText").alignment = TextAnchor.UpperLeft;
        }
	}

    //Select Squad
    void selectDeck(int WindowID)
    {
        gui.MechanicTop(selectDeckWindow.width);

        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Select deck");
        GUILayout.Space(5);

        // Despite its name, this value sets the height of the scroll view, 240 pixels.
        int listWidth = 240;

        deckScrollPosition = GUILayout.BeginScrollView(deckScrollPosition, GUILayout.Height(listWidth));
        GUILayout.FlexibleSpace();
        foreach (DeckData d in decksDataList)
        {
            GUILayout.BeginHorizontal();
			GUILayout.Space(18);
			// The empty label reserves a 55 by 81 slot. GetLastRect then returns that slot, so the
			// image and an invisible button can be drawn over it.
			GUILayout.Label(string.Empty, "BoldText", GUILayout.Width(55), GUILayout.Height(81));
			if(d.image != null)
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), d.image);
            // Choosing a deck closes the window, publishes its name and content through UserData,
            // keeps its name under the "defaultDeck" preference and re-enables the menu.
            if (GUI.Button(GUILayoutUtility.GetLastRect(), string.Empty, "draconianDeckButton"))
            {
                if (GameHelper.fxOn)
                    audio.Play();
                showSelectDeckWindow = false;

                UserData.deckName = d.name;
                UserData.deckContent = d.content;

                // DeckData is a struct, so this stores a copy, and the panel then shows the
                // selected deck.
                selectedDeck = d;

                PlayerPrefs.SetString("defaultDeck", d.name);
                MenuHelper.menuEnabled = true;
            }
            GUILayout.Space(5);
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label(d.name, "BoldText");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Matches:", "BoldText");
            GUILayout.FlexibleSpace();
            GUILayout.Label(d.matches.ToString(), "BoldText");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            GUILayout.Label("Victories:", "BoldText");
            GUILayout.FlexibleSpace();
            GUILayout.Label(d.victories.ToString(), "BoldText");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            // Uses the same star thresholds as the bottom-right panel. Each star is placed 20
            // pixels below the last laid-out rect, the Victories row, and spaced 20 pixels apart
            // starting 70 pixels in.
            float ratio = 0;
            if (d.matches > 0)
                ratio = d.victories / (float)d.matches;

            if (ratio >= 0.2f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 70, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), fullStarTexture);
            else if (ratio >= 0.1f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 70, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 70, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), emptyStarTexture);

            if (ratio >= 0.4f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), fullStarTexture);
            else if (ratio >= 0.3f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), emptyStarTexture);

            if (ratio >= 0.6f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 110, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), fullStarTexture);
            else if (ratio >= 0.5f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 110, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 110, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), emptyStarTexture);

            if (ratio >= 0.76f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 130, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), fullStarTexture);
            else if (ratio >= 0.69f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 130, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 130, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), emptyStarTexture);

            if (ratio >= 0.95f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 150, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), fullStarTexture);
            else if (ratio >= 0.87f)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 150, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), halfStarTexture);
            else
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 150, GUILayoutUtility.GetLastRect().yMin + 20, 20, 20), emptyStarTexture);

            GUILayout.EndVertical();
            // Puts BoldText back to UpperLeft alignment so later labels using the shared style are
            // not affected.
            GUI.skin.GetStyle("BoldText").alignment = TextAnchor.UpperLeft;
            GUILayout.EndHorizontal();
            GUILayout.Label(string.Empty, "Divider");
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndScrollView();	
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Cancel closes the window without changing selectedDeck and gives input back to the menu.
        if (GUILayout.Button("Cancel", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
                audio.Play();
            showSelectDeckWindow = false;
            MenuHelper.menuEnabled = true;
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
        // Keeps this window above other GUI windows while it is open.
        GUI.BringWindowToFront(WindowID);
    }	
}
