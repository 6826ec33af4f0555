/*
 * Moves, animates and splits one asteroid. Start pushes and spins it, and Update flips its
 * material every five frames and wraps or nudges it at the edges of the play area. A bullet hit
 * replaces a tier 1 or tier 2 asteroid with two of the next tier, and adds score and time on
 * theGui's ScriptGUI.
 */
using UnityEngine;

public class ScriptAsteroid : MonoBehaviour {
	public Transform tier2_asteroid_prefab;
	public Transform tier3_asteroid_prefab;
	public float asteroidSpeed = 10.0f;
	public Transform theGui;
	public Material First;
	public Material Second;
	public Material Third;
	private int materialIndex;
	private int Rarecounter;
	public AudioClip DeathSound;
	
	
	// Use this for initialization
	void Start () {
		Vector3 direction = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f), Random.Range(-10f,10f));
		direction.Normalize();
	
		rigidbody.AddForce(direction * asteroidSpeed);
		rigidbody.AddTorque(0.0f, 0.0f, Random.Range(-100, 100));
		materialIndex = 1;
		Rarecounter = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Counts frames from Start: the counter reaches 5 on the fifth frame, so Switchmaterial
		// runs on the sixth frame and then every five frames after that.
		if (Rarecounter == 5)
		{
			Rarecounter = 0;
			Switchmaterial();
		}
		++Rarecounter;
		Check_Bounds();
	}
	
	private void Switchmaterial()
	{
		// Starting from 1, the switches give Second, then Third (which resets the index to 0),
		// then First, and repeat.
		++materialIndex;
		
		switch(materialIndex)
		{
			case 1: renderer.material = First;
					break;
			case 2: renderer.material = Second;
					break;
			case 3: 
					renderer.material = Third;
					materialIndex = 0;
					break;
			default: break;
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		if (collision.transform.tag == "Bullet")
		{
			AudioSource.PlayClipAtPoint (DeathSound, transform.position);
			
			
			if (transform.tag == "Asteroid_Tier1"){
				Transform first_tier2 = Instantiate(tier2_asteroid_prefab, transform.position, transform.rotation) as Transform;
				Transform second_tier2 = Instantiate(tier2_asteroid_prefab, transform.position, transform.rotation) as Transform;
				// The spawned pieces get this asteroid's theGui, so their own hits can update the
				// score and time.
				first_tier2.GetComponent<ScriptAsteroid>().theGui = theGui;
				second_tier2.GetComponent<ScriptAsteroid>().theGui = theGui;
				theGui.GetComponent<ScriptGUI>().Score += 10;
			}
			else if (transform.tag == "Asteroid_Tier2"){
				Transform first_tier3 = Instantiate(tier3_asteroid_prefab, transform.position, transform.rotation) as Transform;
				Transform second_tier3 = Instantiate(tier3_asteroid_prefab, transform.position, transform.rotation) as Transform;
				first_tier3.GetComponent<ScriptAsteroid>().theGui = theGui;
				second_tier3.GetComponent<ScriptAsteroid>().theGui = theGui;
				theGui.GetComponent<ScriptGUI>().Score += 25;
			}
			else{
				theGui.GetComponent<ScriptGUI>().Score += 50;
			}
			
			// Every destroyed asteroid, whatever its tier, adds three seconds to the countdown.
			theGui.GetComponent<ScriptGUI>().TimeLeft += 3.0f;
			Destroy(collision.gameObject);
			Destroy(gameObject);
		}
	}
	
	void Check_Bounds()
	{
		if (transform.position.y >= 11.5)
		{
			// Wraps vertically: an asteroid at y 11.6 moves to -11.4.
			transform.Translate(Vector3.down*23.0f, Space.World);
		}
		else if (transform.position.y <= -11.5)
		{
			transform.Translate(Vector3.up*23.0f, Space.World);
		}
		
		
		// Past either x limit, a push with an inward x component is added on every frame until the
		// asteroid is back in range.
		if (transform.position.x <= -4.5f)
		{
			Vector3 direction = new Vector3(Random.Range(0f, 10f), Random.Range(-10f, 10f), 0f);
			direction.Normalize();
			
			rigidbody.AddForce(direction * asteroidSpeed);
		}
		else if (transform.position.x >= 141f)
		{
			Vector3 direction = new Vector3(Random.Range(-10f, 0f), Random.Range(-10f, 10f), 0f);
			direction.Normalize();
			
			rigidbody.AddForce(direction * asteroidSpeed);
		}
	}
}
