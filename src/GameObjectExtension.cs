/*
 * Returns the target's existing component of type T, adding a new one only when none is present.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static T GetOrAddComponent<T>(this GameObject target) where T : Component
    {
        var componen = target.GetComponent<T>();
        if (componen != null)
        {
            return componen;
        }

        return target.AddComponent<T>();
    }
}
