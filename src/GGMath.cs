/*
 * Clamps values. The float overload accepts its bounds in either order, so Clamp(15, 10, 0) gives
 * 10, while the double overload expects min first.
 */
using UnityEngine;

public static class GGMath
{
    public static float Clamp(float value, float a, float b)
    {
        if(a > b)
        {
            return Mathf.Clamp(value, b, a);
        }
        return Mathf.Clamp(value, a, b);
    }
    public static double Clamp(double value, double min, double max)
    {
        if (value < min)
        {
            return min;
        }
        if(value > max)
        {
            return max;
        }
        return value;
    }
}
