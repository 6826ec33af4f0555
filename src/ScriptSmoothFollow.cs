using UnityEngine;

/// <summary>
/// A victim that follows Target: the ship when Arrayindex is 1, otherwise the previous victim.
/// </summary>
public class ScriptSmoothFollow : MonoBehaviour {
	public Transform Target;
	private float xVelocity = 0.0F; //For the Shortest Circle
	private float yVelocity = 0.0F; //For the Shortest Circle
	private float zVelocity = 0.0F; //For the Shortest Circle
	private Vector3 velocity = Vector3.zero; //For the SmoothDamp
	public float damper = 1.0f;
	public float AngleDamper = 0.3f;
	public bool TargetTeleport;
	public int TargetTeleportDir;
	public Transform Killed_Explosion_pref;
	public int Arrayindex;
	public bool Teleported;
	public int TeleportDir;
	public Transform Player;
	public AudioClip DeathSound;
	
	// Use this for initialization
	void Start () {
		// Copies the target's wrap parity at spawn so an earlier wrap is not mistaken for a new
		// one.
		if (Arrayindex == 1)
			Teleported = Target.GetComponent<ScriptPlayer>().Teleported; //Had to initialized like this as the first victim must start with the
																	 //same teleported boolean = true as the player
		else
			Teleported = Target.GetComponent<ScriptSmoothFollow>().Teleported;
		TeleportDir = 0;
		TargetTeleport = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		// Wraps first so the parity check below sees this frame's state.
		Check_Bounds();
	
		if(Target)
		{
			//Calculate Angles
			float angleX = Mathf.SmoothDampAngle(transform.eulerAngles.x, Target.eulerAngles.x, ref xVelocity, AngleDamper);
			float angleY = Mathf.SmoothDampAngle(transform.eulerAngles.y, Target.eulerAngles.y, ref yVelocity, AngleDamper);
			float angleZ = Mathf.SmoothDampAngle(transform.eulerAngles.z, Target.eulerAngles.z, ref zVelocity, AngleDamper);
			
			//SmoothDampAngle Camera Angle and Current Angle //Angle Camera
			transform.rotation = Quaternion.Euler(angleX, angleY, angleZ);
			
			//Position Setting using "Shortest Circle" and SmoothDamp Functions
			
			Vector3 preferred_position = Target.TransformPoint(Vector3.down/2);
			
			// If the target wrapped and this one has not, aim at the target's pre-wrap position
			// (±22) so the follower crosses the same edge instead of sliding the whole way back.
			if (Arrayindex == 1 && Target.GetComponent<ScriptPlayer>().Teleported != Teleported)
			{
				TargetTeleportDir = Target.GetComponent<ScriptPlayer>().TeleportDir;
				TargetTeleport = Target.GetComponent<ScriptPlayer>().Teleported;
				
				switch (TargetTeleportDir)
				{
					case 1 : 
							preferred_position.y += 22f;
							break;
					case 2 : 
							preferred_position.y -= 22f;
							break;
				}
			}
			else if (Arrayindex != 1 && Target.GetComponent<ScriptSmoothFollow>().Teleported != Teleported) {
				TargetTeleportDir = Target.GetComponent<ScriptSmoothFollow>().TeleportDir;
				TargetTeleport = Target.GetComponent<ScriptSmoothFollow>().Teleported;
				
				switch (TargetTeleportDir)
				{
					case 1 : 
						preferred_position.y += 22f;
						break;
					case 2 : 
						preferred_position.y -= 22f;
						break;
				}
			}
			// Only position is smoothed toward that point; parity matches again once this one
			// wraps itself.
			transform.position = Vector3.SmoothDamp( transform.position, preferred_position, ref velocity, damper);
		}
	}
	
	void OnCollisionEnter(Collision collision)
	{
		Event_Killed();
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.name == "Victim_Rescue_Zone"){
				//RESCUED
		}
	}
	
	private void Event_Killed()
	{
		AudioSource.PlayClipAtPoint(DeathSound, transform.position); //the killed sound
		
		Instantiate(Killed_Explosion_pref, transform.position, Killed_Explosion_pref.transform.rotation); //The killed explosion
		Destroy(gameObject);
	}
	
	private void Check_Bounds()
	{
		// Same ±11 limit and 22-unit jump as the ship, so chained parities line up.
		if (transform.position.y >= 11f){
			Teleported = !Teleported; TeleportDir = 1;
			transform.Translate(Vector3.down*22.0f, Space.World);
		}
		else if (transform.position.y <= -11f){
			Teleported = !Teleported; TeleportDir = 2;
			transform.Translate(Vector3.up*22.0f, Space.World);
		}
	}
}
