/*
 * Keeps one persistent instance that draws a Back to Main Menu button in the bottom-right corner
 * of every scene except build index 0.
 */
using UnityEngine;

public class BackToMainMenu : MonoBehaviour {
	
	public static BackToMainMenu SP;
	
	void Awake ()
	{
		if(SP != null && SP != this )
		{
			// Only this component is removed; its GameObject remains.
			Destroy(this);
			return;
		}
		
		SP = this;
		
		DontDestroyOnLoad(this);
	}
	
	void OnGUI ()
	{
	    if (Application.loadedLevel > 0)
        {
            if (GUI.Button(new Rect(Screen.width - 150, Screen.height - 20, 150, 20), "Back to Main Menu"))
            {
                QuitToMainMenu();
            }
        }
	}

    void QuitToMainMenu()
    {
        Application.LoadLevel("Menu");
    }
}
