/*
 * Holds language id constants; english is the one LocalizationManager selects on load.
 */
using UnityEngine;

public class Languages : MonoBehaviour
{
    public const string ENGLISH = "english";
}
