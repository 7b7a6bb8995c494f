// The end of the match, in "TableScene": the results window "EndGameScript" (EndGame, with the source of its theme),
// inactive until GUIManager brings it in when the match is over; the hand where it shows the reward cards; and the
// pop-up of the achievements. `look` tells a reward card by "[reward]".
using System;
using UnityEngine;

public static partial class Scenes
{
	static void endOfMatch(NetworkManagerGame network, ZoomCard zoom)
	{
		EndGame end = make<EndGame>("EndGameScript", typeof(AudioSource));
		end.gameObject.active = false;
		end.networkmanagergame = network;
		end.cardPrefab = cardPrefab();
		end.rewards = (TextAsset)Resources.Load("rewards");
		end.rewardsHand = make<Hand>("RewardsHand");
		end.rewardsHand.relativeToCamera = true;   // held up before the camera, as the player's hand
		end.zoomCard = zoom;
		zoom.endGame = end;
		GameObject.Find("GUIManager").GetComponent<GUIManager>().endGameScript = end.gameObject;
		make<AchievementsDisplay>("AchievementsDisplay");

		Func<GameObject, string> table = Engine.describe;
		Engine.describe = go => {
			Card card = go.GetComponent<Card>();
			return card != null && end.rewardsHand.Contains(card) ? "[reward]" : table(go);
		};
	}
}
