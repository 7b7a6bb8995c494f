using UnityEngine;

// The screen shown while the next level loads ("/loadingscreen"): it is kept through the level change
// until the level clears it (PlayerGUI, once the match is ready).
public class LoadingScreen : MonoBehaviour
{
	public static bool loadingScreen = false;

	public GameObject rotatingwheel;
	public Texture background;
	public GUISkin GUISkin;

	private string tip = string.Empty;

	public void showLoadingScreen()
	{
		loadingScreen = true;
		DontDestroyOnLoad(gameObject);
		gameObject.SetActiveRecursively(true);
		if (rotatingwheel != null) {
			rotatingwheel.active = true;
		}

		Language language = (Language)FindObjectOfType(typeof(Language));
		if (language != null) {
			tip = language.getRandomTip();
		}
	}

	void OnGUI()
	{
		if (!loadingScreen)
			return;

		GUI.skin = GUISkin;
		GUI.depth = -10;
		if (background != null) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), background);
		}
		GUI.Label(new Rect(Screen.width / 2 - 150, Screen.height / 2 + 120, 300, 40), "Loading...", "BigFont");
		GUI.Label(new Rect(Screen.width / 2 - 300, Screen.height / 2 + 170, 600, 60), tip, "BoldText");
	}
}
