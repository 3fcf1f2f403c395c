/*
 * On the frame the left mouse button goes down, casts a ray from the main camera through the
 * cursor. It moves this object to the hit point, pushed out along the surface normal, and sends
 * this object's transform to setTargetOn through SetTarget.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace UnityStandardAssets.SceneUtils
{
    public class PlaceTargetWithMouse : MonoBehaviour
    {

        public GameObject setTargetOn;


        public float surfaceOffset = 1.5f;

        private void Update()
        {
            //the target will only be placed if the user clicks the left mouse button
            if (!Input.GetMouseButtonDown(0))
            {
                return;
            }

            // Camera.main needs a camera tagged MainCamera.
            Camera cam = Camera.main;
            Ray ray = cam.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (!Physics.Raycast(ray, out hit))
            {
                return;
            }

            // For example, a hit on flat ground with normal (0,1,0) and an offset of 1.5 places
            // the object 1.5 units above the point.
            transform.position = hit.point + hit.normal*surfaceOffset;
            if (setTargetOn != null)
            {
                // SendMessage calls SetTarget on every script on that object that defines it.
                setTargetOn.SendMessage("SetTarget", transform);
            }
        }
    }
}
