/*
 * Shows a tutorial chooser window and launches the chosen tutorial in TableScene. Clicking the
 * text sets the static showMenu, turns off the shared menu and resets GameHelper and Stack. OnGUI
 * then draws the chooser as window 8. Each tutorial button sets the static flag of its tutorial
 * class, starts StartTutorial and shows the loading screen. StartTutorial then sets onTutorial,
 * disconnects Photon, waits until it is disconnected and loads TableScene. While showProgressMenu
 * is set, OnGUI instead draws a progress window with id 9, until TableScene can be loaded.
 */
using System.Collections;
using UnityEngine;

public class ToTutorial : MonoBehaviour
{
	public GUIText text;
    public LoadingScreen loadingscreen;
    private NecromancerGui gui = new NecromancerGui();
	
	public GUISkin GUISkin;
	/// <summary>
	/// showMenu is static, so every ToTutorial instance shares it. Update writes it through the
	/// class name.
	/// </summary>
	public static bool showMenu = false;
	private Rect tutorialMenuWindow = new Rect();
    private bool showProgressMenu = false;
	private Rect progressWindow = new Rect();

    void Start()
    {

    }

    private void OnGUI() 
	{		
		
		// Setup and draw everything
		GUI.skin = GUISkin;
		
        // showMenu is checked first, so the chooser takes priority over the progress window when
        // both flags are set.
        if (showMenu)
        {
			// Tutorial window
			this.tutorialMenuWindow = new Rect(Screen.width/2-200, Screen.height/2-175, 400, 320);
            this.tutorialMenuWindow = GUI.Window(8, this.tutorialMenuWindow, this.tutorialMenu, "");
			GUI.BeginGroup(new Rect(0,0,100, 100));
			GUI.EndGroup();
        }
        else if (showProgressMenu)
        {
			//Once the scene is preloaded, show the tutorial menu
			if (Application.CanStreamedLevelBeLoaded("TableScene"))
			{
				// Once TableScene can be loaded, the progress view hands over to the chooser and
				// turns off the shared menu.
				showMenu = true;
				MenuHelper.menuEnabled = false;
			}
			else
			{
				// Show the Load progress
				this.progressWindow = new Rect(Screen.width/2-500, Screen.height/2-190, 400, 380);
				this.progressWindow = GUI.Window(9, this.progressWindow, this.progress, "");
				GUI.BeginGroup(new Rect(0,0,100, 100));
				GUI.EndGroup();
			}
		}
	}
	
	/**
	 * Detected mouse input
	 */
	void OnMouseUp()
	{
		if(MenuHelper.menuEnabled == true)
		{
            if(GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
			showMenu = true;
			// Turning off menuEnabled makes the other menu buttons, which check it, ignore clicks.
			// Only the chooser's Cancel turns it back on.
			MenuHelper.menuEnabled = false;

            // The game state is reset when the chooser opens, before any tutorial is picked.
            GameHelper.Reset();
            Stack.Reset();
		}
	}

	/**
	 * Tutorial menu
	 */
	private void tutorialMenu(int WindowID)
	{
		this.gui.MechanicTop(this.tutorialMenuWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);

		GUILayout.Label("", "Divider");
		
		// A layout button returns true only in the GUI event in which it is clicked.
		if(GUILayout.Button("Basic tutorial"))
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
            BasicTutorial.tutorialEnabled = true;
            StartCoroutine("StartTutorial");
			// StartCoroutine runs StartTutorial up to its first yield straight away. So
			// Disconnect, and LoadLevel if Photon is already disconnected, are called before the
			// loading screen is shown.
			loadingscreen.showLoadingScreen();
		}
		if(GUILayout.Button("Cards flow tutorial"))
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
			FlowTutorial.tutorialEnabled = true;
            StartCoroutine("StartTutorial");
			loadingscreen.showLoadingScreen();
		}

        if (GUILayout.Button("Units tutorial"))
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
            UnitsTutorial.tutorialEnabled = true;
            StartCoroutine("StartTutorial");
			loadingscreen.showLoadingScreen();
		}

		if(GUILayout.Button("Extract & Combat tutorial"))
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
            BattleTutorial.tutorialEnabled = true;
            StartCoroutine("StartTutorial");
			loadingscreen.showLoadingScreen();
		}

        if (GUILayout.Button("Advanced tutorial"))
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
            AdvancedTutorial.tutorialEnabled = true;
            StartCoroutine("StartTutorial");
			loadingscreen.showLoadingScreen();
		}		
		GUILayout.Label("", "Divider");

		GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Cancel", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
			// Cancel closes the chooser and turns the menu back on. It does not undo the resets
			// done when the chooser opened.
			showMenu = false;
			MenuHelper.menuEnabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	
		GUILayout.EndVertical();
		// Bringing the window to the front keeps the chooser above any other GUI windows each time
		// it is drawn.
		GUI.BringWindowToFront(WindowID);
	}
	
	/**
	 * Start tutorial coroutine
	 */
	private IEnumerator StartTutorial()
	{
        // onTutorial is set before the disconnect wait, and nothing here clears it.
        GameHelper.onTutorial = true;
        PhotonNetwork.Disconnect();
        while (PhotonNetwork.connected)
            yield return null;

        Application.LoadLevel("TableScene");
    }
	
	/**
	 * Shows the progressWindow
	 */
	private void progress(int WindowID)
	{
		this.gui.MechanicTop(this.progressWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // This is the same percentage as the deck editor's. For example, 0.25 streamed shows "25
        // %".
        GUILayout.Label("Loading tutorials: " + Mathf.Floor (Application.GetStreamProgressForLevel ("TableScene") * 100) + " %", "BoldText");
        GUILayout.Label("", "Divider");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Cancel"))
        {
			// Cancel in the progress window clears that path and turns the menu back on.
			this.showProgressMenu = false;
			MenuHelper.menuEnabled = true;
        }
        GUILayout.EndVertical();
		GUI.BringWindowToFront(WindowID);
    }
	
         void Update()
         {
             if (guiText.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
             {
                 if (MenuHelper.menuEnabled == true)
                 {
                     if (GameHelper.fxOn == true)
                     {
                         audio.Play();
                     }
                     // This repeats OnMouseUp, so a click on the text opens the chooser by either
                     // route.
                     ToTutorial.showMenu = true;
                     MenuHelper.menuEnabled = false;

                     GameHelper.Reset();
                     Stack.Reset();
                 }
             }
         }
}
