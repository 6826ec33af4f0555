using UnityEngine;

/// <summary>
/// Added at runtime to each bullet so it wraps vertically like the ship.
/// </summary>
public class ScriptBulletBehavior : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Check_Bounds();
	}
	
	void Check_Bounds()
	{
		if (transform.position.y >= 11f){
			// Wraps at ±11 by 22 units, matching the player's wrap.
			transform.Translate(Vector3.down*22.0f, Space.World);
		}
		else if (transform.position.y <= -11f){
			transform.Translate(Vector3.up*22.0f, Space.World);
		}
	}
}
