/*
 * Base for sliding menu screens. Subclasses call its Start, Update and OnGUI from their own and
 * add offsetX and offsetY, in pixels, to their GUI rects. A hideTo method sets a direction flag,
 * and Update pushes the matching offset toward one full screen. showMenu clears all direction
 * flags, after which Update eases both offsets back to 0.
 */
using UnityEngine;

public class Menu : MonoBehaviour {

    /// <summary>
    /// Applied in OnGUI, so subclasses must call base.OnGUI before drawing.
    /// </summary>
    public GUISkin GUISkin;
    /// <summary>
    /// Screen whose showMenu a subclass calls when going back.
    /// </summary>
    public Menu parentMenu;

	/// <summary>
	/// Only one direction acts per frame, checked in the order right, left, bottom, top. showMenu
	/// is where they are cleared.
	/// </summary>
	protected bool hidingRight;
	protected bool hidingLeft;
    protected bool hidingTop;
    protected bool hidingBottom;

    /// <summary>
    /// Set but not cleared in this class; it matters only when no hide flag is set.
    /// </summary>
    protected bool showingMenu;

    protected float offsetX, offsetY;

	public AudioClip buttonAudio;

	/// <summary>
	/// Supplies decorations such as the window top drawn in MainMenu's exit prompt.
	/// </summary>
	protected NecromancerGui gui = new NecromancerGui();
	
    // Variable to tell buttons if the menu is enabled
	protected bool enabledMenu = true;
    
    // Use this for initialization
    protected void Start () {
        
    }
    
    // Update is called once per frame
	protected void Update () {
        if(hidingRight) {
            // Moves Screen.width pixels per second, so a horizontal slide takes about one second
            // before clamping.
            offsetX += Screen.width * Time.deltaTime;
            if(offsetX > Screen.width) {
                offsetX = Screen.width;
            }
        } else if(hidingLeft) {
            offsetX -= Screen.width * Time.deltaTime;
            if(offsetX < -Screen.width) {
                offsetX = -Screen.width;
            }
        } else if(hidingBottom) {
            // Vertical slides also advance at Screen.width per second, e.g. on 1920x1080 they
            // reach 1080 in about 0.56 s.
            offsetY += Screen.width * Time.deltaTime;
            if(offsetY > Screen.height) {
                offsetY = Screen.height;
            }
        } else if(hidingTop) {
            offsetY -= Screen.width * Time.deltaTime;
            if(offsetY < -Screen.height) {
                offsetY = -Screen.height;
            }
        } else if(showingMenu) {
            // Each axis eases back toward 0 at the same rate and is clamped so it cannot
            // overshoot.
            if(offsetX > 0) {
                offsetX -= Screen.width * Time.deltaTime;
                if(offsetX < 0) {
                    offsetX = 0;
                }
            } else if(offsetX < 0) {
                offsetX += Screen.width * Time.deltaTime;
                if(offsetX > 0) {
                    offsetX = 0;
                }
            }

            if(offsetY > 0) {
                offsetY -= Screen.width * Time.deltaTime;
                if(offsetY < 0) {
                    offsetY = 0;
                }
            } else if(offsetY < 0) {
                offsetY += Screen.width * Time.deltaTime;
                if(offsetY > 0) {
                    offsetY = 0;
                }
            }
        }
	}
	
	protected void OnGUI () {
        // Event answers if a key was pressed or not
        Event e = Event.current;

        GUI.skin = GUISkin;
	}
	
    /// <summary>
    /// Overridden by subclasses that call base first and then add their own setup.
    /// </summary>
    public virtual void showMenu() {
        hidingLeft = false;
        hidingRight = false;
        hidingTop = false;
        hidingBottom = false;
        enabledMenu = true;

        showingMenu = true;
    }

    /// <summary>
    /// Sets one flag without clearing others, so an earlier-checked flag wins, e.g. hideToBottom
    /// after hideToRight still slides right.
    /// </summary>
    public void hideToRight() {
        hidingRight = true;
    }

    public void hideToLeft() {
        hidingLeft = true;
    }

    public void hideToTop() {
        hidingTop = true;
    }

    public void hideToBottom() {
        hidingBottom = true;
    }
}
