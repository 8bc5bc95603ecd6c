/*
 * Opens the building window for the parent BuildingPlace only when a press on this collider is
 * released within 0.15 seconds, so longer holds are ignored. Tutorial steps 4, 14 and 16 advance
 * on that click.
 */
using UnityEngine;

public class BuildingPlaceButton : MonoBehaviour
{
    bool isLocked;
    bool clickOnButton;
    void OnMouseDown() {
      isLocked = false;
      // After 0.15 s lockClick marks the press as too long. OnMouseUp cancels the pending call so
      // it cannot affect the next press.
      Invoke("lockClick", .15f);
      clickOnButton = true;
    }

    void lockClick()
    {
        isLocked = true;
    }

    void OnMouseUp() {

        BuildingPlace BP;
      if(Application.isPlaying && Manager.get().isAllWindowClosed() && isLocked == false && clickOnButton && transform.parent.TryGetComponent<BuildingPlace>(out BP)){
          Buildings.instance.addWindow(BP);
            if(Manager.get().tutorialIndex ==4 || Manager.get().tutorialIndex ==14 || Manager.get().tutorialIndex ==16){
            Manager.get().changeTutorialStep();
            }
      }

      isLocked = false;
      clickOnButton = false;
      CancelInvoke("lockClick");   
    }
}
