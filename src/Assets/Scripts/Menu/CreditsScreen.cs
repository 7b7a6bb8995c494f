/*
 * Plays a credits sequence in which each image in introImages fades in, holds for waitingTime
 * seconds, then fades out. Meanwhile a text block scrolls upward between two border strips. Update
 * moves alpha according to status, and OnGUI both draws and switches state: to FadeWaiting when
 * alpha passes 1, and to the next image when alpha drops below 0. After the last image, or on any
 * key, levelToLoad is loaded with the menu told to open on OPTIONS. An achievement is granted
 * through UserData on start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsScreen : MonoBehaviour
{
    public GUISkin GUISkin;

    public Texture2D textBackground;

    // Images shown with transition effects.
    #region IntroImages
    public string levelToLoad = string.Empty;

    public List<Texture2D> introImages;

    public Texture2D borderBackgroundLeft;
    public Texture2D borderBackgroundRight;
    public string introText;
    /// <summary>
    /// Index of the image being shown; it only advances in OnGUI.
    /// </summary>
    private int currentIntroStep;

    enum FadeStatus
    {
        Paused,
        FadeIn,
        FadeWaiting,
        FadeOut
    }

    /// <summary>
    /// FadeIn raises alpha, FadeWaiting counts time, FadeOut lowers alpha, and Paused leaves alpha
    /// as it is.
    /// </summary>
    private FadeStatus status = FadeStatus.FadeIn;
    /// <summary>
    /// Time.time when alpha last reached 1; FadeWaiting ends waitingTime seconds later.
    /// </summary>
    private float timeFadingInFinished;

    public float fadeSpeed = 0.4f;

    public float waitingTime = 45;
    #endregion

    public bool startAutomatically = true;


    /// <summary>
    /// Unclamped fade value that can overshoot past 1 or below 0; OnGUI uses those overshoots to
    /// change state and clamps only for drawing.
    /// </summary>
    private float alpha;

    private Camera oldCam;
    private GameObject oldCamGO;

    private bool loadingNextLevel;

    /// <summary>
    /// Fraction of screen height the text has scrolled. It grows by 0.04 per second, so one screen
    /// height takes 25 seconds.
    /// </summary>
    private float textOffset;
    private float imageScale = 0.9f;
    /// <summary>
    /// Top of the image rect in pixels. It drifts down 10 px per second and is reset for each new
    /// image.
    /// </summary>
    private float imageOffsetY = -220f;

    NecromancerGui gui = new NecromancerGui();

    void Start()
    {
        // Start sound if autostart is on.
        if (startAutomatically)
        {
            // Volume comes from the "Sound" preference and defaults to 1 when that key is unset.
            audio.volume = PlayerPrefs.GetFloat("Sound", 1);
            audio.Play();

            status = FadeStatus.FadeIn;
        }
        else
        {
            // Nothing fades until StartSplash sets FadeIn.
            status = FadeStatus.Paused;
        }

        // The starting main camera is kept for OnLevelWasLoaded, which strips its AudioListener
        // and GUILayer.
        oldCam = Camera.main;
        oldCamGO = Camera.main.gameObject;

        UserData.grantAchievement(18);
    }

    public void StartSplash()
    {
        status = FadeStatus.FadeIn;
    }


    void Update()
    {
        textOffset += 0.04f * Time.deltaTime;

        imageOffsetY += 10 * Time.deltaTime;

        // Transition effects.
        switch (status)
        {
            case FadeStatus.FadeIn:
                alpha += fadeSpeed * Time.deltaTime;
                break;
            case FadeStatus.FadeWaiting:
                // Example: if alpha reached 1 at time 10 with waitingTime 45, the fade-out begins
                // at 55.
                if (Time.time >= timeFadingInFinished + waitingTime)
                    status = FadeStatus.FadeOut;
                break;
            case FadeStatus.FadeOut:
                alpha += -fadeSpeed * Time.deltaTime;
                break;
            default:
                break;
        }

        // Skip splash screens by pressing key.
        if (Input.anyKey)
        {
            // Any held key leaves at once, without waiting for the images.
            MenuHelper.menuDestination = MenuHelper.MenuDestination.OPTIONS;
           
            Application.LoadLevel(levelToLoad);

        }

        // Soft auto fade out at end of music.
        if (currentIntroStep == introImages.Count - 1)
        {
            audio.volume -= 0.002f;
        }
    }

    void OnGUI()
    {
        GUI.skin = GUISkin;

        // Draw splash image if exists.
        if (introImages[currentIntroStep] != null)
        {
            GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, Mathf.Clamp01(alpha));
            // The image is 0.9 of screen width plus 200 wide, and 1.4 times that scaled width plus
            // 200 tall, starting 50 px left of the edge. At 1000 px wide that is 1100 by 1460.
            GUI.DrawTexture(new Rect(-50, imageOffsetY, (Screen.width * imageScale)+200, (Screen.width * 1.4f * imageScale)+200), introImages[currentIntroStep]);

            // Clamping back to 1 lets the fade-out start from full opacity.
            if (alpha > 1)
            {
                status = FadeStatus.FadeWaiting;
                timeFadingInFinished = Time.time;
                alpha = 1;
            }

            // The status check stops a new fade-in, whose alpha is still negative, from counting
            // as finished at once.
            if (alpha < 0 && status != FadeStatus.FadeIn)
            {
                if (currentIntroStep < introImages.Count - 1)
                {
                    currentIntroStep++;
                    imageScale = 0.9f;
                    imageOffsetY = -220f;
                    status = FadeStatus.FadeIn;
                }
                else
                {
                    // After the last image, a level loads only if levelToLoad is set; otherwise
                    // the faded-out last image stays.
                    if (Application.levelCount >= 1 && levelToLoad != string.Empty)
                    {
                        MenuHelper.menuDestination = MenuHelper.MenuDestination.OPTIONS;

                        Application.LoadLevel(levelToLoad);
                    }
                }
            }
        }

        // Run through text.
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, 1);
        // Each strip is 205 px wide: one overlaps the right edge by 75 px, the other starts 70 px
        // left of the screen.
        GUI.DrawTexture(new Rect(Screen.width - 130, 0, 205, Screen.height), borderBackgroundLeft);
        GUI.DrawTexture(new Rect(-70, 0, 205, Screen.height), borderBackgroundRight);

        // The text is drawn twice, black shifted 2 px right and down and then white, which gives
        // it a drop shadow.
        GUI.color = new Color(0, 0, 0);
        // The top sits at height × (1 − textOffset) + 350, so the text starts below the bottom
        // edge and rises.
        GUI.Label(new Rect(Screen.width / 2 - 218, Screen.height - Screen.height * textOffset + 352, 440, 800), introText, "IntroText");
        GUI.color = new Color(1, 1, 1);
        GUI.Label(new Rect(Screen.width / 2 - 220, Screen.height - Screen.height * textOffset + 350, 440, 800), introText, "IntroText");
    }

    void OnLevelWasLoaded(int lvlIdx)
    {
        if (loadingNextLevel)
        {
            Destroy(oldCam.GetComponent<AudioListener>());
            Destroy(oldCam.GetComponent<GUILayer>());
        }
    }

    void OnDrawGizmos()
    {
        // Draws a translucent red unit cube at the object's position in the editor.
        Gizmos.color = new Color(1, 0, 0, 0.5f);
        Gizmos.DrawCube(transform.position, new Vector3(1, 1, 1));
    }
}
