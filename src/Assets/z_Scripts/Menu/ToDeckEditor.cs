/*
 * Opens the deck editor scene from the menu. A click, through OnMouseUp or the hit test in Update,
 * sets showProgress. OnGUI then draws a window showing how much of the DeckEditor level has
 * streamed in, until the level can be loaded. At that point it shows a label and starts
 * StartDeckEditor, which disconnects Photon, waits until it is disconnected, sets
 * DeckEditorScript.deckEditing and loads the scene. The Cancel button in the window clears
 * showProgress.
 */
using System.Collections;
using UnityEngine;

public class ToDeckEditor : MonoBehaviour
{
	public GUIText text;
    public LoadingScreen loadingscreen;
    private NecromancerGui gui = new NecromancerGui();
    private bool showProgress = false;
	/// <summary>
	/// roomLeft is set only once and never cleared, so StartDeckEditor starts at most once for each
	/// instance, even though OnGUI runs many times per frame.
	/// </summary>
	private bool roomLeft = false;
	private Rect showProgressWindow = new Rect();
	public GUISkin guiSkin;
	
    private void OnMouseUp()
    {
        if(MenuHelper.menuEnabled == true)
        {
            if(GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
            showProgress = true;
        }
    }
	
	/**
	 * Draws the UI elements
	 */
	private void OnGUI() 
	{
		GUI.skin = guiSkin;
		
		if (this.showProgress == true)
		{
            //Once the scene is preloaded, immediately load the scene
            if (Application.CanStreamedLevelBeLoaded("DeckEditor"))
            {
				GUI.Label(new Rect(Screen.width/2-140, Screen.height/2 - 50, 280, 100), "Starting deck editor!");
				if (!this.roomLeft)
				{
					this.roomLeft = true;
					StartCoroutine("StartDeckEditor");
				}
				// The early return skips the progress window while the scene switch is under way.
				return;
			}
					
			// Show the Load progress
			this.showProgressWindow = new Rect(Screen.width/2-175, Screen.height/2-115, 350, 230);
			// This uses window id 0. Any other window drawn at the same time needs a different id.
			this.showProgressWindow = GUI.Window(0, this.showProgressWindow, this.showProgressContent, "");
			GUI.BeginGroup(new Rect(0,0,100, 100));
			GUI.EndGroup();
        }
    }

	private IEnumerator StartDeckEditor()
	{
		// Disconnect from the server before loading up a new scene
		PhotonNetwork.Disconnect();
		while(PhotonNetwork.connected)
			yield return null;
		
		// The flag is set only after the disconnect has finished, just before the load.
		DeckEditorScript.deckEditing = true;
		Application.LoadLevel("DeckEditor");
	}
	
	/**
	 * Draws the showProgressWindow
	 */
	private void showProgressContent(int WindowID)
	{
		this.gui.MechanicTop(this.showProgressWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // The stream progress runs from 0 to 1. For example, 0.437 times 100 is 43.7, and flooring
        // it shows "43 %".
        GUILayout.Label("Loading deck editor: " + Mathf.Floor (Application.GetStreamProgressForLevel ("DeckEditor") * 100) + " %", "BoldText");
        GUILayout.Label("", "Divider");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
		
        if (GUILayout.Button("Cancel"))
        {
			// Cancel only hides the window. A later click shows it again, and if the level is
			// ready by then, it goes straight to the editor.
			this.showProgress = false;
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
                showProgress = true;
            }
        }
    }
}
