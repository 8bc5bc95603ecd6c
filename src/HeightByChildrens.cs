/*
 * Sets this RectTransform's height every frame to fit its active children, so the layout follows
 * content that changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeightByChildrens : MonoBehaviour
{
    private float oldSize = Mathf.Infinity;

    public float padding;
    void Awake()
    {
        SetHeight();
    }
    void Update()
    {
        SetHeight();
    }
    
    public void SetHeight() {

        float tmpSize = 0;
        float spacing = 0;
        if (TryGetComponent<VerticalLayoutGroup>(out var VLG))
        {
            spacing = VLG.spacing;
        }
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeSelf && transform.GetChild(i).TryGetComponent(out RectTransform rt))
            {
                // Each active child adds its height plus the VerticalLayoutGroup spacing, so
                // spacing is also counted after the last child. E.g. heights 40 and 60, spacing 10
                // and padding 20 give 40+10+60+10+20 = 140.
                tmpSize += (rt.rect.height + spacing);
            }
        }
        float size = tmpSize + padding;
        if(size != oldSize) GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size); 
    
    }
}
