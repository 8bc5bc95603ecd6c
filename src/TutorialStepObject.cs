using TMPro;
using UnityEngine;

public class tutorialStepObject : MonoBehaviour
{
    public int priority;
    public TextMeshProUGUI text;
    public RectTransform rect;

    private void Awake()
    {        
         rect = GetComponent<RectTransform>();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }


}
