using UnityEngine;

public class ControlUtilities
{
    // No game pad is read here: the keyboard's keys are shown.
    public static bool GetHasController()
    {
        return false;
    }
}
