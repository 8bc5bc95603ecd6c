/*
 * Fades an Image's alpha from 1 to 0, or from 0 to 1 when invert is set, over 1/speed seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class blackScreen : MonoBehaviour
{
    public float speed;
    public bool invert;

    Image render;
    float targetOpacity;
    float actOpacity;

    float time;

    void Start()
    {
        render = GetComponent<Image>();

        if(invert){
            targetOpacity = 1;
        }
        else
        {
            targetOpacity = 0;
        }

        // The image starts at 1 - target, so the fade always begins from the opposite end.
        render.color = new Color(render.color.r, render.color.g, render.color.b, Mathf.Abs(1-targetOpacity));
    }

    void Update()
    {
        // time grows by speed per second and Lerp clamps it at 1. E.g. speed 0.5 finishes the fade
        // in 2 seconds, and the fade does not restart.
        time += speed * Time.deltaTime;
        actOpacity = Mathf.Lerp(Mathf.Abs(1-targetOpacity), targetOpacity, time);
        render.color = new Color(render.color.r, render.color.g, render.color.b, actOpacity);
    }

}
