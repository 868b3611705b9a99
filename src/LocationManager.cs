/*
 * Returns a random entry from locations; integer Range excludes the upper bound.
 */
using UnityEngine;

public class LocationManager : MonoBehaviour
{
    public string[] locations;

    public string GetLocationName()
    {
        return locations[Random.Range(0, locations.Length)];
    }
}
