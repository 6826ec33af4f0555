/*
 * Scatters Asteroid_Population asteroids at random points with x from -6 to 140 and y from -10 to
 * 10, linking each one to CountdownGUI. Setting Repopulate removes every asteroid clone of all
 * three tiers, then calls Start to spawn a fresh set.
 */
using UnityEngine;

public class ScriptPopulate : MonoBehaviour {
	public int Asteroid_Population;
	public Transform Asteroid_pref;
	public Transform CountdownGUI;
	public bool Repopulate;

	
	// Use this for initialization
	void Start () {
		Repopulate = false;
		
		for (int i = 0 ; i < Asteroid_Population; ++i)
		{
			Vector3 Position_Vector = new Vector3(Random.Range(-6.0f, 140.0f), Random.Range(-10f, 10f), 0f);
			Transform asteroid = Instantiate(Asteroid_pref, Position_Vector, Asteroid_pref.rotation) as Transform;
			asteroid.GetComponent<ScriptAsteroid>().theGui = CountdownGUI;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if (Repopulate == true)
		{
			Repopulate = false;
			
			GameObject asteroid;
			
			while (GameObject.Find("prefab_asteroids_tier1(Clone)"))
			{
			 	asteroid = GameObject.Find("prefab_asteroids_tier1(Clone)");
    			// DestroyImmediate removes the object at once. A deferred Destroy would leave it
    			// for Find to return again, and the loop would not end.
    			DestroyImmediate(asteroid);
			}
			
			while (GameObject.Find("prefab_asteroids_tier2(Clone)"))
			{
			 	asteroid = GameObject.Find("prefab_asteroids_tier2(Clone)");
    			DestroyImmediate(asteroid);
			}
			
			while (GameObject.Find("prefab_asteroids_tier3(Clone)"))
			{
			 	asteroid = GameObject.Find("prefab_asteroids_tier3(Clone)");
    			DestroyImmediate(asteroid);
			}
			
			Start();
		}
	}
}
