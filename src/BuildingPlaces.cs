/*
 * An empty component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class BuildingPlaces : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
