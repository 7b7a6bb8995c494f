// The "Map" scene: the skirmish map of Hyperborea seen from above, one battle node per enemy file under
// Resources/Skirmish (named after its file; the manager fills them in the same order), the clouds, the Exit
// button (MapController) and the loading screen shown while a skirmish match loads.
using UnityEngine;

public static partial class Scenes
{
	static readonly bool map = add("Map", buildMap);

	static void buildMap()
	{
		MapController controller = make<MapController>("MapController", typeof(AudioSource));
		make("Main Camera", typeof(Camera), typeof(AudioListener)).transform.position = controller.initialPosition;
		make("Light", typeof(Light));
		controller.cloudEmitter1 = make<ParticleEmitter>("Clouds1", typeof(ParticleRenderer));
		controller.cloudEmitter2 = make<ParticleEmitter>("Clouds2", typeof(ParticleRenderer));

		LoadingScreen loading = make<LoadingScreen>("loadingscreen");
		loading.rotatingwheel = GameObject.Find("/RotatingWheel");

		make<AchievementsDisplay>("AchievementsDisplay");
		SkirmishManager manager = make<SkirmishManager>("SkirmishManager", typeof(AudioSource));
		manager.loadingScreen = loading;
		manager.mapForeground = make("MapForeground", typeof(Renderer));
		foreach (TextAsset enemy in Resources.LoadAll("Skirmish", typeof(TextAsset))) {
			MapNode node = make<MapNode>(enemy.name, typeof(Renderer), typeof(Collider), typeof(AudioSource));
			node.transform.parent = manager.transform;
			node.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			node.mapController = controller;
			node.foreground = make("Foreground", typeof(Renderer));
			node.foreground.transform.parent = node.transform;
			node.foreground.renderer.material.mainTexture = node.nodeForeground;
			node.newText = make("New", typeof(TextMesh));
			node.newText.GetComponent<TextMesh>().text = "NEW";
			node.newText.transform.parent = node.transform;
			manager.mapNodes.Add(node);
		}
	}
}
