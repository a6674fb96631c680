// Stand-in for PUN classic's Extensions: the helpers the game calls on vectors, floats and GameObjects.
using UnityEngine;

public static class Extensions
{
    public static bool AlmostEquals(this Vector3 target, Vector3 second, float sqrMagnitudePrecision)
    {
        return (target - second).sqrMagnitude < sqrMagnitudePrecision;
    }

    public static bool AlmostEquals(this float target, float second, float floatDiff)
    {
        return Mathf.Abs(target - second) < floatDiff;
    }

    public static bool GetActive(this GameObject target)
    {
        return target.activeInHierarchy;
    }
}
