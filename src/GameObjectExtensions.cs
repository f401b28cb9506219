/*
 * Adds GetActive, which reports activeInHierarchy, so objects under an inactive parent read false.
 */
using UnityEngine;
public static class GameObjectExtensions 
{
    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}
