using UnityEngine;

public class VersionTextButton : MonoBehaviour 
{
	public PlayerLogin login;
	// Use this for initialization
	void Start () 
	{
		// The label text comes from UserData.versionNumber when the object starts.
		this.guiText.text = "Draconian Wars v." + UserData.versionNumber;
	}
	
	// Detects when the mouse hovers over the text
	// Creates the effect of interactive text
	void OnMouseOver()
	{
		if (MenuHelper.menuEnabled)
		{
			// The highlight shows only while the menu is enabled; leaving the text always restores
			// white.
			this.guiText.material.color = Color.yellow;	
		}
	}
	
	// Detects when the mouse is off the text
	// Creates the effect of interactive text
	void OnMouseExit()
	{
		this.guiText.material.color = Color.white;	
	}
	
	void OnMouseUp()
	{
		if (MenuHelper.menuEnabled)
		{
			this.login.showVersionInfoWindow = true;
			// This class disables the menu but never re-enables it.
			MenuHelper.menuEnabled = false;
		}
	}
}
