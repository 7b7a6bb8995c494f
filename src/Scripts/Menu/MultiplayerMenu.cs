/*
 * Multiplayer submenu that waits one screen to the right and slides in when shown, enabling the
 * chat client. Its Back button slides it away, shows parentMenu, disables chat and disconnects
 * from Photon if connected.
 */
using UnityEngine;

public class MultiplayerMenu : Menu {
    public ChatClient chatPhoton;

	// Use this for initialization
	void Start () {
		base.Start();

        // Opening directly on multiplayer shows it at once with zero offsets; otherwise it waits
        // off screen to the right.
        if(MenuHelper.menuDestination == MenuHelper.MenuDestination.MULTIPLAYER) {
			showMenu();
		} else {
			offsetX = Screen.width;
		}
	}
	
	// Update is called once per frame
	void Update () {
        base.Update();
	}

	void OnGUI() {
        base.OnGUI();
		
		// Back (Main menu)
		if(MenuHelper.menuEnabled) {
			// Drawn whenever menuEnabled is true, but clearing enabledMenu on the first click
			// makes Back act only once per showing.
			if( GUI.Button (new Rect(30 + offsetX, 10 + offsetY, 100, 40), "Back", "Button") ) {
                if(enabledMenu) {
					enabledMenu = false;
                	hideToRight();
                    parentMenu.showMenu();

                    chatPhoton.Disable();
                    if(PhotonNetwork.connected) PhotonNetwork.Disconnect();
				}
			}
		}
	}

    public override void showMenu() {
        base.showMenu();
        chatPhoton.Enable();
    }

    /// <summary>
    /// Chat is also disabled when the application quits.
    /// </summary>
    void OnApplicationQuit() {
        chatPhoton.Disable();
    }
}
