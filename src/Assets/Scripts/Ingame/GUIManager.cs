using UnityEngine;
using System.Collections.Generic;

// "GUIManager": hands each GUI event to the drawGUI methods of the scene (Table, TurnHelper, PlayerGUI, the
// ZoomCard, then every card's Front; the zoom first, so a Front sees the zoom key it has just taken), and
// runs the logic of both players of the table each frame.
public class GUIManager : MonoBehaviour
{
    public List<Front> cardFronts = new List<Front>();
    public GameObject endGameScript; // the end-of-match window (EndGame), brought in when the match is over

    private Table table;
    private TurnHelper turnHelper;
    private PlayerGUI playerGUI;
    private ZoomCard zoomCard;

    void Start()
    {
        table = (Table)FindObjectOfType(typeof(Table));
        turnHelper = (TurnHelper)FindObjectOfType(typeof(TurnHelper));
        playerGUI = (PlayerGUI)FindObjectOfType(typeof(PlayerGUI));
        zoomCard = (ZoomCard)FindObjectOfType(typeof(ZoomCard));
    }

    void Update()
    {
        if (PlayerStats.gameOver && endGameScript != null && !endGameScript.active)
            endGameScript.SetActiveRecursively(true);
        // A player whose logic is switched off (on a non-master client) does not run, nor any once the match is over
        if (table != null && (endGameScript == null || !endGameScript.active))
        {
            if (table.activePlayer.enabled)
                table.activePlayer.PlayerUpdate();
            if (table.opponent.enabled)
                table.opponent.PlayerUpdate();
        }
    }

    void OnGUI()
    {
        Event e = Event.current;

        if (table != null)
            table.drawGUI(e);
        if (turnHelper != null)
            turnHelper.drawGUI(e);
        if (playerGUI != null && (endGameScript == null || !endGameScript.active)) // its windows (window 0, as the results) close with the match
            playerGUI.drawGUI(e);
        if (zoomCard != null)
            zoomCard.drawGUI(e);
        for (int i = 0; i < cardFronts.Count; i++)
        {
            if (cardFronts[i] != null)
                cardFronts[i].drawGUI(e);
        }
    }
}
