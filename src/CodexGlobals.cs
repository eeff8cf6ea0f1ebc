using UnityEngine;

public class CodexGlobals : Globals
{
    [HideInInspector]
    public static CategoryData rootCategoryData;

    private static CodexGlobals _me;

    public static new CodexGlobals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<CodexGlobals>();
            }

            return _me;
        }
    }
}
