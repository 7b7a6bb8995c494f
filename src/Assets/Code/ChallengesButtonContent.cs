/*
 * Draws a centred panel of four challenge rows while shown and while MenuHelper.menuEnabled is
 * true; each row has an image, a start button and a completion icon. show and hide only flip the
 * visibility flag. A button click records the challenge through Table.setChallengeToLoad, switches
 * the game to challenge mode, shows the loading screen and starts StartChallenge. StartChallenge
 * resets shared game state, waits for the Photon connection to close and then loads the table
 * scene.
 */
using UnityEngine;
using System.Collections;

public class ChallengesButtonContent : MonoBehaviour {

    public GUISkin GUISkin;

    /// <summary>
    /// Set by show and hide; OnGUI draws nothing while false.
    /// </summary>
    bool showing = false;
    public LoadingScreen loadingscreen;

    protected NecromancerGui gui = new NecromancerGui();

    public Texture challengeImage1;
    public Texture challengeImage2;
    public Texture challengeImage3;
    public Texture challengeImage4; 

    public Texture completedIconOff;
    public Texture completedIconOn;

    public void show()
    {
        showing = true;
    }

    public void hide()
    {
        showing = false;
    }

    void OnGUI()
    {
        Event GUIEvent = Event.current;
        GUI.skin = GUISkin;

        if (showing && MenuHelper.menuEnabled)
        {
            GUI.depth = 0;

            // The group origin is 160 pixels left of and above screen centre, so the 320 by 350
            // panel is roughly centred; every rect below is relative to it.
            GUI.BeginGroup(new Rect(Screen.width / 2 - 160, Screen.height / 2 - 160, 320, 350));
            // The empty label reserves a layout slot, and GetLastRect then gives its position,
            // which anchors this row's image, button and icon.
            GUILayout.Label("", "EmptyLabel");
            GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), challengeImage1);
            if (GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Challenge 1"))
            {
                // The click sound plays from this object's AudioSource only when effects are
                // enabled.
                if (GameHelper.fxOn)
                    audio.Play();

                GameHelper.gameType = GameHelper.GameType.CHALLENGE;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE;

                // Each row passes its own number, asset name and title, plus two values that
                // differ per challenge.
                Table.setChallengeToLoad(1, "challenge1", "Challenge 1", 8, 2);

                // Started by string name, so renaming the coroutine breaks this call and the three
                // like it below.
                StartCoroutine("StartChallenge");
                // The loading screen is shown in the same click, before the coroutine's first wait
                // ends.
                loadingscreen.showLoadingScreen();
            }
            // A progress value of 0 draws the empty icon and 1 the filled one; any other value
            // draws no icon. Row n reads index n-1.
            if (UserData.userProgress.challenges[0] == 0)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOff);
            else if (UserData.userProgress.challenges[0] == 1)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOn);
            
            // Pushes the next empty label 70 pixels lower, which spaces the rows.
            GUILayout.Space(70);
            

            GUILayout.Label("", "EmptyLabel");
            GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), challengeImage2);
            if (GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Challenge 2"))
            {
                if (GameHelper.fxOn)
                    audio.Play();

                GameHelper.gameType = GameHelper.GameType.CHALLENGE;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE;

                Table.setChallengeToLoad(2, "challenge2", "Challenge 2", 8, 3);

                StartCoroutine("StartChallenge");
                loadingscreen.showLoadingScreen();
            }
            if (UserData.userProgress.challenges[1] == 0)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOff);
            else if (UserData.userProgress.challenges[1] == 1)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOn);
            
            GUILayout.Space(70);


            GUILayout.Label("", "EmptyLabel");
            GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), challengeImage3);
            if (GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Challenge 3"))
            {
                if (GameHelper.fxOn)
                    audio.Play();

                GameHelper.gameType = GameHelper.GameType.CHALLENGE;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE;

                Table.setChallengeToLoad(3, "challenge3", "Challenge 3", 12, 18);

                StartCoroutine("StartChallenge");
                loadingscreen.showLoadingScreen();
            }
            if (UserData.userProgress.challenges[2] == 0)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOff);
            else if (UserData.userProgress.challenges[2] == 1)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOn);

            GUILayout.Space(70);


            GUILayout.Label("", "EmptyLabel");
            GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin, GUILayoutUtility.GetLastRect().yMin, 132, 68), challengeImage4);
            if (GUI.Button(new Rect(GUILayoutUtility.GetLastRect().xMin + 90, GUILayoutUtility.GetLastRect().yMin + 10, 150, 50), "Challenge 4"))
            {
                if (GameHelper.fxOn)
                    audio.Play();

                GameHelper.gameType = GameHelper.GameType.CHALLENGE;
                MenuHelper.menuDestination = MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE;

                Table.setChallengeToLoad(4, "challenge4", "Challenge 4", 8, 15);

                StartCoroutine("StartChallenge");
                loadingscreen.showLoadingScreen();
            }
            if (UserData.userProgress.challenges[3] == 0)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOff);
            else if (UserData.userProgress.challenges[3] == 1)
                GUI.DrawTexture(new Rect(GUILayoutUtility.GetLastRect().xMin + 240, GUILayoutUtility.GetLastRect().yMin + 15, 33, 33), completedIconOn);
            
            
            GUI.EndGroup();
        }

    }

    /// <summary>
    /// These assignments come after the two Reset calls, so those resets cannot undo them.
    /// </summary>
    IEnumerator StartChallenge()
    {
        GameHelper.Reset();
        Stack.Reset();

        GameHelper.aiPlayer = GameHelper.AIType.NEGOTIATION;
        GameHelper.gameType = GameHelper.GameType.CHALLENGE;
        GameHelper.usingAI = true;

        // The scene is loaded only once PhotonNetwork.connected turns false, which is checked once
        // per frame.
        PhotonNetwork.Disconnect();
        while (PhotonNetwork.connected) { yield return null; }

        // Loads by scene name, so TableScene must be listed in the build settings.
        Application.LoadLevel("TableScene");
    }
}
