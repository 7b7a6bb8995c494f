/*
 * Makes a GUI element act as an on/off toggle whose look follows its state, repainted from on
 * every frame. A click flips the state, switches off every linked button, and sends messages up
 * the hierarchy so a parent can refresh its lists and reset card pagination.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleButton : MonoBehaviour {
	public bool ActiveOnStart;
	public bool on;
	Color defaultColor;
    public List<ToggleButton> linkedTo;
	// Use this for initialization
	void Start () {
		on = ActiveOnStart;
		if(guiTexture!=null){
			// The editor-set colour is kept so that later tints change only the alpha.
			defaultColor = guiTexture.color;
		}
	}
	
	// Update is called once per frame
	void Update () {
			updateColor();
	}
	
	void OnMouseUp()
	{
		on = !on;
        if (linkedTo != null)
        {
            if (linkedTo.Count > 0)
            {
                foreach (ToggleButton otherButton in linkedTo)
                {
                    // Linked buttons are only forced off here; their own Update recolours them on
                    // the next frame.
                    otherButton.on = false;
                }
            }
        }
        updateColor();
        SendMessageUpwards("updateLists");
        SendMessageUpwards("resetShowCardsPagination");
	}

	void OnMouseOver()
	{
		if(guiTexture!=null){
			guiTexture.color = new Color(1f, 0.9f, 0f, 0.5f);
		}
		if(guiText!=null){
			guiText.material.color= new Color(1f, 0.9f, 0f, 1f);
		}
	}
	void OnMouseExit()
	{
		updateColor();
	}
	
	void updateColor(){
			if(!on){
				if(guiTexture!=null){
					guiTexture.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0.15f);
				}
				if(guiText!=null){
					guiText.material.color= new Color(0.5f, 0.5f, 0.5f, 0.65f);
				}
			
			}
			else
			{
				if(guiTexture!=null){
					guiTexture.color = new Color(defaultColor.r, defaultColor.g, defaultColor.b, 0.5f);
				}
				if(guiText!=null){
					guiText.material.color= new Color(1f, 1f, 1f, 1f);
				}
			}	
	}
	
	public void deactivate(){
		if(guiTexture!=null){
			guiTexture.enabled = false;
		}
		if(guiText!=null){
		guiText.enabled = false;
		}
	}

	public void activate(){
		if(guiTexture!=null){
			guiTexture.enabled = true;
		}
		if(guiText!=null){
		guiText.enabled = true;
		}
	}
}
