/*
 * Shows three single-player cards, TUTORIAL, SKIRMISH and CHALLENGE. Clicking one hides the other
 * two and grows the chosen card toward the screen centre before showing its content panel. Update
 * drives the animation through sizeX and sizeY, raising them while growing is set and lowering
 * them to zero otherwise; at zero, all three cards return. OnGUI uses those sizes to place and
 * scale each card and decides which Back button applies. Start picks the first state from
 * MenuHelper.menuDestination: either one card already fully grown, or the menu shifted one screen
 * width to the left.
 */
using UnityEngine;

public class SinglePlayerMenu : Menu {
    public Texture2D tutorialButtonTexture;
    public Texture2D skirmishButtonTexture;
    public Texture2D campaignButtonTexture;
	
	private bool showTutorialButton = true;
	private bool showSkirmishButton;
	private bool showChallengeButton;
	
	/// <summary>
	/// True while a chosen card expands or stays open; false makes Update shrink the sizes back to
	/// zero.
	/// </summary>
	private bool growing;
	/// <summary>
	/// Set once sizeX reaches its cap, and used to show the chosen card's content panel only after
	/// the card is full size.
	/// </summary>
	private bool finishedGrowing;
	
	/// <summary>
	/// Added to each card's width and height in OnGUI; its cap is Screen.width / 3.2 and its floor
	/// is 0.
	/// </summary>
	private float sizeX;
	private float sizeY;

    public TutorialButtonContent tutorialButtonContent;
    public SkirmishButtonContent skirmishButtonContent;
    public ChallengesButtonContent challengesButtonContent;
	
	
    // Initialization
    void Start()
    {
        base.Start();
        if (MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER)
        {
            showMenu();
        }
        else
        {
            if (MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_SKIRMISH)
            {
                showMenu();
                // Starting at the capped sizes with both flags set opens this card already fully
                // grown, with no animation.
                sizeX = Screen.width / 3.2f;
                sizeY = Screen.height / 2.4f;
                showSkirmishButton = true;
                showTutorialButton = false;
                showChallengeButton = false;
                finishedGrowing = true;
                growing = true;
            }
            else
            {
                if (MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_CHALLENGE)
                {
                    showMenu();
                    showMenu();
                    sizeX = Screen.width / 3.2f;
                    sizeY = Screen.height / 2.4f;
                    showSkirmishButton = false;
                    showTutorialButton = false;
                    showChallengeButton = true;
                    finishedGrowing = true;
                    growing = true;
                }
                else
                {
                    if (MenuHelper.menuDestination == MenuHelper.MenuDestination.SINGLE_PLAYER_TUTORIAL)
                    {
                        showMenu();
                        showMenu();
                        sizeX = Screen.width / 3.2f;
                        sizeY = Screen.height / 2.4f;
                        showSkirmishButton = false;
                        showTutorialButton = true;
                        showChallengeButton = false;
                        finishedGrowing = true;
                        growing = true;
                    }
                    else
                    {
                        // Every card and button rect adds offsetX, so with any other destination
                        // the menu starts one screen width to the left.
                        offsetX = -Screen.width;
                    }
                }
            }
        }
    }

    // Update
    void Update()
    {
        base.Update();
        if (growing)
        {
            // Both sizes change by Screen.width per second. At a width of 1280 and 60 fps, that is
            // about 21 pixels per frame, so the 400-pixel cap for sizeX is reached in about 19
            // frames.
            sizeX += Screen.width * UnityEngine.Time.deltaTime;
            if (sizeX > Screen.width / 3.2f)
            {
                finishedGrowing = true;
                sizeX = Screen.width / 3.2f;
            }
            sizeY += Screen.width * UnityEngine.Time.deltaTime;
            if (sizeY > Screen.height / 2.4f)
            {
                sizeY = Screen.height / 2.4f;
            }
        }
        else
        {
            // When growing is false and sizeX is already 0, showAllButtons runs every frame. This
            // is how the initial state and a shrunk card both end up showing all three cards.
            sizeX -= Screen.width * UnityEngine.Time.deltaTime;
            if (sizeX < 0)
            {
                sizeX = 0;
                showAllButtons();
            }
            sizeY -= Screen.width * UnityEngine.Time.deltaTime;
            if (sizeY < 0)
            {
                sizeY = 0;
            }
        }
    }

    // Gui rendering
    void OnGUI()
    {
		base.OnGUI();
        if (MenuHelper.menuEnabled)
        {
			if(showTutorialButton)
			{
				// While moving, the left card's x is -325 + sizeX, clamped at -74, and then half
				// the extra width is subtracted. At sizeX 400, x is -74 - 200 = -274 from the
				// centre, with a width of 550. When idle, it stays in its -325 slot.
				if (GUI.Button(new Rect(Screen.width / 2 + (growing || !showChallengeButton ? (-325f + sizeX > -74f ? -74f : -325f + sizeX) : -325f) + offsetX  - sizeX / 2 , Screen.height / 2 - 140 + offsetY  - sizeY/2 , 150 + sizeX , 220 + sizeY), string.Empty, "WindowButton"))
	            {
					if (enabledMenu)
					{
		                if (GameHelper.fxOn)
		                    audio.PlayOneShot(buttonAudio, 0.4f);
		                showSkirmishButton = false;
						showChallengeButton = false;
						growing = true;
					}
				}
				GUI.DrawTexture(new Rect(15 + Screen.width / 2 + (growing || !showChallengeButton ? (-325f + sizeX > -74f ? -74f : -325f + sizeX) : -325f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 100 + offsetY - sizeY / 2, 120 + sizeX, 150 + sizeY), tutorialButtonTexture, ScaleMode.ScaleAndCrop);
				// This sets the font size on the shared skin style, so the change affects every
				// later BigFont label as well.
				GUI.skin.FindStyle("BigFont").fontSize = 35;
				GUI.Label(new Rect(15 + Screen.width / 2 + (growing || !showChallengeButton ? (-325f + sizeX > -74f ? -74f : -325f + sizeX) : -325f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 200 + offsetY - sizeY / 1.5f, 120 + sizeX, 150 + sizeY / 2), "TUTORIAL", "BigFont");

				// The content panel appears only after the grow animation has reached its cap, and
				// is hidden otherwise.
				if (finishedGrowing)
					tutorialButtonContent.show();
                else
                    tutorialButtonContent.hide();
			}
            if (showSkirmishButton)
            {
				// -75 + sizeX is above -74 as soon as sizeX passes 1, so the middle card stays
				// close to its own slot and only widens around it.
				if (GUI.Button(new Rect(Screen.width / 2 + (growing || !showChallengeButton ? (-75f + sizeX > -74f ? -74f : -75f + sizeX) : -75f) + offsetX - sizeX / 2, Screen.height / 2 - 140 + offsetY - sizeY / 2, 150 + sizeX, 220 + sizeY), string.Empty, "WindowButton"))
				{
					if (enabledMenu)
					{
		                if (GameHelper.fxOn)
		                    audio.PlayOneShot(buttonAudio, 0.4f);
						showTutorialButton = false;
						showChallengeButton = false;
						growing = true;
					}
				}
				GUI.DrawTexture(new Rect( 15 + Screen.width / 2 + (growing || !showChallengeButton ? (-75f + sizeX > -74f ? -74f : -75f + sizeX) : -75f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 100+ offsetY - sizeY / 2, 120 + sizeX, 150 + sizeY), skirmishButtonTexture, ScaleMode.ScaleAndCrop);
				GUI.Label(new Rect(15 + Screen.width / 2 + (growing || !showChallengeButton ? (-75f + sizeX > -74f ? -74f : -75f + sizeX) : -75f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 200 + offsetY - sizeY / 1.5f, 120 + sizeX, 150 + sizeY / 2), "SKIRMISH", "BigFont");
				if (finishedGrowing)
					skirmishButtonContent.show();
				else
					skirmishButtonContent.hide();
			}
            if (showChallengeButton)
            {
				// The right card starts at +175 and moves left by sizeX, clamped so it never goes
				// past -74 from the centre.
				if (GUI.Button(new Rect(Screen.width / 2 + (growing || !showTutorialButton ? (175f - sizeX < -74f ? -74f : 175f - sizeX) : 175f) + offsetX - sizeX / 2, Screen.height / 2 - 140 + offsetY - sizeY / 2, 150 + sizeX, 220 + sizeY), string.Empty, "WindowButton"))
				{
					if (enabledMenu)
					{
		                if (GameHelper.fxOn)
		                    audio.PlayOneShot(buttonAudio, 0.4f);
						showTutorialButton = false;
						showSkirmishButton = false;
						growing = true;
					}
				}
				GUI.DrawTexture(new Rect(15 + Screen.width / 2 + (growing || !showTutorialButton ? (175f - sizeX < -74f ? -74f : 175f - sizeX) : 175f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 100 + offsetY - sizeY / 2, 120 + sizeX, 150 + sizeY), campaignButtonTexture, ScaleMode.ScaleAndCrop);
				GUI.Label(new Rect(15 + Screen.width / 2 + (growing || !showTutorialButton ? (175f - sizeX < -74f ? -74f : 175f - sizeX) : 175f) + offsetX - sizeX / 2, 15 + Screen.height / 2 - 200 + offsetY - sizeY / 1.5f, 120 + sizeX, 150 + sizeY / 2), "CHALLENGE", "BigFont");

				if (finishedGrowing)
					challengesButtonContent.show();
				else
                    challengesButtonContent.hide();
			}
			// With all three cards visible, Back disables the menu and hands control to
			// parentMenu.
			if (showTutorialButton && showSkirmishButton && showChallengeButton)
			{
	            if (GUI.Button(new Rect(Screen.width - 150 + offsetX, 60 + offsetY, 100, 40), "Back", "Button"))
                {
					if (enabledMenu)
					{
		                if (GameHelper.fxOn)
		                    audio.PlayOneShot(buttonAudio, 0.4f);
		                enabledMenu = false;

						hideToLeft();
						parentMenu.showMenu();                   
		            }
          		}
			}
			else
			{
				// Short-circuit evaluation means this Back button is only drawn while a card is
				// growing or open.
				if (growing && GUI.Button(new Rect(Screen.width / 2 - 50, Screen.height - 100, 100, 40), "Back"))
	            {
	                if (GameHelper.fxOn)
	                    audio.PlayOneShot(buttonAudio, 0.4f);
					// Clearing both flags makes Update shrink the card and makes OnGUI hide its
					// content until all three cards return.
					growing = false;
					finishedGrowing = false;
				}
			}
		}
    }
	
	/// <summary>
	/// Called from Update once the shrink finishes; it makes all three cards visible again.
	/// </summary>
	void showAllButtons()
	{
		showChallengeButton = true;
		showSkirmishButton = true;
		showTutorialButton = true;
	}
}
