/*
 * Queues achievements from any caller through a static list and shows them as stacked panels that
 * slide down from above the screen, wait, then slide back up. showAchievement only appends to the
 * list. Update animates one shared offset and timer for the whole batch, and OnGUI draws every
 * queued entry at that offset. All entries therefore move together and are cleared together once
 * the batch is back off screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class AchievementsDisplay : MonoBehaviour 
{
    public GUISkin GUISkin;

    /// <summary>
    /// Static, so callers need no reference to the component; entries stay here until Update clears
    /// them.
    /// </summary>
    static List<UserData.Achievement> achievementsToShow = new List<UserData.Achievement>();
    static bool weHaveAnAchievementToShow = false;

    NecromancerGui gui = new NecromancerGui();
    /// <summary>
    /// Seconds the batch stays fully shown; reset to 4 after each batch leaves.
    /// </summary>
    float achievementTimer = 4f;

    float offsetY = -200f;

    void Start()
    {

    }

	public static void showAchievement(UserData.Achievement achievement)
	{
        achievementsToShow.Add(achievement);
		weHaveAnAchievementToShow = true;
	}

    //the achievements slide in from the top of the screen, stay for a while and slide out again
    void Update()
    {
        if (achievementsToShow.Count > 0)
        {
            if (offsetY < 0 && achievementTimer > 0)
            {
                // At 200 pixels per second the slide from -200 takes about one second; the offset
                // may pass slightly above 0 on the last frame.
                offsetY += 200 * Time.deltaTime;
            }
            else if (achievementTimer > 0)
            {
                achievementTimer -= 1 * Time.deltaTime;
            }
            else if (achievementTimer <= 0)
            {
                offsetY -= 200 * Time.deltaTime;

                if (offsetY <= -200)
                {
                    achievementsToShow.Clear();
                    achievementTimer = 4f;
                }
            }
        }
    }

    void OnGUI()
    {
        GUI.skin = GUISkin;
        GUI.depth = 0;
        int counter = 0;

        foreach(UserData.Achievement achievement in achievementsToShow)
        {
            // Each entry sits 140 pixels below the previous one, so a second panel's background
            // starts at offsetY + 140.
            GUI.Label(new Rect(0, 0 + (counter * 140) + offsetY, 300, 150), string.Empty, "WindowButton");
            Texture avatar = (Texture)Resources.Load("Avatars/avatar" + achievement.avatar);
            GUI.DrawTexture(new Rect(30, 60 + (counter * 140) + offsetY, 60, 60), avatar);
            GUI.Label(new Rect(20, 15 + (counter * 140) + offsetY, 270, 40), "You completed a task");
            GUI.Label(new Rect(90, 60 + (counter * 140) + offsetY, 200, 50), achievement.name, "BoldOutlineText");
            GUI.Label(new Rect(90, 80 + (counter * 140) + offsetY, 200, 50), achievement.description, "BoldOutlineText");
            GUI.Label(new Rect(100, 107 + (counter * 140) + offsetY, 200, 50), achievement.reward, "BoldText");
            counter++;
        }
    }
}
