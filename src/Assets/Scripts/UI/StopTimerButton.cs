using UnityEngine;

// A player's "stop timer" (Space bar for the local first player, or a click on the button): while it is on, the
// player's logic does not pass by itself when nothing can be done (PlayersAvatar runs the time bar instead, and
// the player passes when it runs out). It goes off once the player acts or its time runs out (timerStopped), or
// once the player has had the initiative and lost it.
// The AI, or a tutorial's opponent, has no key to press: its timer runs whenever it holds the initiative in the
// other player's turn, so that it answers (or passes when its time runs out) as a player would.
public class StopTimerButton : MonoBehaviour
{
    public SmartPlayer player;

    private bool activated;
    private bool hadInitiative;
    private bool firstPlayer;

    public bool getActivation(bool firstPlayer = false)
    {
        this.firstPlayer = firstPlayer;
        if (player.timerStopped)
        {
            activated = false;
        }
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
        if (!firstPlayer && (GameHelper.usingAI || GameHelper.gameType == GameHelper.GameType.TUTORIAL))
        {
            return !player.timerStopped && TurnHelper.initiative == own && TurnHelper.turn != own;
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
