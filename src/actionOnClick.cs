/*
 * Runs the event assigned in the inspector when the mouse is released over this object's collider,
 * but only while every window is closed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class actionOnClick : MonoBehaviour
{

    public UnityEvent onclick;
    void OnMouseUp()
    {
        if(Manager.get().isAllWindowClosed()){
            onclick?.Invoke();
        }
    }
}
