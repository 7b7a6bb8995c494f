/*
 * Draws a lobby options menu with Unity's immediate-mode GUI. Pressing Escape, when the shared
 * menu flag allows it, opens a game-options window, and that window can swap itself for a shortcut
 * list or a credits window. The volume and FX settings are read from PlayerPrefs when the menu
 * opens. They are written back, along with the GameHelper copies, only on Resume Game, while the
 * corner sound button mutes or restores them at once. The open flag lives in GameHelper and
 * MenuHelper.menuEnabled is cleared while the menu is up, so other scripts see the same state.
 */
using UnityEngine;

public class LobbyMenu : MonoBehaviour
{
	/// <summary>
	/// Kept on a 0 to 100 scale, while the "Sound" preference and the AudioSource volume use 0 to
	/// 1; a stored 0.35 shows here as 35.
	/// </summary>
	public float volumeSlider;
	private bool fxOn;
	public GUISkin GUISkin;
	/// <summary>
	/// All three windows reuse this rect, and each window callback reads its width to size the
	/// header drawn by gui.MechanicTop.
	/// </summary>
	private Rect gameMenuWindow;
	/// <summary>
	/// Backed by a static GameHelper flag, so any code that reads GameHelper.displayingGameMenu
	/// sees whether this menu is open.
	/// </summary>
	private bool displayingGameMenu { get { return GameHelper.displayingGameMenu; } set { GameHelper.displayingGameMenu = value; } }
	private bool displayShortcut;
	private bool displayCredits;
	/// <summary>
	/// Public, but OnGUI overwrites it every pass from MenuHelper.menuEnabled.
	/// </summary>
	public bool mayBeDisplayed;
	public AudioClip buttonAudio;

	private NecromancerGui gui = new NecromancerGui ();

	void Start ()
	{
	}

	void Update ()
	{
		// Restarts the attached music whenever it has stopped and the clip is loaded, reapplying
		// the saved volume (default 1) each time rather than the unsaved slider value.
		if (!this.audio.isPlaying && this.audio.clip.isReadyToPlay) {
			this.audio.volume = PlayerPrefs.GetFloat ("Sound",1f);
			this.audio.Play ();
		}
	}

	/// <summary>
	/// Any nonzero FxEnabled counts as on, and a missing key defaults to on. Clearing
	/// MenuHelper.menuEnabled makes mayBeDisplayed false on the next OnGUI, so Escape cannot reopen
	/// the menu until Resume Game sets the flag again.
	/// </summary>
	public void Enable(){
		displayingGameMenu = true;
		volumeSlider = PlayerPrefs.GetFloat ("Sound",1f) * 100f;
		int fx = PlayerPrefs.GetInt ("FxEnabled", 1);
		if (fx == 0) {
			fxOn =false;
		} else{ 
			fxOn = true;
		}
		MenuHelper.menuEnabled = false;
	}

	void OnGUI ()
	{
		Event e = Event.current;

		GUI.skin = GUISkin;

		if(MenuHelper.menuEnabled){
			mayBeDisplayed = true;
		}else{
			mayBeDisplayed =false;
		}

		if (e.isKey){
			if (e.rawType == EventType.KeyDown && e.keyCode == KeyCode.Escape && !displayingGameMenu && mayBeDisplayed) {			
				Enable ();
			}
		}

		// While the shortcut or credits flag is set, this window is hidden; displayingGameMenu
		// stays true, so clearing those flags brings it back.
		if (displayingGameMenu && !displayShortcut && !displayCredits) {
			// The rect is rebuilt every pass, centred horizontally and 240 pixels above the
			// vertical centre; on a 1024x768 screen it starts at x 362, y 144.
			gameMenuWindow = new Rect (Screen.width / 2 - 150, Screen.height /2 - 240,300,290);
			// Window IDs 5, 6 and 7 keep the three windows distinct to Unity's window system.
			gameMenuWindow = GUI.Window (5, gameMenuWindow, displayGameMenuWindow, string.Empty);
			GUI.BeginGroup (new Rect(0,0,100,100));
			GUI.EndGroup();
		}

		if (displayShortcut) {
			gameMenuWindow = new Rect (Screen.width / 2 - 250, Screen.height /2 - 240,500,400);
			gameMenuWindow = GUI.Window (6, gameMenuWindow, displayShortcutWindow, string.Empty);
			GUI.BeginGroup (new Rect(0,0,100,100));
			GUI.EndGroup();
		}

		if (displayCredits) {
			gameMenuWindow = new Rect (Screen.width / 2 - 250, Screen.height /2 - 240,500,350);
			gameMenuWindow = GUI.Window (7, gameMenuWindow, displayCreditsWindow, string.Empty);
			GUI.BeginGroup (new Rect(0,0,100,100));
			GUI.EndGroup();
		}						

		// The style shows the current state. Muting zeroes volume and FX and saves at once, and
		// unmuting always restores full volume and FX on, whatever the earlier values were.
		if (this.audio.volume > 0) {
			if (GUI.Button (new Rect (970f, 5f, 30f, 30f), string.Empty, "SoundButton")) {
				this.audio.volume = 0f;
				volumeSlider = 0f;
				fxOn = false;
				PlayerPrefs.SetFloat("Sound",this.audio.volume);
				PlayerPrefs.SetInt ("FxEnabled", 0);
				GameHelper.musicValue = this.audio.volume;
				GameHelper.fxOn = fxOn;
			}
		} else {
			if (GUI.Button (new Rect (970f, 5f, 30f, 30f), string.Empty, "SoundButtonDisabled")) {
				this.audio.volume = 1f;
				volumeSlider = 100f;
				fxOn = true;
				PlayerPrefs.SetFloat("Sound",this.audio.volume);
				PlayerPrefs.SetInt ("FxEnabled", 1);
				GameHelper.musicValue = this.audio.volume;
				GameHelper.fxOn = fxOn;
			}
		}		 
	}

	public void displayGameMenuWindow (int WindowID)
	{
		gui.MechanicTop (gameMenuWindow.width);
		
		GUILayout.BeginVertical ();
		
		GUILayout.Space (10);
			
		GUILayout.Label (string.Empty, "Divider");
		GUILayout.Label ("Game Options");
		GUILayout.Label (string.Empty, "Divider");

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Game Volume: ", "BoldText");
		// The cast truncates, so a slider at 35.9 displays 35.
		GUILayout.Label (((int)volumeSlider).ToString(),"BoldText");
		// Placed with a fixed rect inside the window rather than by layout, so its position does
		// not follow the labels.
		volumeSlider = GUI.HorizontalSlider (new Rect(140f,123f,100f,30f), volumeSlider, 0f, 100f);
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("FX Enabled: ", "BoldText");
		// Slider and toggle changes stay in these fields only; nothing reaches the audio source or
		// PlayerPrefs until Resume Game.
		fxOn = GUILayout.Toggle (fxOn, string.Empty);
		GUILayout.EndHorizontal ();

		GUILayout.Space (10);

		GUILayout.BeginHorizontal ();
		if (GUILayout.Button ("Shortcut List")) {
			// The click sound follows the current, possibly unsaved, toggle, at 0.4 of the source
			// volume.
			if (fxOn) {
				this.audio.PlayOneShot (buttonAudio, 0.4f);
			}
			displayShortcut = true;
		}
		if (GUILayout.Button ("Credits")) {
			if (fxOn) {
				this.audio.PlayOneShot (buttonAudio, 0.4f);
			}
			displayCredits = true;
		}
		GUILayout.EndHorizontal ();	

		GUILayout.Label (string.Empty, "Divider");	

		GUILayout.BeginHorizontal ();		
		GUILayout.FlexibleSpace ();
		if (GUILayout.Button ("Resume Game", GUILayout.Width (120))) {
			// Converts back to the 0 to 1 scale (slider 50 gives 0.5), saves both preferences,
			// publishes them to GameHelper, closes the menu and re-enables Escape.
			this.audio.volume = volumeSlider/100;
			PlayerPrefs.SetFloat("Sound",this.audio.volume);
			int fx = fxOn == true ? 1 : 0;
			PlayerPrefs.SetInt ("FxEnabled", fx);
			GameHelper.musicValue = this.audio.volume;
			GameHelper.fxOn = fxOn;
			displayingGameMenu = false;
			MenuHelper.menuEnabled = true;

			// Played after the new volume is applied, so the click is scaled by it and is silent
			// at volume 0.
			if (fxOn) {
				this.audio.PlayOneShot (buttonAudio, 0.4f);
			}
		}
		
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		
		GUILayout.EndVertical ();
		
		// Makes the whole window area a drag handle.
		GUI.DragWindow (new Rect (0, 0, 10000, 10000));
		GUI.BringWindowToFront (WindowID);
	}

	/// <summary>
	/// Static list of key bindings; its OK button returns to the options window.
	/// </summary>
	public void displayShortcutWindow (int WindowID)
	{
		gui.MechanicTop (gameMenuWindow.width);
		
		GUILayout.BeginVertical ();
		
		GUILayout.Space (10);
		
		GUILayout.Label (string.Empty, "Divider");
		GUILayout.Label ("Shortcut List");
		GUILayout.Label (string.Empty, "Divider");		

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Esc key:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Game options", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Tab key:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Pass", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Ctrl key:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("If you hold this key when you perform an action you will", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("keep the initiative (you'll be able to react to your own action)", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Space bar:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Stop timer", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Left/Right arrow key:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Move areas left/right", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Z key/Central mouse button:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Zoom in/out a card", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("C key/Right mouse button:", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Cancel an action waiting for a target", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.Label (string.Empty, "Divider");
		
		GUILayout.BeginHorizontal ();		
		GUILayout.FlexibleSpace ();
		if (GUILayout.Button ("OK", GUILayout.Width (100))) {
			if (fxOn) {
				this.audio.PlayOneShot (buttonAudio, 0.4f);
			}
			// The options window reappears on the next OnGUI because displayingGameMenu is still
			// true.
			displayShortcut = false;		
		}
		
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		
		GUILayout.EndVertical ();
		
		GUI.BringWindowToFront (WindowID);
	}

	/// <summary>
	/// Static credits text with the same OK handling as the shortcut window; unlike the options
	/// window, it has no drag handle.
	/// </summary>
	public void displayCreditsWindow (int WindowID)
	{
		gui.MechanicTop (gameMenuWindow.width);
		
		GUILayout.BeginVertical ();
		
		GUILayout.Space (10);
		
		GUILayout.Label (string.Empty, "Divider");		

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Kardfy is: ", "BoldOutlineText");
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal (); 		

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Alex Sample", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Webpage programmer", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Sam Example", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Programmer and lead ingame graphic designer", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Max Example", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Programmer and lead game designer", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.BeginHorizontal ();
		GUILayout.Label ("Chris Placeholder", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Graphic designer", "BoldText");
		GUILayout.EndHorizontal ();

		GUILayout.Label (string.Empty, "Divider");

		GUILayout.BeginHorizontal ();
		GUILayout.FlexibleSpace ();
		GUILayout.Label ("Music by  Jordan Demo", "BoldText");
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal (); 

		GUILayout.Label (string.Empty, "Divider");

		GUILayout.Space (20);



		GUILayout.BeginHorizontal ();		
		GUILayout.FlexibleSpace ();
		if (GUILayout.Button ("OK", GUILayout.Width (100))) {
			if (fxOn) {
				this.audio.PlayOneShot (buttonAudio, 0.4f);
			}
			displayCredits = false;		
		}
		
		GUILayout.FlexibleSpace ();
		GUILayout.EndHorizontal ();
		
		GUILayout.EndVertical ();
		
		GUI.BringWindowToFront (WindowID);
	}
}
