/*
 * Builds the skirmish map from every TextAsset under Resources/Skirmish. Start parses each file's
 * enemy entries into availableNodes, attaching saved match and victory counts. It then hands the
 * entries to mapNodes by index and grants achievement 15 when every entry has at least one
 * victory. In the editor, Ctrl+W toggles a window with one button per parsed enemy, which starts
 * that skirmish directly through StartSkirmish.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class SkirmishManager : MonoBehaviour 
{
    public GameObject mapForeground;
    
    /// <summary>
    /// Assigned in the inspector; filled in list order from availableNodes.
    /// </summary>
    public List<MapNode> mapNodes = new List<MapNode>(); //list of the Battle Nodes

    /// <summary>
    /// Entries appear in the order Resources.LoadAll returns the files and, within a file, in tag
    /// order.
    /// </summary>
    private List<NodeInfo> availableNodes = new List<NodeInfo>(); //list of all the enemies
    public LoadingScreen loadingScreen;

    private bool showCheatWindow = false;
    private Rect cheatWindow;
    private string selectedSkirmish;

    public struct NodeInfo
    {
        public int id;
        public string name;
        public string enemyImage;
        public string deckImage;
        public int victories;
        public int matches;
        public string description;
        public string specialRules;
        public bool alreadyOnMap;
        public string fileName;
        public float positionX;
        public float positionY;
        public int avatarID;
    }

    // Use this for initialization
    void Start() 
    {
        getEnemyScripts();

        // Volume comes from the saved Sound preference, or 1.0 when the key is absent.
        audio.volume = PlayerPrefs.GetFloat("Sound", 1.0f);
    }

    // Update is called once per frame
    void Update() 
    {
    }

    void getEnemyScripts()
    {
        Object[] enemyScripts = Resources.LoadAll("Skirmish", typeof(TextAsset));

        foreach (TextAsset enemyScript in enemyScripts)
        {
            // The asset name becomes each entry's fileName and later the skirmish name passed to
            // GameHelper.
            loadEnemiesInfo(enemyScript.text, enemyScript.name);
        }

        Debug.Log("Skirmish enemies list retreived!");

        setNodesInfo();

        // With no entries the loop never runs and the achievement is granted.
        bool allUnlockedAndBeaten = true;
        foreach (NodeInfo enemy in availableNodes)
        {
            if (enemy.victories == 0)
            {
                allUnlockedAndBeaten = false;
                break;
            }
        }

        //if all the enemies were beaten grant the achievement
        if (allUnlockedAndBeaten)
        {
            UserData.grantAchievement(15);
        }
    }

    //loads everything from the xml into the availableNodes list
    void loadEnemiesInfo(string source, string fileName)
    {
        XmlReader reader = new XmlReader(source);

        while (reader.Read())
        {
            // Each opening enemy tag starts a new entry. Tags missing inside it leave defaults
            // such as id 0, null strings and position 0.
            if (reader.tagName == "enemy" && reader.isOpeningTag)
            {
                NodeInfo enemy;
                enemy = new NodeInfo();
                enemy.fileName = fileName;
                enemy.alreadyOnMap = false;

                // The inner loop uses the overload that takes the enemy tag name, and only tags
                // read there fill this entry.
                while (reader.Read("enemy"))
                {
                    //Set Misc tags
                    if (reader.tagName == "skirmishId" && reader.isOpeningTag)
                        enemy.id = int.Parse(reader.content);

                    if (reader.tagName == "enemyName" && reader.isOpeningTag)
                        enemy.name = reader.content;

                    if (reader.tagName == "enemyImage" && reader.isOpeningTag)
                        enemy.enemyImage = reader.content;

                    if (reader.tagName == "deckImage" && reader.isOpeningTag)
                        enemy.deckImage = reader.content;

                    if (reader.tagName == "description" && reader.isOpeningTag)
                        enemy.description = reader.content;

                    if (reader.tagName == "specialRules" && reader.isOpeningTag)
                        enemy.specialRules = reader.content;

                    if (reader.tagName == "position_x" && reader.isOpeningTag)
                        enemy.positionX = float.Parse(reader.content, CultureInfo.InvariantCulture);

                    if (reader.tagName == "position_y" && reader.isOpeningTag)
                        enemy.positionY = float.Parse(reader.content, CultureInfo.InvariantCulture);

                    if (reader.tagName == "avatar" && reader.isOpeningTag)
                        enemy.avatarID = int.Parse(reader.content);
                }

                // Saved progress is looked up by the parsed id, so the id must be a valid index
                // into userProgress.skirmishes.
                enemy.matches = UserData.userProgress.skirmishes[enemy.id].matches;
                enemy.victories = UserData.userProgress.skirmishes[enemy.id].timesBeated;

                availableNodes.Add(enemy);
            }
        }
    }

    void setNodesInfo()
    {
        int i = 0;
        foreach (MapNode battleNode in mapNodes)
        {
            // Pairs the i-th map node with the i-th entry, so there must be at least as many
            // entries as nodes; extra entries get no node.
            battleNode.setNodeInfo(availableNodes[i].id, availableNodes[i].name, availableNodes[i].enemyImage, availableNodes[i].deckImage,
                availableNodes[i].description, availableNodes[i].specialRules, availableNodes[i].fileName, availableNodes[i].positionX,
                availableNodes[i].positionY, availableNodes[i].avatarID);
            i++;
        }
    }

    void OnGUI()
    {
        Event e = Event.current;
        // Handled only in the editor; each Ctrl+W key press flips the window.
        if (e.type == EventType.KeyDown && e.control && e.keyCode == KeyCode.W && Application.isEditor)
            showCheatWindow = !showCheatWindow;

        if (showCheatWindow)
        {
            cheatWindow = new Rect(Screen.width / 2 - 340, Screen.height / 2 - 270, 680, 540);
            cheatWindow = GUI.Window(0, cheatWindow, cheatMenu, "");
            GUI.BeginGroup(new Rect(0, 0, 100, 100));
            GUI.EndGroup();
        }
    }

    void cheatMenu(int WindowID)
    {
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.Label("Cheat Menu");
        GUILayout.Space(10);

        GUILayout.BeginHorizontal();
        int i = 0;
        foreach (NodeInfo enemy in availableNodes)
        {
            i++;
            GUILayout.FlexibleSpace();
            if (GUILayout.Button(enemy.name, GUILayout.Width(200)))
            {
                // Records the asset name for StartSkirmish, which is started by its string name.
                selectedSkirmish = enemy.fileName;
                StartCoroutine("StartSkirmish");
            }
                
            GUILayout.FlexibleSpace();

            // i counts buttons before this check, so a row closes after every third button: seven
            // enemies give rows of 3, 3 and 1.
            if(i%3==0)
            {
                GUILayout.EndHorizontal();
                GUILayout.BeginHorizontal();
            }
        }
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        if (GUILayout.Button("Back", GUILayout.Width(100)))
        {
            showCheatWindow = false;
        }
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Follows the same order as MapNode.LoadSkirmish: show the loading screen, wait for Photon to
    /// disconnect, reset shared state, set AI skirmish mode and load the table scene.
    /// </summary>
    IEnumerator StartSkirmish()
    {
        loadingScreen.showLoadingScreen();

        PhotonNetwork.Disconnect();
        while (PhotonNetwork.connected) { yield return null; }

        GameHelper.Reset();
        Stack.Reset();

        UserData.rankedMatch = false;
        GameHelper.usingAI = true;
        GameHelper.aiPlayer = GameHelper.AIType.NEGOTIATION;
        GameHelper.gameType = GameHelper.GameType.SKIRMISH;
        GameHelper.skirmishName = selectedSkirmish;

        Application.LoadLevel("TableScene");
    }
}
