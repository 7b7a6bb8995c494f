using UnityEngine;
public class CardMark : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{
		// Mid grey at alpha 0, so the mark starts fully transparent.
		renderer.material.color = new Color(0.5f, 0.5f, 0.5f, 0);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
