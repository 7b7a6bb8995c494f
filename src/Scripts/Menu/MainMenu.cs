/*
 * Runs the title screen. It draws four arrow buttons around a cross image: three slide this menu
 * away and bring in the single player, options or multiplayer submenu, and the fourth loads the
 * deck editor scene. It also shows one news item fetched from a web server and an exit
 * confirmation window. Start reads MenuHelper.menuDestination to open either centred or already
 * slid toward a submenu, with camera and background placed to match. Update eases background and
 * camera toward the desired values set by Start, the buttons and showMenu. The static changeVolume
 * hands a volume to Update through two static fields.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System;
using System.Collections.Generic;

public class MainMenu : Menu {
	/// <summary>
	/// Receives this menu's slide offsets every frame so it moves together with the buttons.
	/// </summary>
	public RotatingWheel rotatingWheel;
	
	public SinglePlayerMenu singlePlayerMenu;
    public MultiplayerMenu multiplayerMenu;
    public OptionsMenu optionsMenu;

    public Texture2D crossBackground;

    public Transform background;
    /// <summary>
    /// Target the background eases toward in Update. It is set in Start, by each submenu button and
    /// by showMenu.
    /// </summary>
    public Vector2 desiredBgPosition;

    /// <summary>
    /// Stored as a Vector2, so assigning it to the camera position sets the camera's z to 0.
    /// </summary>
    public Vector2 desiredCameraPosition;
    public Quaternion desiredCameraRotation;

    public Transform light;

    /// <summary>
    /// Pixels each arrow button is pushed outward from the cross, kept between 0 and 80.
    /// </summary>
    private float directionOffset;
    /// <summary>
    /// Set when a submenu button is pressed and cleared by showMenu; while set, directionOffset
    /// shrinks back toward 0.
    /// </summary>
    private bool hiding;

    public AudioClip mainMenuTheme;

    //News Section
    private Texture newsImage;

    /// <summary>
    /// Endpoint posted to by getDeckList; the reply is parsed as news XML.
    /// </summary>
    private string URL = "http://www.newsserver.example/scripts/getNews.php";
    /// <summary>
    /// Sent as the myform_hash form field with each news request.
    /// </summary>
    private string hash = "YOUR_NEWS_HASH";

    /// <summary>
    /// Filled in document order by loadNewsData; only the last entry is displayed.
    /// </summary>
    List<NewsData> newsData = new List<NewsData>();

    private bool showNewsWindow;
    private string newsText;
    private string newsLink;

    /// <summary>
    /// While true, OnGUI draws the exit window. The escape key or the exit button sets it, and the
    /// window's No button clears it.
    /// </summary>
    private bool showExitMenu;
    private Rect exitWindow;

    /// <summary>
    /// Static so changeVolume works without an instance; Update applies newVolume once and then
    /// clears the flag.
    /// </summary>
    private static bool volumeChanged;
    private static float newVolume = -1;

    void Start () {
		base.Start();
		
		
		
		print ("Quality: "+QualitySettings.currentLevel);
		
        // Arriving at the main menu keeps camera and background where the scene placed them and
        // makes those the targets, so Update does not move them.
        if((int)MenuHelper.menuDestination == (int)MenuHelper.MenuDestination.MAIN_MENU) {
            showingMenu = true;
            desiredCameraPosition = Camera.main.transform.position;
            desiredCameraRotation = Camera.main.transform.rotation;
            
            desiredBgPosition = background.position;
        } else if(MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER || MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE || MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_SKIRMISH || MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL) {
            // Returning to a single player screen parks the buttons one screen width to the right
            // with clicks disabled. Background and camera are placed directly at the spot the
            // Single Player button eases them to, so nothing animates.
            offsetX = Screen.width;
            enabledMenu = false;
			
			desiredBgPosition = new Vector2(background.position.x+0.4f, background.position.y);
			background.position = desiredBgPosition;


			// Moviment càmera:
            Camera.main.transform.position = desiredCameraPosition = new Vector2(-2.418552f, 0);
            Camera.main.transform.rotation = desiredCameraRotation = Quaternion.Euler(new Vector3(0, 9.98f, 0));

        } else if(MenuHelper.menuDestination == MenuHelper.MenuDestination.MULTIPLAYER) {
            // Mirror of the single player case: buttons parked to the left, background shifted by
            // -0.4 and camera yawed the other way.
            offsetX = -Screen.width;
            enabledMenu = false;
            background.position = desiredBgPosition = new Vector2(background.position.x - 0.4f, background.position.y);
			
			Camera.main.transform.position = desiredCameraPosition = new Vector2(2.418552f, 0);
			Camera.main.transform.rotation = desiredCameraRotation = Quaternion.Euler(new Vector3(0, -9.98f, 0));
        } else if(MenuHelper.menuDestination == MenuHelper.MenuDestination.OPTIONS) {
            // Options sits below, so buttons are parked one screen height down and the camera is
            // raised and pitched.
            offsetY = Screen.height;
            enabledMenu = false;
            background.position = desiredBgPosition = new Vector2(background.position.x, background.position.y - 0.25f);
			
			Camera.main.transform.position = desiredCameraPosition = new Vector2(0, 2);
			Camera.main.transform.rotation = desiredCameraRotation = Quaternion.Euler(new Vector3(6.98f, 0, 0));
        }

        // Only assigned here; Update starts playback once the clip is ready.
        audio.clip = mainMenuTheme;
        audio.loop = true;
        
        // The coroutine is started by name, so renaming getDeckList also requires changing this
        // string.
        StartCoroutine("getDeckList");
		
	}
	
    void Update() {
        base.Update();

        // Each frame moves 4*deltaTime of the remaining gap, e.g. about 6.7% at 60 fps, so motion
        // slows near the target and stops within 0.001.
        if(Vector2.Distance(background.position, desiredBgPosition) > 0.001f) {
            background.position = Vector2.Lerp(background.position, desiredBgPosition, Time.deltaTime * 4);
        }

		if(Vector2.Distance(Camera.main.transform.position, desiredCameraPosition)>0.001f) {
			// Lerping as Vector2 drops the camera's z, which ends up 0 after the first step.
			Camera.main.transform.position = Vector2.Lerp(Camera.main.transform.position, desiredCameraPosition, Time.deltaTime * 4);
		}

		// Rotation has no threshold and is interpolated every frame.
		Camera.main.transform.rotation = Quaternion.Lerp(Camera.main.transform.rotation, desiredCameraRotation, Time.deltaTime*4);
		
        // Light trick
		light.Rotate(light.right, 30 * Time.deltaTime);

        // Called after base.Update so the wheel gets this frame's offsets.
        rotatingWheel.setOffset(offsetX, offsetY);


        if(MenuHelper.menuEnabled && !hiding) {
            // Grows at 150 pixels per second up to 80, e.g. from 0 it reaches 80 in about 0.53 s;
            // otherwise it shrinks at the same rate to 0.
            if(directionOffset < 80) {
                directionOffset += 150 * Time.deltaTime;
                if(directionOffset > 80) {
                    directionOffset = 80;
                }
            }
        } else {
            directionOffset -= 150 * Time.deltaTime;
            if(directionOffset < 0) {
                directionOffset = 0;
            }
        }

        // Music tricks
        if(!audio.isPlaying && audio.clip.isReadyToPlay) {
            // Uses the Sound preference (default 1.0), lowered by 0.2 when above 0.3, so 1.0 plays
            // at 0.8 while 0.3 or less plays unchanged.
            float volume = PlayerPrefs.GetFloat("Sound", 1.0f);
            if(volume > 0.3f) volume -= 0.2f;

            audio.volume = volume;
            audio.Play();            
        }

        // A value from changeVolume overrides the one above, but any later restart of playback
        // recomputes it from the preference.
        if(volumeChanged) {
            audio.volume = newVolume;
            volumeChanged = false;
        }

        // Show the exit game prompt
        if(MenuHelper.menuEnabled && Input.GetKey("escape")) {
            // Requires menuEnabled, so holding escape does not retrigger while the exit window is
            // open.
            showExitMenu = true;
            MenuHelper.menuEnabled = false;
            enabledMenu = false;
        }
    }

    void OnGUI() {
         base.OnGUI();

        // The 241 by 239 cross is centred on screen and shifted by the slide offsets.
        GUI.DrawTexture(new Rect(Screen.width/2 - 120.5f + offsetX, Screen.height/2 - 119.5f + offsetY, 241, 239), crossBackground);

        // Buttons
        if(MenuHelper.menuEnabled) {
            // GUI.Button is evaluated before enabledMenu, so the button is always drawn but acts
            // only while enabledMenu is true. The left button's x moves left by directionOffset.
            if( GUI.Button (new Rect(Screen.width / 2 - 193 + offsetX - directionOffset, Screen.height / 2 - 72.5f + offsetY, 244, 145), "Single Player", "LeftArrowButton") && enabledMenu ) {
                if(GameHelper.fxOn) audio.PlayOneShot(buttonAudio, 0.4f);

                // Cleared first so further clicks here are ignored until showMenu sets it again.
                enabledMenu = false;
                singlePlayerMenu.showMenu();
                hideToRight();
                hiding = true;

                // Camera movement:
                desiredBgPosition = new Vector2(background.position.x + 0.4f, background.position.y);

                // The background target is relative to its current spot, e.g. from the rest
                // position (0.5, 0.45) it becomes (0.9, 0.45). The camera target matches what
                // Start uses, so both paths end at the same view.
                desiredCameraPosition = new Vector2(-2.418552f, 0);
                desiredCameraRotation = Quaternion.Euler(new Vector3(0, 9.98f, 0));
            }

            if( GUI.Button (new Rect(Screen.width / 2 - 72.5f + offsetX, Screen.height / 2 - 190 + offsetY - directionOffset, 145, 244), "Options", "UpArrowButton") && enabledMenu ) {
                if(GameHelper.fxOn) audio.PlayOneShot(buttonAudio, 0.4f);

                enabledMenu = false;
                optionsMenu.showMenu();
                hideToBottom();
                hiding = true;

                // Camera movement:
				desiredBgPosition = new Vector2(background.position.x, background.position.y - 0.25f);
				
                desiredCameraPosition = new Vector2(0, 2);
                desiredCameraRotation = Quaternion.Euler(new Vector3(6.98f, 0, 0));
            }

            if( GUI.Button (new Rect(Screen.width / 2 - 50 + offsetX + directionOffset, Screen.height / 2 - 72.5f + offsetY, 244, 145), "Multiplayer", "RightArrowButton") && enabledMenu ) {
                if(GameHelper.fxOn) audio.PlayOneShot(buttonAudio, 0.4f);

                enabledMenu = false;
                multiplayerMenu.showMenu();
                hideToLeft();
                hiding = true;

                // Camera movement:
				desiredBgPosition = new Vector2(background.position.x - 0.4f, background.position.y);
				
				desiredCameraPosition = new Vector2(2.418552f, 0);
				desiredCameraRotation = Quaternion.Euler(new Vector3(0, -9.98f, 0));

                // Recording the destination lets Start reopen on multiplayer. GameHelper is reset
                // and AI turned off before multiplayer.
                MenuHelper.menuDestination = MenuHelper.MenuDestination.MULTIPLAYER;

                // Disable AI:
                GameHelper.Reset();
                GameHelper.gameType = GameHelper.GameType.MULTIPLAYER;
                GameHelper.usingAI = false;
            }

            if( GUI.Button (new Rect(Screen.width / 2 - 72.5f + offsetX, Screen.height / 2 - 53 + offsetY + directionOffset, 145, 244), "Deck Editor", "DownArrowButton") && enabledMenu ) {
                if(GameHelper.fxOn) audio.PlayOneShot(buttonAudio, 0.4f);

                // The deck editor loads as a separate scene, without any slide.
                enabledMenu = false;
                GameHelper.usingAI = false;
                Application.LoadLevel("DeckEditor");
            }
        } else {
            // Buttons
            GUI.Button (new Rect(Screen.width / 2 - 193 + offsetX - directionOffset, Screen.height / 2 - 72.5f + offsetY, 244, 145), "Single Player", "LeftArrowButton");
            // While the menu is disabled the same rects are drawn with results ignored, so the
            // buttons keep following the offsets.
            GUI.Button (new Rect(Screen.width / 2 - 72.5f + offsetX, Screen.height / 2 - 190 + offsetY - directionOffset, 145, 244), "Options", "UpArrowButton");
            GUI.Button (new Rect(Screen.width / 2 - 50 + offsetX + directionOffset, Screen.height / 2 - 72.5f + offsetY, 244, 145), "Multiplayer", "RightArrowButton");
            GUI.Button (new Rect(Screen.width / 2 - 72.5f + offsetX, Screen.height / 2 - 53 + offsetY + directionOffset, 145, 244), "Deck Editor", "DownArrowButton");
        }

        // News
        if(showNewsWindow) {
            GUI.Label(new Rect(90, Screen.height-70, 380, 70), newsText, "DisabledText");

            if(newsImage != null) {
                GUI.DrawTexture(new Rect(10, Screen.height-80, 70, 70), newsImage);
            }

            // If link != null
            if(newsLink != null) {
                // A skinned button spans the whole 460-wide news strip so text and image form one
                // click target. The link opens only if isWebLink accepts it.
                if(GUI.Button(new Rect(5, Screen.height-80, 460, 70), string.Empty, "EmptyButton")) {
                    audio.PlayOneShot(buttonAudio, 0.4f);
                    if(isWebLink(newsLink)) {
                        Application.OpenURL(newsLink);
                    }
                }
            }
        }

        // Exit Button
        if(enabledMenu && MenuHelper.menuEnabled) {
            // Shown only when both flags allow clicks, so it disappears during slides and while
            // the exit window is open.
            if(GUI.Button(new Rect(Screen.width-50, 5, 30, 32), string.Empty, "ExitButton")) {
                MenuHelper.menuEnabled = false;
                enabledMenu = false;
                showExitMenu = true;
            }
        }

        // Exit prompt
        if(showExitMenu) {
            // Rebuilt each frame, so the 320 by 220 window stays centred if the screen size
            // changes; exitPrompt draws its contents.
            exitWindow = new Rect( Screen.width/2-160, Screen.height/2-110, 320, 220);
            exitWindow = GUI.Window(0, exitWindow, exitPrompt, string.Empty);

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    /// <summary>
    /// Clears the slide flags through base and lets directionOffset grow again. Background, camera
    /// and rotation are sent back to the rest view at (0.5, 0.45), (0, 0) and no rotation.
    /// </summary>
    public override void showMenu() {
        base.showMenu();
        hiding = false;

        desiredBgPosition = new Vector2(0.5f, 0.45f);

        desiredCameraPosition = new Vector2(0, 0);
        desiredCameraRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    #region News Methods
    /// <summary>
    /// Posts the hash, UserData.gameID and a request for 10 items to URL. On error it only prints
    /// the error; on success it parses the reply and shows the last parsed item.
    /// </summary>
    IEnumerator getDeckList() {
        WWWForm form = new WWWForm();

        form.AddField( "myform_hash", hash );
        form.AddField( "myform_gameID", UserData.gameID );
        form.AddField( "myform_newsAmount", 10 );

        WWW w = new WWW(URL, form);
        yield return w;
        if (w.error != null) {
             print(w.error);
        } else {
            print("News list retreived!");
            print(w.text);
            loadNewsData(w.text);
            w.Dispose();

            if(newsData.Count > 0) {
                showNews(newsData.Count-1);
            }
        }
    }

    /// <summary>
    /// For each opening new tag, reads the inner tags and copies the content of text, date, link
    /// and image into one NewsData. Absent children leave those fields null. Items are appended, so
    /// a second call adds duplicates.
    /// </summary>
    void loadNewsData(String data) {
        XmlReader r = new XmlReader(data);

        while(r.Read()) {
            if(r.tagName == "new" && r.isOpeningTag) {
                NewsData item = new NewsData();

                while(r.Read("new")) {
                    if(r.tagName == "text" && r.isOpeningTag) {
                        item.text = r.content;
                    }

                    if(r.tagName == "date" && r.isOpeningTag) {
                        item.date = r.content;
                    }

                    if(r.tagName == "link" && r.isOpeningTag) {
                        item.link = r.content;
                    }

                    if(r.tagName == "image" && r.isOpeningTag) {
                        item.image = r.content;
                    }
                }

                newsData.Add(item);
            }
        }
    }

    /// <summary>
    /// The image download starts even when the text is empty, but the strip appears only for
    /// non-empty text. The index must lie within newsData.
    /// </summary>
    void showNews(int index) {
        StartCoroutine("loadNewsImage", newsData[index].image);

        if(newsData[index].text != null && newsData[index].text != string.Empty) {
            newsText = newsData[index].text;
            newsLink = newsData[index].link;
            showNewsWindow = true;
        }
    }

    /// <summary>
    /// Accepts only absolute URIs whose scheme is http or https; a relative path or a mailto link
    /// returns false.
    /// </summary>
    private static bool isWebLink(string link) {
        Uri uri;
        if(!Uri.TryCreate(link, UriKind.Absolute, out uri)) return false;
        return uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps;
    }

    /// <summary>
    /// The downloaded texture goes into newsImage, which OnGUI draws at the left of the news strip
    /// once it is non-null.
    /// </summary>
    IEnumerator loadNewsImage(string image) {
        WWW www = new WWW(image);

        yield return www;

        newsImage = www.texture;
        print ("imatge carregada: "+image);
    }

    /// <summary>
    /// Window callback for GUI.Window. The flexible spaces centre the two 100-wide buttons.
    /// </summary>
    void exitPrompt(int WindowID) {
        gui.MechanicTop(exitWindow.width);
        GUILayout.BeginVertical();

        // Margin
        GUILayout.Space(10);
        GUILayout.Label("Dou you really want to exit the game?", "BoldText");

        GUILayout.Space(20);
        GUILayout.BeginHorizontal();

        // Button to quit the game
        GUILayout.FlexibleSpace();
        if(GUILayout.Button("Yes", GUILayout.Width(100))) {
            Application.Quit();
        }
        GUILayout.FlexibleSpace();

        // Button to close the prompt
        if(GUILayout.Button("No", GUILayout.Width(100))) {
            // Setting both flags back re-enables the arrow buttons and the exit button.
            showExitMenu = false;

            MenuHelper.menuEnabled = true;
            enabledMenu = true;
        }

        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }
    #endregion

    /// <summary>
    /// Takes effect on the next MainMenu Update.
    /// </summary>
    public static void changeVolume(float amount) {
        volumeChanged = true;
        newVolume = amount;
    }

    #region Classes

    /// <summary>
    /// One news entry, as filled by loadNewsData.
    /// </summary>
    public struct NewsData {
        public string text;
        public string date;
        public string link;
        public string image;
    }
	#endregion
}
