using UnityEngine;

// A player's "stop timer" (Space bar for the local first player, or a click on the button): while it is on, the
// player's logic does not pass by itself when nothing can be done (PlayersAvatar runs the time bar instead).
// It goes off once the player has had the initiative and lost it.
public class StopTimerButton : MonoBehaviour
{
    private bool activated;
    private bool hadInitiative;
    private bool firstPlayer;

    public bool getActivation(bool firstPlayer = false)
    {
        this.firstPlayer = firstPlayer;
        TurnHelper.Turn own = firstPlayer ? TurnHelper.Turn.FIRSTPLAYERTURN : TurnHelper.Turn.SECONDPLAYERTURN;
        if (TurnHelper.initiative == own)
        {
            hadInitiative = true;
        }
        else if (hadInitiative)
        {
            hadInitiative = false;
            activated = false;
        }
        return activated;
    }

    void Update()
    {
        if (firstPlayer && Input.GetKeyDown(KeyCode.Space))
        {
            activated = !activated;
        }
    }

    void OnMouseUp()
    {
        activated = !activated;
    }
}
