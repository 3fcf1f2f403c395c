using UnityEngine;

public class Rotate : MonoBehaviour {

    public Vector3 rotate;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // rotate is in degrees per second on each axis, so the spin speed does not depend on frame
        // rate.
        transform.Rotate(rotate.x * Time.deltaTime, rotate.y * Time.deltaTime, rotate.z * Time.deltaTime);
	}
}
