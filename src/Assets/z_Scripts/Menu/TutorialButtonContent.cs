/*
 * Draws a panel of tutorials while show() has been called and the shared menu is enabled. It has
 * five rows, each with an image, a launch button and a completion icon. Each icon comes from
 * UserData.userProgress.tutorials at that row's index. A launch button sets that tutorial's static
 * flag, starts StartTutorial and shows the loading screen. StartTutorial resets GameHelper and
 * Stack, sets onTutorial, disconnects Photon, waits until it is disconnected and loads TableScene.
 * show and hide only set the showing flag, and OnGUI does all the drawing.
 */
using System.Collections;
using UnityEngine;

public class TutorialButtonContent : MonoBehaviour
{
	public GUISkin GUISkin;
	public LoadingScreen loadingscreen;
	protected NecromancerGui gui = new NecromancerGui();
	public Texture tutorialImage1; 
	public Texture tutorialImage2;
	public Texture tutorialImage3;
	public Texture tutorialImage4;
	public Texture tutorialImage5;
	public Texture completedIconOff;
	public Texture completedIconOn;
	
	/// <summary>
	/// OnGUI checks this flag on every GUI event. The panel appears and disappears only through
	/// show and hide.
	/// </summary>
	private bool showing = false;
	
	/// <summary>
	/// Show the content.
	/// </summary>
	public void show()
	{
		this.showing = true;
	}
	
	/// <summary>
	/// Hide the content.
	/// </summary>
	public void hide()
	{
		this.showing = false;
	}
	
	/// <summary>
	/// Called when the UI Elements are drawn.
	/// </summary>
	void OnGUI() 
	{
		// Setup and draw everything
		Event e = Event.current;
		GUI.skin = GUISkin;
		
		// Tutorial info window
		if(showing == true && MenuHelper.menuEnabled == true)
		{
			// Rectangles inside the group are relative to its corner. For example, on a 1024x768
			// screen the group sits at (352, 194) and is 320 by 350.
			GUI.BeginGroup(new Rect(Screen.width/2-160, Screen.height/2-190, 320, 350));			
			// The empty label takes up a layout slot. GetLastRect returns that slot, and the row's
			// image, button and icon are all placed relative to it.
			GUILayout.Label("", "EmptyLabel");
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), this.tutorialImage1);
				if(GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Basic tutorial"))
				{
					if(GameHelper.fxOn == true)
					{
						audio.Play();
					}
					BasicTutorial.tutorialEnabled = true;
					StartCoroutine("StartTutorial");
					this.loadingscreen.showLoadingScreen();
				}
				// tutorials needs at least five entries, and indices 0 to 4 match the rows from
				// top to bottom. A value other than 0 or 1 draws no icon.
				if (UserData.userProgress.tutorials[0] == 0)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOff);
				}
				else if (UserData.userProgress.tutorials[0] == 1)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOn);
				}
				// The 70 pixel space follows the 68 pixel high image, which pushes the next row's
				// label slot below this row.
				GUILayout.Space(70);

				GUILayout.Label("", "EmptyLabel");
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), this.tutorialImage2);
				if(GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Cards flow tutorial"))
				{
					if(GameHelper.fxOn == true)
					{
						audio.Play();
					}
					FlowTutorial.tutorialEnabled = true;
					StartCoroutine("StartTutorial");
					this.loadingscreen.showLoadingScreen();
				}
				// Index 1 decides the icon for the Cards flow row, using the same 0 or 1 rule.
				if (UserData.userProgress.tutorials[1] == 0)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOff);
				}
				else if (UserData.userProgress.tutorials[1] == 1)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOn);
				}
				GUILayout.Space(70);
				
				GUILayout.Label("", "EmptyLabel");
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), this.tutorialImage3);
				if(GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Units tutorial"))
				{
					if(GameHelper.fxOn == true)
					{
						audio.Play();
					}
					UnitsTutorial.tutorialEnabled = true;
					StartCoroutine("StartTutorial");
					this.loadingscreen.showLoadingScreen();
				}
				// Index 2 decides the icon for the Units row.
				if (UserData.userProgress.tutorials[2] == 0)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOff);
				}
				else if (UserData.userProgress.tutorials[2] == 1)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOn);
				}
				GUILayout.Space(70);

				GUILayout.Label("", "EmptyLabel");
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), this.tutorialImage4);
				if(GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Extract & Combat tutorial"))
				{
					if(GameHelper.fxOn == true)
					{
						audio.Play();
					}
					BattleTutorial.tutorialEnabled = true;
					StartCoroutine("StartTutorial");
					this.loadingscreen.showLoadingScreen();
				}
				// Index 3 decides the icon for the Extract & Combat row.
				if (UserData.userProgress.tutorials[3] == 0)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOff);
				}
				else if (UserData.userProgress.tutorials[3] == 1)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOn);
				}
				GUILayout.Space(70);

				GUILayout.Label("", "EmptyLabel");
				GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), this.tutorialImage5);
				if(GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Advanced tutorial"))
				{
					if(GameHelper.fxOn == true)
					{
						audio.Play();
					}
					AdvancedTutorial.tutorialEnabled = true;
					StartCoroutine("StartTutorial");
					this.loadingscreen.showLoadingScreen();
				}
				// Index 4 decides the icon for the Advanced row. No space follows it because it is
				// the last row.
				if (UserData.userProgress.tutorials[4] == 0)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOff);
				}
				else if (UserData.userProgress.tutorials[4] == 1)
				{
					GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin+15, 33, 33), this.completedIconOn);
				}
			// EndGroup has to pair with the BeginGroup above, or the GUI state becomes unbalanced.
			GUI.EndGroup();
		}	
	}
	
	/// <summary>
	/// Starts the tutorial.
	/// </summary>
	private IEnumerator StartTutorial()
	{
        // This version resets GameHelper and Stack inside the coroutine, at launch time, rather
        // than when the panel opens.
        GameHelper.Reset();
        Stack.Reset();

        GameHelper.onTutorial = true;
        PhotonNetwork.Disconnect();
        // The coroutine waits frame by frame until Photon is disconnected before it loads the
        // table scene.
        while (PhotonNetwork.connected)
            yield return null;

        Application.LoadLevel("TableScene");
    }
}
