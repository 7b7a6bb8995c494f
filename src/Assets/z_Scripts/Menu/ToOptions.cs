/**
 * Open the options menu
 */
using UnityEngine;

/// <summary>
/// Opens the options menu when its text is clicked while the shared menu is enabled. Both OnMouseUp
/// and the hit test in Update call optionsMenu.showMenu, and they play the click sound only when
/// effects are on.
/// </summary>
public class ToOptions : MonoBehaviour 
{
	public GUIText text;
	public OptionsMenu optionsMenu;
	
	/**
	 * Detected mouse input
	 */
	void OnMouseUp()
	{
		if(MenuHelper.menuEnabled == true)
		{
            if (GameHelper.fxOn == true)
            {
                this.audio.Play();
            }
			this.optionsMenu.showMenu();			
		}
	}

    void Update()
    {
        if (guiText.GetScreenRect().Contains(Input.mousePosition) && Input.GetMouseButtonDown(0))
        {
            if (MenuHelper.menuEnabled == true)
            {
                if (GameHelper.fxOn == true)
                {
                    audio.Play();
                }
                optionsMenu.showMenu();
            }
        }
    }
}
