using UnityEngine;

// The local player's pass control (a click on it, or the Tab key). It is active while the player's logic allows
// passing and the player has the initiative; the tutorials switch it off in LateUpdate when they must not pass.
public class PassButton : MonoBehaviour
{
    public SmartPlayer player;
    public bool activated;

    void Update()
    {
        activated = player.getPassButtonActivated() && TurnHelper.initiative == TurnHelper.Turn.FIRSTPLAYERTURN;
    }

    void OnMouseUp()
    {
        passIfActivated();
    }

    void OnGUI()
    {
        Event e = Event.current;
        if (e.isKey && e.rawType == EventType.KeyUp && e.keyCode == KeyCode.Tab)
        {
            passIfActivated();
        }
    }

    private void passIfActivated()
    {
        if (!activated)
            return;

        activated = false;
        if (player.networkmanagergame.isNonMasterClientInRoom())
        {
            player.gui.SendPassRPCFromClient();
        }
        else
        {
            player.pass(false);
        }
    }
}
