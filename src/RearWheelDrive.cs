using UnityEngine;

/// <summary>
/// Poses wheel shapes on the colliders, drives and steers the front wheels, and rocks the body from
/// side to side.
/// </summary>
public class RearWheelDrive : MonoBehaviour
{
	private WheelCollider[] wheels;
	public GameObject wheelShape;
	[HideInInspector]
	public Rigidbody rb;
	// Here we create a private wheel collider array which we will use to refrence each wheel

	public float maxAngle = 30f;
	// This is a modifier for steering effect, which will be the degree at which the wheels are facing (those at the front)

	public float maxTorque = 300f;
	// This is a modifier for the amount of speed that will be applied to the wheels

	private float timeCounter;
	private int dir = 1;

	[HideInInspector]
	public float angle;
	[HideInInspector]
	public float torque;

	public float delay = 0.2f;
	// Interval between changes of the push direction
	public int force = 10;
	// Force

	void Awake() {
		rb = GetComponent<Rigidbody>();
	}
	
	public void Start()
	{
		wheels = GetComponentsInChildren<WheelCollider>();
			
		for (int i = 0; i < wheels.Length; ++i) 
		{
			var wheel = wheels [i];
			
			if (wheelShape != null) 
			{
				var ws = GameObject.Instantiate (wheelShape);
				ws.transform.parent = wheel.transform;
				// Shapes under these two wheels are turned 180 degrees around z to mirror them.
				if ( wheel.name.Equals("a0r") || wheel.name.Equals("a1r") ){
					foreach (Transform t in ws.transform) {
						t.Rotate(0, 0, 180);
					}
				}
				Debug.Log("wheel name "+wheel.name);
			}
		}
	}
	// Here we find all the WheelColliders down in the hierarchy

	
	public void Update()
	{
		foreach (WheelCollider wheel in wheels)
		{
			// Only wheels with positive local z receive torque and steering.
			if (wheel.transform.localPosition.z > 0)
			{
				wheel.motorTorque = torque;
				wheel.steerAngle = angle;
			}
				
			if (wheelShape) 
			{
				Quaternion quat;
				Vector3 position;
				wheel.GetWorldPose (out position, out quat);
				
				// This assumes the instantiated shape is the collider's first child.
				var ws = wheel.transform.GetChild (0);
				ws.transform.position = position;
				ws.transform.rotation = quat;
			}
		}
		if (Input.GetKey(KeyCode.Space)) {
			rb.AddForceAtPosition(Vector3.down*5000,transform.position+Vector3.back*2);
		}

		timeCounter += Time.deltaTime;
		if (timeCounter > delay) {
			// Subtracting keeps the overshoot, so flips stay on a fixed period. A delay of 0.2
			// flips five times a second.
			timeCounter -= delay;
			dir = dir*-1;
		}
		// Scaled by deltaTime so the push does not depend on frame rate. With force 10 it is
		// 100000 times deltaTime.
		rb.AddForceAtPosition(Vector3.left*dir*10000*force*Time.deltaTime,transform.position+Vector3.up*2);

	}
}
