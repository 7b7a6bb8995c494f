using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;

// The match's message log: the engine adds a line by key ("Discard", "TargetEnemyUnit"...) for a player,
// with an amount when there is one. It shows the last lines of the first (local) player.
public class Chat : MonoBehaviour
{
    public GUISkin GUISkin;
    public int linesShown = 4;

    public struct ChatEntry
    {
        public string text;
        public bool firstPlayer;
    }

    public List<ChatEntry> lines = new List<ChatEntry>();

    public void AddSystemChatEntry(string key, bool firstPlayer, int amount)
    {
        if (string.IsNullOrEmpty(key))
            return;

        // "TargetEnemyUnit" reads "Target enemy unit"
        ChatEntry entry = new ChatEntry();
        entry.text = key.Substring(0, 1) + Regex.Replace(key.Substring(1), "([A-Z])", m => " " + m.Value.ToLower());
        if (amount >= 0)
            entry.text += ": " + amount;
        entry.firstPlayer = firstPlayer;
        lines.Add(entry);
    }

    void OnGUI()
    {
        GUI.skin = GUISkin;

        List<ChatEntry> shown = lines.FindAll(e => e.firstPlayer);
        int first = System.Math.Max(0, shown.Count - linesShown);
        for (int i = first; i < shown.Count; i++)
        {
            GUI.Label(new Rect(10, Screen.height - 30 - (shown.Count - i) * 20, 400, 20), shown[i].text, "BoldText");
        }
    }
}
