/*
 * Pans the camera while no window is open, using keyboard axes and left-button drags, and sets its
 * height from the scroll wheel, clamped to 15–40. Horizontal position is clamped to xClamp and
 * yClamp, and the selection gizmo outlines that rectangle.
 */
using UnityEngine;

//Szorstkie skrypt sterrujacy kamery
public class MainCamera : MonoBehaviour
{
    public float speed;
    public float speedShifted;
    public float mouseSpeed;
    public float scrollSensivity;
    public float zPosition;
    public Vector2 xClamp;
    public Vector2 yClamp;
    private Vector3 angle = Vector3.zero;
    private Vector2 postion;
    private void Start()
    {
        angle = transform.rotation.eulerAngles;
    }
    void Update()
    {
        // jezeli allwindow sa zamnkiete pożwol sterrować spóiennem kamerą 
        if (Manager.get().isAllWindowClosed())
        {
            float sp = speed;
            if (Input.GetKey(KeyCode.LeftShift))
            {
                sp = speedShifted;
            }
            // obsłga kamery
            zPosition = Mathf.Clamp(zPosition - Input.mouseScrollDelta.y * scrollSensivity, 15, 40);
            // The press frame is skipped, so drag movement starts on the frame after the button
            // goes down.
            if (Input.GetMouseButton(0) && !Input.GetMouseButtonDown(0))
            {
                // The negated mouseSpeed moves the camera against the pointer: for example, a
                // mouse X of 0.5 with mouseSpeed 2 shifts x by -1.
                postion.x = Mathf.Clamp(postion.x + Input.GetAxis("Mouse X") * -mouseSpeed, xClamp.x, xClamp.y);
                postion.y = Mathf.Clamp(postion.y + Input.GetAxis("Mouse Y") * -mouseSpeed, yClamp.x, yClamp.y);
            }
            postion.x = Mathf.Clamp(postion.x + Input.GetAxis("Horizontal") * sp, xClamp.x, xClamp.y) ;
            postion.y = Mathf.Clamp(postion.y + Input.GetAxis("Vertical") * sp, yClamp.x, yClamp.y);

            // zPosition is used as the height here, and postion.y is applied to world z.
            transform.position = new Vector3(postion.x, zPosition, postion.y);
        }
    }

    public void focus(GameObject objectToFocus)
    {

    }

    public void unFocus()
    {

    }

    public void OnDrawGizmosSelected()
    {
        // gizmocs ze zousbem ktorwo mozna porusac ipsoc kamery
        Vector2[] vectors = new Vector2[]
        {
            new Vector2(xClamp.x, yClamp.x),
            new Vector2(xClamp.x, yClamp.y),
            new Vector2(xClamp.y, yClamp.y),
            new Vector2(xClamp.y, yClamp.x),
        };
        Gizmos.color = Color.red;
        // Draws three edges; the line after the loop closes the rectangle from the last corner
        // back to the first.
        for (int i = 0; i < vectors.Length - 1; i++)
        {
            Gizmos.DrawLine(new Vector3(vectors[i].x, transform.position.y, vectors[i].y), new Vector3(vectors[i + 1].x, transform.position.y, vectors[i + 1].y));
        }
        Gizmos.DrawLine(new Vector3(vectors[0].x, transform.position.y, vectors[0].y), new Vector3(vectors[vectors.Length - 1].x, transform.position.y, vectors[vectors.Length - 1].y));
    }
}
