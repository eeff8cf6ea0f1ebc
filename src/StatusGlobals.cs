using UnityEngine;

public class StatusGlobals : Globals
{
    public const string NARRATIVE = "narrative";
    public const string GAME = "game";
    public const string MENU = "menu";

    // "narrative", "game" or "menu"; IMSceneManager determines it when the scene leaves it empty.
    public string status = string.Empty;

    // A menu (pause, item prompt) or the inventory is open.
    public bool menu;
    public bool inventory;

    private static StatusGlobals _me;

    public static new StatusGlobals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<StatusGlobals>();
            }

            return _me;
        }
    }

    public bool GetPaused()
    {
        return menu || inventory;
    }
}
