// The "Menu" scene: the main menu and its panels (single player, options, multiplayer), the deck chooser,
// the training item, the loading screen and the sign-in, the lobby chat and the room's level loader.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// add runs while Scenes is being initialised; the field only gives it a place to run from.
	/// </summary>
	static readonly bool menu = add("Menu", buildMenu);

	static void buildMenu()
	{
		make("Main Camera", typeof(Camera), typeof(AudioListener));
		make("Light", typeof(Light));
		GameObject background = make("Background");

		// A RotatingWheel kept from an earlier Menu (DontDestroyOnLoad) is reused, so coming back
		// to the menu does not stack a second wheel.
		GameObject wheelObject = GameObject.Find("/RotatingWheel");
		RotatingWheel wheel = wheelObject != null ? wheelObject.GetComponent<RotatingWheel>() : make<RotatingWheel>("RotatingWheel");
		Object.DontDestroyOnLoad(wheel.gameObject);
		LoadingScreen loading = make<LoadingScreen>("loadingscreen");
		loading.rotatingwheel = wheel.gameObject;

		PlayerLogin login = make<PlayerLogin>("PlayerLogin");
		login.playerName = GameHost.PlayerName;

		MainMenu main = make<MainMenu>("MainMenu", typeof(AudioSource));
		main.rotatingWheel = wheel;
		main.background = background.transform;
		// Finds the "Light" made above.
		main.light = GameObject.Find("Light").transform;

		SinglePlayerMenu single = make<SinglePlayerMenu>("SinglePlayerMenu", typeof(AudioSource));
		single.parentMenu = main;
		single.tutorialButtonContent = make<TutorialButtonContent>("TutorialButtonContent", typeof(AudioSource));
		single.tutorialButtonContent.loadingscreen = loading;
		single.skirmishButtonContent = make<SkirmishButtonContent>("SkirmishButtonContent", typeof(AudioSource));
		single.challengesButtonContent = make<ChallengesButtonContent>("ChallengesButtonContent", typeof(AudioSource));
		single.challengesButtonContent.loadingscreen = loading;

		OptionsMenu options = make<OptionsMenu>("OptionsMenu", typeof(AudioSource));
		options.parentMenu = main;
		// the lobby chat starts (and so disables itself) before the panel that may enable it at once
		ChatClient chat = make<ChatClient>("ChatClient", typeof(AudioSource));
		// the room's level loader stays from the first Menu on (DontDestroyOnLoad)
		GameObject loader = GameObject.Find("/LevelLoader");
		// Reused like the wheel; a new LevelLoader is made only on the first Menu.
		chat.levelLoader = loader != null ? loader.GetComponent<LevelLoader>() : make<LevelLoader>("LevelLoader");
		MultiplayerMenu multi = make<MultiplayerMenu>("MultiplayerMenu", typeof(AudioSource));
		multi.parentMenu = main;
		multi.chatPhoton = chat;
		main.singlePlayerMenu = single;
		main.optionsMenu = options;
		main.multiplayerMenu = multi;

		make<SelectDeck>("SelectDeck", typeof(AudioSource));
		make<AchievementsDisplay>("AchievementsDisplay");
		ToCustomMatch training = make<ToCustomMatch>("Training", typeof(GUIText), typeof(AudioSource));
		training.loadingscreen = loading;
		// The text is set on the GUIText before the same component is handed over as
		// training.text.
		training.guiText.text = "Training";
		training.text = training.guiText;
		VersionTextButton version = make<VersionTextButton>("VersionText", typeof(GUIText));
		version.login = login;
	}
}
