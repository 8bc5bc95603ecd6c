/*
 * Shared tooltip panel that follows the mouse and resizes itself to its text. Tip calls setText
 * and records itself as activeTip.
 */
using TMPro;
using UnityEngine;

public class TipObject : MonoBehaviour
{
    public static TipObject instance;
    public TextMeshProUGUI tmpro;
    public Tip activeTip;
    public Vector3 offset;

    RectTransform rec;

    GUILayout layout;
    private void Awake()
    {
        instance = this;
        rec = GetComponent<RectTransform>();
    }

    public static TipObject getInstance()
    {
        if (instance != null) { return instance; }
        return FindObjectOfType<TipObject>(true);
    }

    void Start()
    {
        
    }

    void Update()
    {
        updateTransform();
    }

    void updateTransform()
    {
        transform.position = Input.mousePosition + offset;

        if(rec != null)
        {
            // The panel is sized to the text's preferred size plus 10 units of padding on each
            // axis.
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, tmpro.preferredWidth + 10);
            rec.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, tmpro.preferredHeight + 10);
        }
    }

    public void setText(string text, Tip at)
    {
        tmpro.text = text;
        activeTip = at;
        // The position is set before activating, so the panel doesn't first appear at its old
        // spot.
        updateTransform();
        gameObject.SetActive(true);
    }
}
