// The "Credits" scene: the credits text scrolling over the fading images, back to the menu's options.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	static readonly bool credits = add("Credits", buildCredits);

	static void buildCredits()
	{
		make("Main Camera", typeof(Camera), typeof(AudioListener));
		make<AchievementsDisplay>("AchievementsDisplay");
		CreditsScreen screen = make<CreditsScreen>("CreditsScreen", typeof(AudioSource));
		screen.levelToLoad = "Menu";
		screen.introImages = new List<Texture2D> { new Texture2D(), new Texture2D(), new Texture2D() };
		screen.introText = "Draconian Wars\n\nAlex Example - Webpage programmer\nJordan Sample - Programmer and lead ingame graphic designer\n"
			+ "Casey Sample - Programmer and lead game designer\nRobin Placeholder - Graphic designer\n\nMusic by Taylor Composer";
	}
}
