/*
 * Shows this object's tooltip text after the pointer hovers for one second, and hides it on exit
 * or destruction.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class Tip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public string text;

    void Start()
    {

    }

    void Update()
    {
        
    }

    public void OnPointerEnter(PointerEventData data)
    {
        // The check stops repeated enters from queuing more than one delayed show.
        if(!IsInvoking("showTrip"))
            Invoke("showTrip", 1f);
    }

    public void OnPointerExit(PointerEventData data)
    {
        closeTip();
        CancelInvoke("showTrip");
    }

    public void showTrip()
    {
        TipObject.getInstance().setText(text, this);
    }

    public void closeTip()
    {
        // It only hides the tooltip while this Tip owns it, so leaving one tip doesn't close
        // another's.
        if(TipObject.getInstance() != null && TipObject.getInstance().activeTip == this)
        TipObject.getInstance().gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        closeTip();
    }
}
