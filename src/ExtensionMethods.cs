/*
 * Small math helpers: a linear remap from one range to another, and a per-component product of two
 * vectors.
 */
using UnityEngine;

public static class ExtensionMethods
{
   
	public static float Remap (this float value, float from1, float to1, float from2, float to2) 
    {	 
        // Remapping 5 from 0–10 onto 0–100 gives 50. If from1 equals to1, the float division is by
        // zero.
        return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
     }

    public static Vector3 MultiplyWithVector(this Vector3 value, Vector3 other)
    {
        value.x = value.x * other.x;
        value.y = value.y * other.y;
        value.z = value.z * other.z;
        return value;
    }
}
