using UnityEngine;

// poszczegolne miejsce dla budynku
public class BuildingPlace : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
