/*
 * Draws an options menu with Unity's immediate-mode GUI: a main window that opens a shortcut list
 * or a settings window, loads the Credits scene, or hands control back to parentMenu. Start copies
 * saved preferences (volume, FX flag, quality) and the live screen state into fields, and keeps
 * "previous" copies so the settings OK handler can tell what actually changed. OnGUI rebuilds
 * every window rect each frame from the screen size plus the offsets inherited from Menu. Each
 * window callback only flips display flags, which OnGUI reads on the next frame. The settings OK
 * button writes the choices to PlayerPrefs and GameHelper, applies quality, and reloads the
 * current scene after a resolution or fullscreen change, marking OPTIONS as the destination so
 * Start reopens this menu.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenu : Menu {

    #region VARIABLES

    /// <summary>
    /// Holds the music volume on a 0–100 scale while audio.volume uses 0–1, so a stored 0.6 shows
    /// here as 60.
    /// </summary>
    public float volumeSlider;

    /// <summary>
    /// Controls only whether button clicks play buttonAudio. Start clears it when FxEnabled reads
    /// 0, and because GetInt returns 0 for a missing key, a fresh install starts with FX off.
    /// </summary>
    private bool fxOn = true;

    public AudioClip ambience;

    /// <summary>
    /// Taken from Screen.resolutions in Start. selectedResolution indexes into it and is the value
    /// the settings window pages through.
    /// </summary>
    private Resolution[] resolutions;
    private int selectedResolution;
    private Boolean fullscreen = true;
    private Boolean musicOn;

    #region WINDOW POSITIONS

    Rect gameMenuWindow;
    Rect shortcutsMenuWindow;
    Rect creditsMenuWindow;
    Rect settingsMenuWindow;

    #endregion

    #region BOOLEANS

    private bool displayShortcut;
    private bool displayCredits;
    private bool displaySettings;
    /// <summary>
    /// previousResolution and previousFullScreen are captured in Start and compared on OK to decide
    /// whether the scene must reload.
    /// </summary>
    private int previousResolution;
    private bool previousFullScreen = true;

    /// <summary>
    /// The quality slider value, kept at level * 20, so level 3 is 60. Reading it back uses
    /// (int)(value / 20): 100 gives 5 and 59.9 gives 2.
    /// </summary>
    float actualQuality;
    int previousQuality;

    #endregion

    #endregion

    public OptionsMenu(){ }

    #region START

    /// <summary>
    /// Hides Menu.Start with new and runs the base first. When a settings reload set the
    /// destination to OPTIONS, the menu shows itself at once; otherwise it is parked one screen
    /// height above view until something shows it.
    /// </summary>
    new void Start() {

        base.Start();

        if (MenuHelper.menuDestination == MenuHelper.MenuDestination.OPTIONS) {
            showMenu();
        } else {
            offsetY = -Screen.height;
        }

        enabledMenu = false;

        audio.clip = ambience;
        resolutions = Screen.resolutions;
        
        // Sound defaults to 1 (full volume) when it was never saved.
        audio.volume = PlayerPrefs.GetFloat("Sound", 1);
        
        volumeSlider = audio.volume * 100;

        fullscreen = Screen.fullScreen;

        if (PlayerPrefs.GetInt("FxEnabled") == 0) {
            fxOn = false;
        }

        // XAPUZAS PARA QUE LA RESOLUCION APAREZCA CORRECTA A LA PRIMERA
        int count = 0;
        // Picks the first entry whose width and height match the current resolution, ignoring
        // refresh rate. If nothing matches, selectedResolution stays 0, which is also what
        // previousResolution was initialised to.
        foreach (Resolution r in Screen.resolutions) {
            if (r.width == Screen.currentResolution.width
                && r.height == Screen.currentResolution.height) {
                selectedResolution = count;
                previousResolution = selectedResolution;
                break;
            }
            count++;
        }
        
        fullscreen = Screen.fullScreen;
        previousFullScreen = fullscreen;

        // Quality defaults to level 5 when unsaved; that level becomes slider value 100.
        actualQuality = PlayerPrefs.GetInt("Quality", 5);
        previousQuality = (int)actualQuality;
        actualQuality = actualQuality * 20;



    }

    #endregion

    #region UPDATE
    /// <summary>
    /// Restarts the ambience clip whenever it stops, so it keeps looping while the component is
    /// enabled.
    /// </summary>
    void Update() {
        base.Update();

        if (!audio.isPlaying) {
            audio.Play();
        }
    }
    #endregion

    #region GUI

    /// <summary>
    /// Windows are drawn only while MenuHelper.menuEnabled is set, and each uses its own ID (5 to
    /// 8). The rects are rebuilt every frame, so the windows stay centred and follow the slide
    /// offsets.
    /// </summary>
    void OnGUI() {

        base.OnGUI();

        // Si el menu esta activado
        if (MenuHelper.menuEnabled) {
            // A 300x400 window centred on screen: on 1920x1080 with zero offsets it starts at x =
            // 810, y = 340.
            gameMenuWindow = new Rect((Screen.width / 2) - 150 + offsetX, (Screen.height / 2) - 200 + offsetY, 300, 400);
            gameMenuWindow = GUI.Window(5, gameMenuWindow, displayGameMenuWindow, string.Empty);
            // Perform proper click blocker
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();

            // Drawn after the main window, and its callback brings it to the front, so it sits on
            // top while open.
            if (displayShortcut) {
                shortcutsMenuWindow = new Rect((Screen.width / 2) - 250 + offsetX, (Screen.height / 2) - 220 + offsetY, 500, 440);
                shortcutsMenuWindow = GUI.Window(6, shortcutsMenuWindow, displayShortcutWindow, string.Empty);
                // Perform proper click blocker
                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
            }

            if (displayCredits) {
                creditsMenuWindow = new Rect((Screen.width / 2) - 250 + offsetX, (Screen.height / 2) - 220 + offsetY, 500, 440);
                creditsMenuWindow = GUI.Window(7, creditsMenuWindow, displayCreditsWindow, string.Empty);
                // Perform proper click blocker
                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
            }

            if (displaySettings) {
                settingsMenuWindow = new Rect((Screen.width / 2) - 250 + offsetX, (Screen.height / 2) - 175 + offsetY, 500, 350);
                settingsMenuWindow = GUI.Window(8, settingsMenuWindow, displaySettingsWindow, string.Empty);
                // Perform proper click blocker
                GUI.BeginGroup(new Rect(0, 0, 100, 100));
                GUI.EndGroup();
            }

        }

    }

    /// <summary>
    /// Each button sets a flag or changes scene; nothing here draws the other windows directly.
    /// </summary>
    public void displayGameMenuWindow(int WindowID) {
        gui.MechanicTop(gameMenuWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Game Options");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(10);
        if (GUILayout.Button("Settings")) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displaySettings = true;
        }
        if (GUILayout.Button("Shortcut List")) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displayShortcut = true;
        }
        if (GUILayout.Button("Credits")) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            // Opens the separate Credits scene rather than the in-menu credits window.
            Application.LoadLevel("Credits");
        }

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Disables this menu, slides it upward and shows parentMenu. menuEnabled stays true so the
        // parent's windows keep drawing.
        if (GUILayout.Button("Back", GUILayout.Width(100))) {
            enabledMenu = false;
            hideToTop();
            parentMenu.showMenu();
            MenuHelper.menuEnabled = true;
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        // Called last so this window is raised above the others every frame it is drawn.
        GUI.BringWindowToFront(WindowID);
    }

    /// <summary>
    /// Static text only. The Ctrl description runs over two rows, and the second row is pushed
    /// right by a leading flexible space so it lines up under the first.
    /// </summary>
    public void displayShortcutWindow(int WindowID) {

        gui.MechanicTop(shortcutsMenuWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Shortcut List");
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Esc key:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Game options", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Tab key:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Pass", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Ctrl key:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("If you hold this key when you perform an action you will", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("keep the initiative (you'll be able to react to your own action)", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Space bar:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Stop timer", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Left/Right arrow key:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Move areas left/right", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Z key/Mouse wheel:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Zoom in/out a card", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("C key/Right mouse button:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Cancel an action waiting for a target", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.Space(5);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(5);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        // Closing only clears the flag; the window stops drawing on the next OnGUI pass.
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displayShortcut = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUI.BringWindowToFront(WindowID);
    }

    /// <summary>
    /// Static text with one OK button that clears displayCredits.
    /// </summary>
    public void displayCreditsWindow(int WindowID) {

        gui.MechanicTop(creditsMenuWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Kardfy is: ", "BoldOutlineText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Alex Example", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Webpage programmer", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Jordan Sample", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Programmer and lead ingame graphic designer", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Casey Sample", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Programmer and lead game designer", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Robin Placeholder", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label("Graphic designer", "BoldText");
        GUILayout.EndHorizontal();
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label("Music by  Taylor Composer", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.Label(string.Empty, "Divider");
        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displayCredits = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUI.BringWindowToFront(WindowID);
    }

    /// <summary>
    /// Resolution, fullscreen, FX and quality choices live only in fields until OK. Volume is
    /// different: it is applied live on every GUI pass.
    /// </summary>
    public void displaySettingsWindow(int WindowID) {

        gui.MechanicTop(settingsMenuWindow.width);
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Settings");
        GUILayout.EndHorizontal();
        GUILayout.Space(30);
        GUILayout.BeginHorizontal();
        GUILayout.Label("Resolution:", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();
        // An arrow button is laid out only when a step that way is possible, because &&
        // short-circuits the Button call. This keeps selectedResolution between 0 and the last
        // index.
        if (selectedResolution > 0 && GUILayout.Button(string.Empty, "SmallArrowLeft", GUILayout.Width(30), GUILayout.Height(30)))
            selectedResolution--;
        GUILayout.Label(resolutions[selectedResolution].width + "x" + resolutions[selectedResolution].height, "BoldText");
        if (selectedResolution < Screen.resolutions.Length - 1 && GUILayout.Button(string.Empty, "SmallArrowRight", GUILayout.Width(30), GUILayout.Height(30)))
            selectedResolution++;
        GUILayout.EndHorizontal();
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Fullscreen:", "BoldText");
        GUILayout.FlexibleSpace();
        // The toggle edits only the field. The screen mode changes on OK through SetResolution.
        fullscreen = GUILayout.Toggle(this.fullscreen, string.Empty);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("Music Volume: ", "BoldText");
        GUILayout.FlexibleSpace();
        GUILayout.Label(((int)volumeSlider).ToString(), "BoldText");
        volumeSlider = GUILayout.HorizontalSlider(volumeSlider, 0, 100, GUILayout.Width(100));
        // Pushes the slider value to this menu's audio and to MainMenu on every GUI pass, so the
        // change is heard while dragging, before OK.
        audio.volume = volumeSlider / 100;
        MainMenu.changeVolume(volumeSlider / 100f);
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.Label("FX Enabled: ", "BoldText");
        GUILayout.FlexibleSpace();
        fxOn = GUILayout.Toggle(fxOn, string.Empty);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        GUILayout.Label("Quality: ", "BoldText");
        GUILayout.FlexibleSpace();
        // Turns the slider back into a level from 0 to 5. The label chain covers exactly those six
        // values, and the same integer is used by the OK handler below.
        int actualConvertedQuality = (int)(actualQuality / 20);
        if (actualConvertedQuality == 0)
            GUILayout.Label("Very Low", "BoldText");
        else if (actualConvertedQuality == 1)
            GUILayout.Label("Low", "BoldText");
        else if (actualConvertedQuality == 2)
            GUILayout.Label("Medium", "BoldText");
        else if (actualConvertedQuality == 3)
            GUILayout.Label("High", "BoldText");
        else if (actualConvertedQuality == 4)
            GUILayout.Label("Very High", "BoldText");
        else if (actualConvertedQuality == 5)
            GUILayout.Label("Extra High", "BoldText");
        actualQuality = GUILayout.HorizontalSlider(actualQuality, 0, 100, GUILayout.Width(100));
        GUILayout.EndHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();

        

        GUILayout.FlexibleSpace();
        // Cancel restores only the volume, from the last saved Sound value, to this audio,
        // MainMenu and the slider. Resolution, fullscreen, FX and quality edits stay in their
        // fields and reappear when the window is next opened.
        if (GUILayout.Button("Cancel", GUILayout.Width(100))) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displaySettings = false;
            
            // DEVOLVEMOS EL VOLUMEN ANTERIOR
            audio.volume = PlayerPrefs.GetFloat("Sound", 1);
            MainMenu.changeVolume(PlayerPrefs.GetFloat("Sound", 1));
            volumeSlider = PlayerPrefs.GetFloat("Sound", 1) * 100;
        }
        GUILayout.FlexibleSpace();

        if (GUILayout.Button("OK", GUILayout.Width(100))) {
            if (fxOn)
                audio.PlayOneShot(buttonAudio, 0.4f);
            displaySettings = false;
            // Applies the chosen mode at once and saves it under the defaultResolution and
            // defaultFullScreen keys; fullscreen is stored as 1 or 0.
            Screen.SetResolution(resolutions[selectedResolution].width, resolutions[selectedResolution].height, fullscreen);
            PlayerPrefs.SetInt("defaultResolutionHeight", resolutions[selectedResolution].height);
            PlayerPrefs.SetInt("defaultResolutionWidth", resolutions[selectedResolution].width);
            if (fullscreen)
                PlayerPrefs.SetInt("defaultFullScreen", 1);
            else
                PlayerPrefs.SetInt("defaultFullScreen", 0);

            // Saves the slider volume as 0–1, then stores the FX flag as 1 or 0 and mirrors both
            // into GameHelper.
            audio.volume = volumeSlider / 100;
            PlayerPrefs.SetFloat("Sound", audio.volume);
            int gameVolume;
            if (fxOn)
                gameVolume = 1;
            else
                gameVolume = 0;

            PlayerPrefs.SetInt("FxEnabled", gameVolume);
            GameHelper.musicValue = audio.volume;
            GameHelper.fxOn = fxOn;

            

            // Applies and saves quality only when the level differs from the one last applied or
            // loaded. Updating previousQuality stops a second OK from applying the same level
            // again.
            if (actualConvertedQuality != previousQuality) {
                QualitySettings.SetQualityLevel(actualConvertedQuality);
                print(QualitySettings.currentLevel);
                previousQuality = actualConvertedQuality;
                PlayerPrefs.SetInt("Quality", actualConvertedQuality);
            }

            // A resolution or fullscreen change reloads the current scene. The root RotatingWheel
            // object, if present, is destroyed first. Setting the destination to OPTIONS makes the
            // reloaded Start show this menu and recompute the previous values.
            if (selectedResolution != previousResolution || previousFullScreen != fullscreen) {
                GameObject wheel = GameObject.Find("/RotatingWheel");
                if (wheel != null) {
                    DestroyImmediate(wheel);
                }
                MenuHelper.menuDestination = MenuHelper.MenuDestination.OPTIONS;
                Application.LoadLevel(Application.loadedLevel);
            }
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUI.BringWindowToFront(WindowID);
    }
	#endregion

}
