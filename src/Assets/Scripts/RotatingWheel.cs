/*
 * Draws a slowly spinning back texture and a fixed front texture, centred on screen with
 * immediate-mode GUI, and adds a dark overlay while the menu is disabled. Start and Update switch
 * the component off during end-game rewards or deck editing. setOffset moves every drawn rect and
 * the rotation pivot together.
 */
using UnityEngine;

public class RotatingWheel : MonoBehaviour {

	public Texture2D backTexture;
	public Texture2D frontTexture;
	public Texture2D blackFilter;
	
	/// <summary>
	/// Extra shift added to every rect and to the pivot; it is zero until setOffset is called.
	/// </summary>
	private float offsetX, offsetY;
	
	// Position of the images
	public Vector2 backPosition = new Vector2(Screen.width / 2 - 70, -20);
	public Vector2 frontPosition = new Vector2(Screen.width / 2 - 50,  0);
	public Vector2 rotationPointPosition = new Vector2(Screen.width / 2 , 50);
	
	void Start() {
		if (EndGame.showingEndGameRewards || DeckEditorScript.deckEditing) {
			enabled = false;
		} else {
			// Some calcs
			backPosition = new Vector2(Screen.width / 2 - 100, Screen.height / 2 - 100);
			// Subtracting half of each square's size centres it: 100 for the 200-pixel back layer
			// and 70 for the 140-pixel front layer.
			frontPosition = new Vector2(Screen.width / 2 - 70, Screen.height / 2 - 70);
			rotationPointPosition = new Vector2(Screen.width / 2, Screen.height / 2);
		}

	}
	
	void OnGUI() {
		if (MenuHelper.selectingStarterDeck)
			return;
		// Save the current matrix
		var svMat = GUI.matrix;
		
        // Rotate around the point
        var angle = Time.frameCount * 0.2f;
        // The angle is tied to the frame count, so the speed depends on frame rate; at frame 900
        // the back layer has turned 180 degrees.
        var pivot = new Vector2(rotationPointPosition.x + offsetX, rotationPointPosition.y + offsetY);
        // Only the back layer is drawn under this rotation, because the saved matrix is restored
        // before the front layer is drawn.
        GUIUtility.RotateAroundPivot(angle, pivot);

		// Specified background - back layer
		Rect backRect = new Rect( backPosition.x+offsetX, backPosition.y+offsetY, 200, 200 );
		// Draw background
		GUI.DrawTexture(backRect, backTexture);
		
		// Restore the matrix
		GUI.matrix = svMat;
		
        // Specified background - front layer
        Rect frontRect = new Rect(frontPosition.x + offsetX, frontPosition.y + offsetY, 140, 140);
        // Draw background
        GUI.DrawTexture(frontRect, frontTexture);

        // Draw black filter over the background
        if (!MenuHelper.menuEnabled)
            GUI.DrawTexture(new Rect(Screen.width / 2 - 1000, Screen.height / 2 - 1000, 2000, 2000), blackFilter);
	}
	
	public void setOffset(float x, float y)
	{
		offsetX = x;
		offsetY = y;
	}
		
	void Update () 
	{
		if (EndGame.showingEndGameRewards || DeckEditorScript.deckEditing) {
			enabled = false;
		}
	}
}
