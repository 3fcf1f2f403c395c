/*
 * Drags a detached shadow sprite under its car each frame and removes it once the car is gone.
 */
using UnityEngine;

public class CarShadow : MonoBehaviour
{
    float deltaZ;
    Transform car;

    void Awake()
    {
        car = transform.parent;
        // Stores the Z gap before unparenting. For example, car at z 10 and shadow at 9.5 give
        // 0.5, so a car at 20 later puts the shadow at 19.5.
        deltaZ = transform.parent.position.z - transform.position.z;
        // After unparenting, the position comes only from Update.
        transform.parent = null;
        GetComponent<tk2dSlicedSprite>().color = new Color(1f, 1f, 1f, 0.8f);
    }

    void Update()
    {
        // A destroyed car compares equal to null here, which makes the shadow destroy itself.
        if (car != null)
            transform.position = new Vector3(car.transform.position.x, CommonScript.i.groundPos, car.transform.position.z - deltaZ);
        else
            Destroy(gameObject);
    }
}
