using UnityEngine;

public class DataUtilities
{
    // A vector read from data is unset when neither x nor y was given.
    public static bool GetVectorNull(Vector2 value)
    {
        return value.x == int.MinValue && value.y == int.MinValue;
    }

    public static bool GetRandomBoolean()
    {
        return Random.Range(0, 2) == 0;
    }
}
