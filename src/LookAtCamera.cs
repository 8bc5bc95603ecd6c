/*
 * Turns this object each frame toward a point built from the camera's position, with an axis left
 * at zero when its flag is off. It then applies the extra rotation in offset.
 */
using UnityEngine;


public class LookAtCamera : MonoBehaviour
{
    public Vector3 direction = new Vector3(1, 0, 0);
    public Vector3 offset = Vector3.zero;

    public bool x = true;
    public bool y = true;
    public bool z = true;

    void Update()
    {
        var cam = Manager.instance.cameraObject.transform;
        Vector3 usedPos = Vector3.zero;
        
        if(x){
            usedPos.x = cam.position.x;
        }
        if(y){
            usedPos.y = cam.position.y;
        }
        if(z){
            usedPos.z = cam.position.z;
        }

        usedPos -= transform.position;
        
        // direction is the up vector passed to LookAt; the default (1,0,0) uses world X as up.
        transform.LookAt(transform.position + usedPos, direction);
        transform.Rotate(offset);
    }
}
