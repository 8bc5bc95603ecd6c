/*
 * Supplies Capity to storage capacity, making Magazine recount totals every frame and on
 * destruction.
 */
using UnityEngine;

public class BuildingMagazine : MonoBehaviour
{
    public int Capity;
    void Update()
    {
        Magazine.instance.updateCapity();
    }

    private void OnDestroy()
    {
        Magazine.instance.updateCapity();
    }

    public void show()
    {
        Debug.Log(name);
    }
}
