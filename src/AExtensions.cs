/*
 * Adds a float extension that rescales value linearly: ((value - from1) / (to1 - from1)) * (to2 -
 * from2) + from2.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ExtensionMethods
{

    //Maps one range of values to another
    public static float map(this float value, float from1, float from2, float to1, float to2)
    {
        return ((value - from1) / (to1 - from1)) * (to2 - from2) + from2;
    }

}
