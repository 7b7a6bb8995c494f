/*
 * Scrolls this object's material texture while on, keeping its alpha at about 0.3; when off it
 * zeroes the alpha. The whole effect is switched off in the deck editor and on the end-game
 * rewards screen.
 */
using UnityEngine;

public class ElectricTexture : MonoBehaviour
{
    public bool on;

    public float animSpeed = 0.3f;

    void Start()
    {
        // In those screens the renderer is hidden and the component disabled, so LateUpdate never
        // runs.
        if (DeckEditorScript.deckEditing || EndGame.showingEndGameRewards)
        {
            renderer.enabled = false;
            enabled = false;
        }
    }

    void LateUpdate()
    {
        if (on)
        {
            // Each frame below 0.3 alpha resets the color to grey and adds 0.1 alpha, replacing
            // any tint that start applied.
            if (renderer.material.color.a < 0.3f)
            {
                renderer.material.color = new Color(0.5f, 0.5f, 0.5f, renderer.material.color.a + 0.1f);
            }
            // The offset follows absolute time, moving animSpeed UV units per second.
            float cycle = Time.time * animSpeed;
            renderer.material.mainTextureOffset = new Vector2(0, -cycle);
        }
        else if (renderer.material.color.a > 0)
        {
            renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0f);
        }


    }

    public void start(Color color)
    {
        renderer.material.color = new Color(color.r, color.g, color.b, 0.3f);
        on = true;
    }

    public void stop()
    {
        renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0.0f);
        on = false;
    }
}
