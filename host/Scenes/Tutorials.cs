// The tutorials of "TableScene": the five tutorial objects (each switches itself off unless the menu enabled it,
// and then sets the match up from its preset and leads the player through its windows) and the Language object
// whose english texts they show.
using UnityEngine;

public static partial class Scenes
{
	static void tutorials(Table table, PlayerGUI gui, MainCamera camera, PassButton pass)
	{
		// the Language is kept from one match to the next (DontDestroyOnLoad)
		Language language = (Language)Object.FindObjectOfType(typeof(Language));
		if (language == null) {
			language = make<Language>("Language");
			language.english = (TextAsset)Resources.Load("Language/english");
		}
		SmartPlayer player = table.activePlayer, opponent = table.opponent;
		// a tutorial's opponent is a player who does not act by himself: when he holds the initiative in your turn,
		// he passes once his stop time (10 seconds, as yours) runs out, and the tutorial's windows come in between
		if (BasicTutorial.tutorialEnabled || FlowTutorial.tutorialEnabled || UnitsTutorial.tutorialEnabled
			|| BattleTutorial.tutorialEnabled || AdvancedTutorial.tutorialEnabled)
			camera.zoomCard.playersAvatar.secondPlayerTimeBar.pixelInset = new Rect(199, -65.8f, -196.5f, 5);

		BasicTutorial basic = make<BasicTutorial>("BasicTutorial");
		basic.language = language;
		basic.table = table;
		basic.firstPlayer = player;
		basic.opponentPlayer = opponent;
		basic.camera = camera;
		basic.zoomCard = camera.zoomCard;
		basic.playerGUI = gui;
		basic.light = table.directionalLight;
		basic.avatarplayer = gui.avatarplayer;
		basic.controlbuttons = gui.controlbuttons;
		basic.playerAvatar = gui.avatarplayer.transform;
		basic.opponentAvatar = gui.avataropponent.transform;
		basic.controlButtons = gui.controlbuttons.transform;

		FlowTutorial flow = make<FlowTutorial>("FlowTutorial");
		flow.language = language;
		flow.table = table;
		flow.player = player;
		flow.opponent = opponent;
		flow.playerGUI = gui;
		flow.camera = camera;
		flow.passButton = pass;

		UnitsTutorial units = make<UnitsTutorial>("UnitsTutorial");
		units.language = language;
		units.table = table;
		units.player = player;
		units.opponent = opponent;
		units.playerGUI = gui;
		units.camera = camera;
		units.passButton = pass;

		BattleTutorial battle = make<BattleTutorial>("BattleTutorial");
		battle.language = language;
		battle.table = table;
		battle.player = player;
		battle.opponent = opponent;
		battle.playerGUI = gui;
		battle.camera = camera;

		AdvancedTutorial advanced = make<AdvancedTutorial>("AdvancedTutorial");
		advanced.language = language;
		advanced.table = table;
		advanced.player = player;
		advanced.opponent = opponent;
		advanced.playerGUI = gui;
		advanced.camera = camera;
	}
}
