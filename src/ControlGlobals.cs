/*
 * Lazily loads control definitions from the Resources JSON at uri into the static
 * dictControlsData, keyed by control name. The dictControls property loads on its first read.
 */
using System.Collections.Generic;

using UnityEngine;

/*
Data: Resources "Data/controls"
{ "controls": [ { "name": "Move", "keys": [ { "type": "keyboard", "key": "A / D" }, { "type": "controller", "key": "left" } ] } ] }
*/
public class ControlGlobals : Globals
{
    public string uri = "Data/controls";

    [HideInInspector]
    public static Dictionary<string, Control> dictControlsData;

    private static ControlGlobals _me;

    public static new ControlGlobals Instance
    {
        get
        {
            if (_me == null)
            {
                _me = FindObjectOfType<ControlGlobals>();
            }

            if (_me == null)
            {
                GameObject go = new GameObject();
                go.name = "ControlGlobals";
                _me = go.AddComponent<ControlGlobals>();
            }

            return _me;
        }
    }

    public Dictionary<string, Control> dictControls
    {
        get
        {
            if (dictControlsData == null)
            {
                LoadControls();
            }

            return dictControlsData;
        }
    }

    private void LoadControls()
    {
        dictControlsData = new Dictionary<string, Control>();

        JSONObject json = JSONUtilities.LoadJSON(uri);
        // A missing file or "controls" key leaves an empty, non-null dictionary, which is not
        // reloaded later.
        if (json == null || json["controls"] == null)
        {
            return;
        }

        foreach (JSONObject controlJson in json["controls"])
        {
            Control control = new Control();
            control.Deserialize(controlJson);
            // A later control with the same name replaces the earlier one.
            dictControlsData[control.name] = control;
        }
    }
}
