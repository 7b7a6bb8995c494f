// Stand-in for the "Necromancer GUI" asset's drawing helpers (its GUISkin styles come with the game's skin).
using UnityEngine;

public class NecromancerGui
{
	// The ornamented top bar of a window, drawn across its width at the start of the window's function.
	public void MechanicTop(float windowWidth)
	{
		GUI.Label(new Rect(0, 0, windowWidth, 40), string.Empty, "MechanicTop");
	}
}
