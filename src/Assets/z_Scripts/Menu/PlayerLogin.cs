using UnityEngine;

// Stand-in for the sign-in service (an account server, not rebuilt): it signs the local player in under the
// name of the DW_PLAYER setting ("Player" when unset; a scene builder may set playerName), loads the
// player's progress, and opens the menus. It also shows the version window that VersionTextButton asks for.
public class PlayerLogin : MonoBehaviour
{
	public string playerName = System.Environment.GetEnvironmentVariable("DW_PLAYER") ?? "Player";
	public bool showVersionInfoWindow = false;
	public GUISkin GUISkin;

	private Rect versionInfoWindow;
	private NecromancerGui gui = new NecromancerGui();

	void Start()
	{
		if (MenuHelper.firstExecution) {
			signIn();
			MenuHelper.firstExecution = false;
		}
		MenuHelper.menuEnabled = true;
	}

	private void signIn()
	{
		// A local account: the id follows from the name
		int id = 0;
		foreach (char c in playerName) {
			id = (id * 31 + c) & 0x7FFFFFFF;
		}
		UserData.userName = playerName;
		UserData.userID = id;
		UserData.avatarID = 1;
		UserData.avatarTexture = (Texture)Resources.Load("Avatars/avatar" + UserData.avatarID);
		UserData.loadUserProgress();
	}

	void OnGUI()
	{
		GUI.skin = GUISkin;

		if (showVersionInfoWindow) {
			versionInfoWindow = new Rect(Screen.width / 2 - 150, Screen.height / 2 - 100, 300, 200);
			versionInfoWindow = GUI.Window(10, versionInfoWindow, versionInfo, string.Empty);
		}
	}

	private void versionInfo(int windowID)
	{
		gui.MechanicTop(versionInfoWindow.width);
		GUILayout.BeginVertical();
		GUILayout.Space(10);
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label("Draconian Wars");
		GUILayout.Label(string.Empty, "Divider");
		GUILayout.Label("Version " + UserData.versionNumber, "BoldText");
		GUILayout.Space(10);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if (GUILayout.Button("Close", GUILayout.Width(100))) {
			showVersionInfoWindow = false;
			MenuHelper.menuEnabled = true;
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
	}
}
