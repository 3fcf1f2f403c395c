/*
 * Keeps this object's X and Y but copies the target's Z every frame.
 */
using UnityEngine;



public class CameraFollowTransform : MonoBehaviour
{
    public Transform target;


    void Start()
    {

    }
    void Update()
    {
        transform.position = new Vector3(transform.position.x, transform.position.y, target.position.z);
    }
}
