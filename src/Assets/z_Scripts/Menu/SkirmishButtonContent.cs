/// <summary>
/// Skirmish button content.
/// </summary>
using UnityEngine;

/// <summary>
/// Info panel for skirmish mode. It is drawn only after show() and while MenuHelper.menuEnabled is
/// true; hide() stops the drawing.
/// </summary>
public class SkirmishButtonContent : MonoBehaviour 
{
	public GUISkin GUISkin;
	protected NecromancerGui gui = new NecromancerGui();
	private bool showing = false;
	
	/// <summary>
	/// Show the content.
	/// </summary>
	public void show()
	{
		this.showing = true;
	}
	
	/// <summary>
	/// Hide the content.
	/// </summary>
	public void hide()
	{
		this.showing = false;
	}
	
	/// <summary>
	/// Called when the UI Elements are drawn.
	/// </summary>
	void OnGUI() 
	{
		// Setup and draw everything
		Event e = Event.current;
		// The skin is set on every OnGUI call, before any control is drawn, so the "BoldText"
		// style resolves from this skin.
		GUI.skin = GUISkin;
		
		// Skirmish info window
		if(showing == true && MenuHelper.menuEnabled == true)
		{
			// Welcome label
			GUI.Label(new Rect(Screen.width/2-150, Screen.height/2-70, 300, 100), 
				"Are you ready tho show your skills in battle?\nFight through all the vast continent of Hyperborea, facing the most dangerous opponents.\nDefeat everyone who dare to oppose you, and be the ruler of the mighty lands of Hyperborea!", "BoldText");
			
			// Top play button
			if(GUI.Button(new Rect(Screen.width/2-50, Screen.height/2+60, 100, 40), "Play"))
			{				
				// The click sound plays only while effects are enabled; the level loads either
				// way.
				if(GameHelper.fxOn == true)
				{
					audio.Play();
				}
				Application.LoadLevel("Map");
			}
		}	
	}	
}
