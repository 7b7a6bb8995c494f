/*
 * Represents one skirmish opponent as a clickable object on the map, scaled by its distance from
 * the main camera. SkirmishManager fills it once through setNodeInfo, which loads its images and
 * places it. A click opens a details window with the opponent's text, match counts and a five-star
 * rating, and centres the map camera on the node. Play stores the opponent in shared state and
 * runs LoadSkirmish, while Cancel closes the window and returns the camera.
 */
using UnityEngine;
using System.Collections;

public class MapNode : MonoBehaviour 
{
    public GUISkin GUISkin;
    public Texture2D nodeBackground;
    public Texture2D nodeForeground;
    public Texture2D selectedNodeForeground;
    public GameObject foreground;
    public MapController mapController;
    public GameObject newText;

    /// <summary>
    /// Kept at 0, so Update scales by the full camera distance.
    /// </summary>
    float startingDistance = 0;
    Vector3 startingScale;

    protected NecromancerGui gui = new NecromancerGui();

    bool showingBattle = false;
    float guiAlpha = 0;

    int id;
    string name;
    Texture2D enemyImage;
    Texture2D deckImage;
    string description;
    string specialRules;
    string fileName;
    int timesBeated;
    int matches;
    Texture avatar;

    Rect nodeWindow;

    Rect textureCrop = new Rect(0.07f, 0.05f, 0.5f, 0.25f);

    public Texture2D emptyStarTexture;
    public Texture2D halfStarTexture;
    public Texture2D fullStarTexture;
    public Texture2D skirmishWindowDecorator;

    private SkirmishManager skirmishManager;
    public Vector2 position = new Vector2(10, 10);

    // Use this for initialization
    void Start() 
    {
        // Requires the node to be a child of the object holding SkirmishManager; LoadSkirmish uses
        // that manager's loading screen.
        skirmishManager = transform.parent.gameObject.GetComponent<SkirmishManager>();

        startingDistance = 0.0f;
        startingScale = transform.localScale;
    }

    void Update()
    {
        float dist = Vector3.Distance(Camera.mainCamera.transform.position, transform.position) - startingDistance;
        // Scale grows linearly with distance: a node 10 units from the camera is drawn at ten
        // times its starting scale.
        transform.localScale = startingScale * dist;

        if (showingBattle)
        {
            if (guiAlpha < 1)
                guiAlpha += 0.05f;
        }
        else
        {
            if (guiAlpha > 0)
                guiAlpha -= 0.05f;
        }
    }

    void OnMouseUp()
    {
        // Ignored while the window is open, so repeated clicks do not move the camera again.
        if (!showingBattle)
        {
            if (GameHelper.fxOn)
                audio.Play();

            showingBattle = true;

            mapController.setCameraPosition(transform.position.x, transform.position.z, true);
        }
    }

    void OnMouseOver()
    {
        if (!showingBattle)
        {
            foreground.renderer.material.mainTexture = selectedNodeForeground;
        }
    }

    void OnMouseExit()
    {
        if (!showingBattle)
        {
            foreground.renderer.material.mainTexture = nodeForeground;
        }
    }

    void OnGUI()
    {
        Event GUIEvent = Event.current;
        GUI.skin = GUISkin;

        if (showingBattle)
        {
            nodeWindow = new Rect(Screen.width - 620, 10, 600, 450);
            // The rect is rebuilt each frame at 620 pixels from the right edge, so the window
            // stays in place.
            nodeWindow = GUI.Window(0, nodeWindow, node, "");

            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    void node(int WindowID)
    {
        gui.MechanicTop(nodeWindow.width);
        // The group clips the enemy image. For a 512 by 512 image the group is 256 by about 86
        // pixels, and the image is drawn at about (-24, -17) with a size of about 222 by 171, so
        // only part of it shows.
        GUI.BeginGroup(new Rect(nodeWindow.width / 2 + 50, 55, enemyImage.width * textureCrop.width, enemyImage.height * textureCrop.height / 1.48f));
        GUI.DrawTexture(new Rect(-enemyImage.width / 1.5f * textureCrop.x, -enemyImage.height / 1.5f * textureCrop.y,
            enemyImage.width / 1.5f * 0.65f, enemyImage.height / 1.5f * 0.5f), enemyImage);
        GUI.EndGroup();

        GUI.DrawTexture(new Rect(35, 30, 552, 390), skirmishWindowDecorator);

        GUILayout.BeginVertical();

        GUILayout.Space(30);
        GUILayout.Label(name, GUILayout.Width(280));
        GUILayout.Space(130);

        GUILayout.BeginHorizontal();
        GUILayout.Label(description, "BoldText", GUILayout.Width(490));
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginHorizontal();
        GUILayout.Box(specialRules);
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();


        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Play", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
                audio.Play();

            showingBattle = false;

            // These are stored in static fields, which persist across the scene load started
            // below.
            Table.skirmishID = id;
            UserData.otherPlayerUserName = name;
            UserData.otherPlayerAvatarTexture = avatar;

            StartCoroutine(LoadSkirmish());
        }
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Cancel", GUILayout.Width(100)))
        {
            if (GameHelper.fxOn)
                audio.Play();

            showingBattle = false;

            // Returns the camera through MapController and resets the highlight that stayed on
            // while the window was open.
            mapController.setCameraToPreviousPosition();

            foreground.renderer.material.mainTexture = nodeForeground;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();

        GUI.Label(new Rect(155, 130, 100, 30), "Matches:", "BoldText");
        GUI.Label(new Rect(250, 130, 100, 30), UserData.userProgress.skirmishes[id].matches.ToString(), "BoldText");

        GUI.Label(new Rect(155, 160, 100, 30), "Times beated:", "BoldText");
        GUI.Label(new Rect(250, 160, 100, 30), UserData.userProgress.skirmishes[id].timesBeated.ToString(), "BoldText");

        // Percentage of matches not counted in timesBeated. 50 is used when no match has been
        // played, which avoids a division by zero.
        float timesBeating = 50;
        if (UserData.userProgress.skirmishes[id].matches > 0)
        {
            timesBeating = 100 - ((float)UserData.userProgress.skirmishes[id].timesBeated / (float)UserData.userProgress.skirmishes[id].matches) * 100;
        }

        // Star k is full from 20k-10 and half from 20k-20. For 3 matches with 1 beaten the value
        // is about 66.7, giving three full stars, a half fourth and an empty fifth. At 0, when
        // every match counts as beaten, only the first star is half.
        if (timesBeating >= 10)
            GUI.DrawTexture(new Rect(160, 190, 20, 20), fullStarTexture);
        else if (timesBeating >= 0)
            GUI.DrawTexture(new Rect(160, 190, 20, 20), halfStarTexture);
        else
            GUI.DrawTexture(new Rect(160, 190, 20, 20), emptyStarTexture);

        if (timesBeating >= 30)
            GUI.DrawTexture(new Rect(180, 190, 20, 20), fullStarTexture);
        else if (timesBeating >= 20)
            GUI.DrawTexture(new Rect(180, 190, 20, 20), halfStarTexture);
        else
            GUI.DrawTexture(new Rect(180, 190, 20, 20), emptyStarTexture);

        if (timesBeating >= 50)
            GUI.DrawTexture(new Rect(200, 190, 20, 20), fullStarTexture);
        else if (timesBeating >= 40)
            GUI.DrawTexture(new Rect(200, 190, 20, 20), halfStarTexture);
        else
            GUI.DrawTexture(new Rect(200, 190, 20, 20), emptyStarTexture);

        if (timesBeating >= 70)
            GUI.DrawTexture(new Rect(220, 190, 20, 20), fullStarTexture);
        else if (timesBeating >= 60)
            GUI.DrawTexture(new Rect(220, 190, 20, 20), halfStarTexture);
        else
            GUI.DrawTexture(new Rect(220, 190, 20, 20), emptyStarTexture);

        if (timesBeating >= 90)
            GUI.DrawTexture(new Rect(240, 190, 20, 20), fullStarTexture);
        else if (timesBeating >= 80)
            GUI.DrawTexture(new Rect(240, 190, 20, 20), halfStarTexture);
        else
            GUI.DrawTexture(new Rect(240, 190, 20, 20), emptyStarTexture);

        GUI.DrawTexture(new Rect(63, 120, (int)(deckImage.width / 2), (int)(deckImage.height / 2)), deckImage);
    }

    public void setNodeInfo(int id, string name, string enemyImage, string deckImage, string description, string specialRules, string fileName, float position_x, float position_y, int avatarID)
    {
        this.id = id;
        // Textures are loaded by path: enemyImage under CardImages/Illustration, and deckImage
        // with Deck appended under Graphics. A missing asset loads as null, and enemyImage.width
        // in node would then throw.
        this.enemyImage = (Texture2D)Resources.Load("CardImages/Illustration/" + enemyImage);
        this.deckImage = (Texture2D)Resources.Load("Graphics/" + deckImage + "Deck");
        this.description = description;
        this.name = name;
        this.specialRules = specialRules;
        this.fileName = fileName;
        // position_y sets the world z coordinate; the node keeps its current height.
        transform.position = new Vector3(position_x, transform.position.y, position_y);

        // Progress state 1 hides the new marker; any other state leaves it as it is.
        if (UserData.userProgress.skirmishes[id].state == 1)
        {
            newText.active = false;
        }

        this.renderer.material.mainTexture = this.enemyImage;
        avatar = (Texture)Resources.Load("Avatars/avatar" + avatarID);
    }

    /// <summary>
    /// Shows the loading screen and waits for the Photon connection to close. It then resets shared
    /// game state, sets AI skirmish mode with the TextAsset name this node was built from, and
    /// loads the table.
    /// </summary>
    IEnumerator LoadSkirmish()
    {
        skirmishManager.loadingScreen.showLoadingScreen();

        PhotonNetwork.Disconnect();
        while (PhotonNetwork.connected) { yield return null; }

        GameHelper.Reset();
        Stack.Reset();
        TurnHelper.reset();

        UserData.rankedMatch = false;
        GameHelper.usingAI = true;
        GameHelper.aiPlayer = GameHelper.AIType.NEGOTIATION;
        GameHelper.gameType = GameHelper.GameType.SKIRMISH;
        GameHelper.skirmishName = fileName;

        Application.LoadLevel("TableScene");
    }
}
