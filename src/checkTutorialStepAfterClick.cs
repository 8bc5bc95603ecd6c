/*
 * Advances the tutorial when the Button on the same object is clicked while the current tutorial
 * step is one of the listed indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class checkTutorialStepAfterClick : MonoBehaviour
{
    public List<int> tutorialIndexes;

    void Awake() {
        if(TryGetComponent<Button>(out var b)){
            // The listener reads tutorialIndexes only at click time, so the list can be filled
            // after AddComponent, as ReceptesWindow does.
            b.onClick.AddListener(clicked);
        }
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    void clicked(){
        if(tutorialIndexes.IndexOf(Manager.get().tutorialIndex) != -1){
        Manager.get().changeTutorialStep();
        }
    }
}
