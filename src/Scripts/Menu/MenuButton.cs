/*
 * Swaps a GUITexture between its normal and hover textures and tints the GUIText yellow on hover,
 * white otherwise, through Unity's mouse enter and exit messages.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    public Texture buttonTexture;
    public Texture overButtonTexture;

    public GUIText text;

    void Start() {
        guiTexture.texture = buttonTexture;
		guiText.font.material.color = Color.white;
    }

    void OnMouseEnter() {
        guiTexture.texture = overButtonTexture;
        guiText.material.color = Color.yellow;
    }

    void OnMouseExit() {
        guiTexture.texture = buttonTexture;
        guiText.material.color = Color.white;
    }
}
