/*
 * Shows a slot's check result using two marker objects: good, wrong, or neither after clear.
 * checkRecepte in ReceptesWindow calls showGood or showBad for each slot.
 */
using UnityEngine;

public class RecipteItemPlace : MonoBehaviour
{
    public GameObject wrong;
    public GameObject good;
    
    void Start()
    {
        
    }
    void Update()
    {
        
    }

    public void showGood(){
        wrong.SetActive(false);
        good.SetActive(true);
    }
    public void showBad(){
        wrong.SetActive(true);
        good.SetActive(false);
    }

    public void clear(){
        wrong.SetActive(false);
        good.SetActive(false);
    }
}
