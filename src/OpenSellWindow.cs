/*
 * Opens the sell window through Manager, first advancing the tutorial if it is at step 18.
 */
using UnityEngine;

public class OpenSellWindow : MonoBehaviour
{
    public void openShopWindow(){
    if(Manager.get().tutorialIndex == 18){
    Manager.get().changeTutorialStep();
    }
    Manager.instance.OpenSellWindow();
    }
}
