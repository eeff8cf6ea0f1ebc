/*
 * Holds the root of the codex category tree in a static field.
 */
using UnityEngine;

public class CodexGlobals : Globals
{
    [HideInInspector]
    public static CategoryData rootCategoryData;
}
