/*
 * Cycles the object's material every five frames through Second, Third, Fourth and First, using
 * the same frame counter as the asteroid script. Case 4 resets materialIndex to 0, so the next
 * switch lands on First.
 */
using UnityEngine;

public class ScriptPlayerDecal : MonoBehaviour {
	private int materialIndex;
	private int Rarecounter;
	public Material First;
	public Material Second;
	public Material Third;
	public Material Fourth;

	
	// Use this for initialization
	void Start () {
		materialIndex = 1;
		Rarecounter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Rarecounter == 5)
		{
			Rarecounter = 0;
			Switchmaterial();
		}
		++Rarecounter;
		
	}
	
	private void Switchmaterial()
	{
		++materialIndex;
		
		switch(materialIndex)
		{
			case 1: renderer.material = First;
					break;
			case 2: renderer.material = Second;
					break;
			case 3: renderer.material = Third;
					break;
			case 4: 
					renderer.material = Fourth;
					materialIndex = 0;
					break;
			default: break;
		}
	}
}
