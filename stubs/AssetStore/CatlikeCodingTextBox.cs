// Stand-in for the Catlike Coding "Text Box" asset (CCText and its modifiers): text laid out as a
// mesh on the cards. There is nothing to draw here, so a text box only holds what it would show.
using UnityEngine;

public sealed class CCText : MonoBehaviour
{
	public string Text { get; set; } = string.Empty;
	public float LineHeight { get; set; } = 1f;
	public Color Color { get; set; } = Color.white;
	public CCTextModifier Modifier { get; set; }
}

// A modifier changes a text box's laid-out characters (an asset, shared by text boxes).
public abstract class CCTextModifier : Object { }

// In the asset it colours the characters between markers ('◀' and '▶' on the cards); here it is only
// the asset a text box points to.
public class CCTextMarkedColorer : CCTextModifier { }
