using UnityEngine;

// A GUITexture that plays its frames while it is animated (the stop-timer sparks of PlayersAvatar).
public class GUIAnimatedTexture : MonoBehaviour
{
    public bool animated;
    public Texture[] frames = new Texture[0];
    public float framesPerSecond = 12;

    void Update()
    {
        if (animated && frames.Length > 0)
        {
            guiTexture.texture = frames[(int)(Time.time * framesPerSecond) % frames.Length];
        }
    }
}
