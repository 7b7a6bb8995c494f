/*
 * Animates a player's portrait: its texture fades brighter while the player holds initiative and
 * darker otherwise, and a PASS label shows until initiative changes hands. For the first player it
 * also runs a five-segment countdown that passes for the player when it runs out. Each frame
 * Update picks UpdateTimer or ResetTimer, and the two share elementCounter and
 * elementCounterReset, so after any reset the countdown starts again from the first segment.
 */
using UnityEngine;

public class Avatar : MonoBehaviour
{
    public SmartPlayer player;
    private TurnHelper.Turn iniciative = TurnHelper.Turn.FIRSTPLAYERTURN;

    private Transform[] timerElements = new Transform[5];
    private GUIText avatarText;
    private bool passText;
    private int elementCounter;
    private int elementCounterReset = 4;


    // Use this for initialization
    void Start()
    {
        Transform timer = transform.FindChild("Timer");
        Transform[] timerChildren = timer.GetComponentsInChildren<Transform>();

        // GetComponentsInChildren returns Timer itself at index 0, hence the shift by one. More
        // than five descendants would index past the array, and fewer leave null slots.
        for (int i = 0; i < timerChildren.Length; i++)
        {
            if (i > 0)
                timerElements[i - 1] = timerChildren[i];
        }

        avatarText = transform.FindChild("PlayerInfo").guiText;
        avatarText.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (player.firstPlayer)
        {
            if (TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN)
            {
                // Alpha rises 0.01 per frame up to 0.5; from 0.3 that takes about 20 frames. The
                // opposite branch darkens toward 0.3.
                if (guiTexture.color.a < 0.5f)
                {
                    guiTexture.color = new Color(0.5f, 0.5f, 0.5f, guiTexture.color.a + 0.01f);
                }
            }
            else
            {
                if (guiTexture.color.a > 0.3f)
                {
                    guiTexture.color = new Color(0.2f, 0.2f, 0.2f, guiTexture.color.a - 0.01f);
                }
            }
            // The countdown runs only while the first player holds initiative during the second
            // player's turn, outside the listed combat steps; otherwise it refills.
            if (TurnHelper.turn == TurnHelper.Turn.SECONDPLAYERTURN &&
                TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN &&
                TurnHelper.combatStep != TurnHelper.CombatStep.COMBATFATESTEP &&
                TurnHelper.combatStep != TurnHelper.CombatStep.ATTRITIONSTEP && 
                TurnHelper.combatStep != TurnHelper.CombatStep.FORCESTEP && 
                TurnHelper.combatStep != TurnHelper.CombatStep.LOSSSTEP && 
                TurnHelper.combatStep != TurnHelper.CombatStep.REGROUPSTEP)
            {
                UpdateTimer();
            }
            else
            {
                ResetTimer();
            }
        }
        else
        {
            if (TurnHelper.initiative == TurnHelper.Turn.SECONDPLAYERTURN)
            {
                if (guiTexture.color.a < 0.5f)
                {
                    guiTexture.color = new Color(0.5f, 0.5f, 0.5f, guiTexture.color.a + 0.01f);
                }
            }
            else
            {
                if (guiTexture.color.a > 0.3f)
                {
                    guiTexture.color = new Color(0.2f, 0.2f, 0.2f, guiTexture.color.a - 0.01f);
                }
            }
        }

        // Records the initiative at the moment PASS appears; the label is hidden as soon as
        // initiative differs from it.
        if (passText && avatarText.text != "PASS")
        {
            avatarText.enabled = true;
            avatarText.text = "PASS";
            iniciative = TurnHelper.initiative;
        }
        if (iniciative != TurnHelper.initiative)
        {
            avatarText.enabled = false;
            avatarText.text = "NOTHING";
            passText = false;
        }
    }

    /// <summary>
    /// Drains the current segment by 0.02 alpha per frame, so a full segment (0.5) takes 25 frames,
    /// then moves to the next one. Once segment 4 is empty, pass(false) is requested again on every
    /// frame. It also resets elementCounterReset to 4 so a later refill starts from the last
    /// segment.
    /// </summary>
    public void UpdateTimer()
    {
        elementCounterReset = 4;
        if (timerElements[elementCounter].guiTexture.color.a > 0.0f)
        {
            timerElements[elementCounter].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, timerElements[elementCounter].guiTexture.color.a - 0.02f);
        }
        else
        {
            if (elementCounter == 4)
            {
                player.pass(false);
            }
            else
            {
                elementCounter++;
            }
        }
    }

    /// <summary>
    /// Refills segments from index 4 down to 0 at 0.2 alpha per frame, about 3 frames per empty
    /// segment, and restarts the drain at segment 0.
    /// </summary>
    public void ResetTimer()
    {
        elementCounter = 0;
        if (timerElements[elementCounterReset].guiTexture.color.a < 0.5f)
        {
            timerElements[elementCounterReset].guiTexture.color = new Color(0.5f, 0.5f, 0.5f, timerElements[elementCounterReset].guiTexture.color.a + 0.2f);
        }
        else
        {
            if (elementCounterReset != 0)
            {
                elementCounterReset--;
            }
        }
    }

    public void showPassText()
    {
        passText = true;
    }

}
