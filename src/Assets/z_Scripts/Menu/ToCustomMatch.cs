/// <summary>
/// Start training
/// </summary>
using UnityEngine;
using System.Collections;

/// <summary>
/// Starts a training match against the AI when this text is clicked while the shared menu is
/// enabled. OnMouseUp and the hit test in Update both start it in the same way.
/// </summary>
public class ToCustomMatch : MonoBehaviour 
{
	public LoadingScreen loadingscreen;
	private NecromancerGui gui = new NecromancerGui();
	private bool showMenu = false;
	private Rect customMatchWindow = new Rect();
	private Rect playModeWindow = new Rect();	
	public GUISkin GUISkin;
	public bool showPlayModeWindow = false;
	public Texture2D AIAvatar;
    public GUIText text;

	/// <summary>
	/// Detected mouse input
	/// </summary>
	void OnMouseUp()
	{
		if(MenuHelper.menuEnabled == true)
		{
            if (GameHelper.fxOn == true)
            {
                audio.Play();
            }
			// StartCoroutine is given the method name as a string, so StartTraining must keep that
			// exact name or the call finds nothing when it runs.
			StartCoroutine("StartTraining");
		}
	}

    void Update()
    {
        // GetScreenRect and Input.mousePosition both use screen pixels with the origin at the
        // bottom left, so the rectangle can test the mouse position directly.
        if (guiText.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            if (MenuHelper.menuEnabled == true)
            {
                if (GameHelper.fxOn == true)
                {
                    audio.Play();
                }
                StartCoroutine("StartTraining");
            }
        }
    }

	private IEnumerator StartTraining()
    {
        // Turn on the loading screen
        this.loadingscreen.showLoadingScreen();


        // The coroutine waits one frame at a time until Photon reports it is disconnected. Only
        // then are the static settings written and the table scene loaded.
        PhotonNetwork.Disconnect();
        while (PhotonNetwork.connected)
            yield return null;

        // Start the actual training game
        GameHelper.Reset();
        Stack.Reset();
        // These static fields outlive the scene change, so TableScene reads this training setup
        // once it loads.
        UserData.rankedMatch = false;
        GameHelper.usingAI = true;
        GameHelper.gameType = GameHelper.GameType.TRAINING;
        GameHelper.aiPlayer = GameHelper.AIType.NEGOTIATION;
        UserData.otherPlayerAvatarTexture = AIAvatar;
        UserData.otherPlayerUserName = "Training Automaton";
        Application.LoadLevel("TableScene");
    }
}
