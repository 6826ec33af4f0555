using UnityEngine;

public class ScriptCamera : MonoBehaviour {
	public Transform Target;
	public float right_bound;
	public float damper = 1.0f;
	private Vector3 velocity = Vector3.zero;   
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Target)
		{
			// Aims 10 units behind the target in its local space; z -10 is also used for the
			// clamped positions.
			Vector3 targetPos = Target.TransformPoint(new Vector3(0,0, -10));
			targetPos.y = 0f; //Set y = 0 to prevent following the player which will make a video sick if camera pans over parallaxed objects (planets)
			
			transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, damper);
		
			// Clamps x into 0..right_bound after smoothing; clamping also resets y to 0 and z to
			// -10.
			if (transform.position.x < 0)
			{
				transform.position = new Vector3(0,0,-10);
			}
			if (transform.position.x > right_bound)
			{
				transform.position = new Vector3(right_bound,0,-10);
			}
		}
	}
	
	void Awake () {
	
	}
}
