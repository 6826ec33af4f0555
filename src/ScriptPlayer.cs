/*
 * Controls the ship and the rescue chain. Update does nothing until the ScriptGUI on CountdownGUI
 * reports that play has started and the game is not over; after that it handles rotation, firing,
 * thrust and wrapping. Any collision destroys the ship and flags PlayerKilled. Entering the pickup
 * zone spawns a chain of victims that each follow the one before. The rescue zone counts the
 * survivors into VictimsSaved, adds ten seconds and makes the next chain one longer.
 */
using UnityEngine;

public class ScriptPlayer : MonoBehaviour {
	public float rotationSpeed = 100.0f;
	public float movementAcceleration = 20.0f;
	public Transform Thrust_pref;
	public Transform Thrust_pos;
	public Transform Bullet_pref;
	public Transform Bullet_pos;
	public Transform Victim_pref;
	public Transform Camera;
	public float Bullet_speed;
	public float Bullet_Life;
	public int Num_Next_Victims;
	/// <summary>
	/// Teleported flips on every vertical wrap, and TeleportDir records the side, 1 from the top
	/// and 2 from the bottom, for the first victim to compare against.
	/// </summary>
	public bool Teleported;
	public int TeleportDir;
	public Transform[] VictimArray;
	public int VictimArray_Elements;
	public Transform CountdownGUI;
	private bool Victim_Following;
	public bool PlayHelp;
	
	//SOUNDS
	public AudioClip BulletSound;
	public AudioClip DeathSound;
	public AudioClip VictimPickupSound;
	public AudioClip VictimDropoffSound;

	private Transform Particle;
	public Transform Killed_Explosion_pref;
	
	// Use this for initialization
	void Start () {
		PlayHelp = true;
		Particle = Instantiate (Thrust_pref, Thrust_pos.position, Thrust_pos.rotation) as Transform;
		
		Particle.parent = transform;
		Particle.particleEmitter.emit = false;
		
		// Capacity 10 includes the ship at slot 0; Num_Next_Victims grows by one per rescue and
		// starts at 2, so a pickup grows the array when the chain needs more.
		VictimArray = new Transform[10];
		VictimArray[0] = transform;
		VictimArray_Elements = 1;
		
		Victim_Following = false;
		Num_Next_Victims = 2;
		Teleported = false;
		TeleportDir = 0;
	}
	
	// Update is called once per frame
	void Update () {
		
		if (CountdownGUI.GetComponent<ScriptGUI>().PlayPressed == false 
			|| CountdownGUI.GetComponent<ScriptGUI>().GAMEOVER == true) { return; }
		
		Check_Bounds();
		
		if (Input.GetKey(KeyCode.A)) {
			transform.Rotate(0, 0, Time.deltaTime * rotationSpeed);
		}
		else if (Input.GetKey(KeyCode.D)) {
			transform.Rotate(0, 0, -Time.deltaTime * rotationSpeed);
		}
		
		
		if (Input.GetButtonUp("Jump")) {
			// Shots fire only between x -5 and 141. Each bullet gets wrapping added and is
			// destroyed after Bullet_Life seconds.
			if (transform.position.x >= -5f && transform.position.x <= 141f){
				
				AudioSource.PlayClipAtPoint(BulletSound, transform.position); //the bulet sound
			
				Transform thebullet = Instantiate(Bullet_pref, Bullet_pos.position, Bullet_pos.rotation) as Transform;
				thebullet.gameObject.AddComponent("ScriptBulletBehavior");
				thebullet.rigidbody.AddForce(transform.TransformDirection(Vector3.up) * Bullet_speed);
			
				Destroy(thebullet.gameObject, Bullet_Life);
				}
		}
		
		if (Input.GetKey(KeyCode.W))
		{
			rigidbody.AddForce(transform.TransformDirection(Vector3.up) * 10.0f);
			Particle.particleEmitter.emit = true;
		}
		else{
			Particle.particleEmitter.emit = false;
		}
		
	}
	
	
	void OnCollisionEnter(Collision collision)
	{
		Event_Killed();
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		if (other.name == "Victim_Pickup_Zone")
		{
			// A chain that is already following blocks another pickup until it is rescued.
			if (Victim_Following == true)
			{
				return; //ie the victim has already been picked up (ignore request)
			}
			else{
				// Grows the array when needed: with Num_Next_Victims at 12 the length becomes 13.
				// Slots 1 to Num_Next_Victims are filled, each victim spawned below the one before
				// and following it, with the ship in slot 0.
				System.Array.Resize(ref VictimArray, System.Math.Max(VictimArray.Length, Num_Next_Victims + 1));
				for (int i = 1 ; i < Num_Next_Victims + 1 ; ++i)
				{
				//Instantiate the victim she is carrying
				VictimArray[i] = Instantiate(Victim_pref, VictimArray[i-1].TransformPoint(Vector3.down), VictimArray[i-1].rotation) as Transform;
				
				VictimArray[i].GetComponent<ScriptSmoothFollow>().Target = VictimArray[i-1];
				VictimArray[i].GetComponent<ScriptSmoothFollow>().Arrayindex = i;
				++VictimArray_Elements;
				}
				AudioSource.PlayClipAtPoint(VictimPickupSound, Camera.transform.position); //the VictimPickupSound
				Victim_Following = true;
				PlayHelp = false;
			}
		}
		else if (other.name == "Victim_Rescue_Zone" && Victim_Following == true)
		{
			Victim_Following = false;
			Num_Next_Victims = Num_Next_Victims + 1;
			
			for (int i = 1 ; i < VictimArray_Elements ; ++i)
			{
				// Unity's bool test is false for victims destroyed by a collision, so only
				// survivors are counted.
				if (VictimArray[i] == true){
					CountdownGUI.GetComponent<ScriptGUI>().VictimsSaved++;
					Destroy(VictimArray[i].gameObject);
				}
			}
			AudioSource.PlayClipAtPoint(VictimDropoffSound, Camera.transform.position);
			PlayHelp = true;
			CountdownGUI.GetComponent<ScriptGUI>().TimeLeft += 10.0f;
			// Resetting the count leaves the ship in slot 0 and lets the next pickup overwrite the
			// old slots.
			VictimArray_Elements = 1;
		}
	}
	
	private void Event_Killed()
	{
		AudioSource.PlayClipAtPoint(DeathSound, Camera.transform.position);
		CountdownGUI.GetComponent<ScriptGUI>().PlayerKilled = true;
		Instantiate(Killed_Explosion_pref, transform.position, Killed_Explosion_pref.transform.rotation); //The killed explosion
		Destroy(gameObject);
	}

	private void Check_Bounds()
	{
		// The ship wraps 22 units vertically: y 11.2 becomes -10.8.
		if (transform.position.y >= 11f){
			Teleported = !Teleported; TeleportDir = 1;
			Particle.particleEmitter.emit = false; //To remove weird particle effect
			transform.Translate(Vector3.down*22.0f, Space.World);
		}
		else if (transform.position.y <= -11f){
			Teleported = !Teleported; TeleportDir = 2;
			Particle.particleEmitter.emit = false;
			transform.Translate(Vector3.up*22.0f, Space.World);
		}
		
		//X-AXIS SECTION
		if (transform.position.x <= -14f){
			Particle.particleEmitter.emit = false;
			transform.Translate(Vector3.right*7.0f, Space.World);
		}
		else if (transform.position.x >= 150f) {
			Particle.particleEmitter.emit = false;
			transform.Translate(Vector3.left*6.5f, Space.World);
		}
	}
}
