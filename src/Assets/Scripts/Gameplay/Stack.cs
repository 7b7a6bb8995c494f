using UnityEngine;
using System.Collections.Generic;

/**
 * The stack of pending actions. Both players share it (SmartPlayer.stack of both players is this object).
 * When the initiative comes back to the player of the top action, TurnHelper.pass sets resolveStack: the top
 * action then leaves the stack and resolves, and its player passes keeping the initiative, so that the turn
 * engine gives the priority to discards, choices, targets and triggers, or lets the players go on.
 */
public class Stack : MonoBehaviour
{
    public static bool resolveStack;
    public static int actionsStacked;

    public List<Action> actions = new List<Action>();

    public int Count
    {
        get { return actions.Count; }
    }

    public static void Reset()
    {
        resolveStack = false;
        actionsStacked = 0;
    }

    public void Push(Action action)
    {
        actions.Add(action);
        actionsStacked++;
        action.performing = false;

        if (action.source != null)
        {
            action.source.pendingAction = action;
            action.source.emitInStackParticles();
        }
    }

    public Action Peek()
    {
        return actions[actions.Count - 1];
    }

    public void Remove(Action action)
    {
        if (actions.Remove(action))
        {
            actionsStacked--;

            if (action.source != null)
                action.source.stopInStackParticles();
        }
    }

    void Update()
    {
        if (resolveStack)
        {
            resolveStack = false;

            if (actions.Count > 0)
            {
                Action action = Peek();
                Remove(action);
                action.resolve();
                action.player.pass(true);
            }
        }
    }
}
