/*
 * Builds one ControlDisplay per control in ControlGlobals from a prefab at Start. It then shows
 * each display's controller bindings if a controller is present, and keyboard bindings otherwise.
 * SetController can switch the scheme later.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ControlsPanel : MonoBehaviour 
{
    List<ControlDisplay> controlDisplays;

    void Start()
    {
        CreateControlDisplays();
        Refresh();
    }

    void CreateControlDisplays()
    {
        controlDisplays = new List<ControlDisplay>();

        foreach (Control control in ControlGlobals.Instance.dictControls.Values)
        {
            CreateControlDisplay(control);
        }
    }

    void CreateControlDisplay(Control control)
    {
        // Each display is parented under this panel and named after its control, in dictionary
        // order.
        GameObject controlDisplayObject = Instantiate(Resources.Load<GameObject>("DalveRexSystem/Controls/Resources/Prefabs/ControlDisplay"));
        controlDisplayObject.transform.SetParent(transform);
        controlDisplayObject.name = control.name;
        ControlDisplay controlDisplay = controlDisplayObject.AddComponent<ControlDisplay>();
        controlDisplay.SetControl(control);
        controlDisplays.Add(controlDisplay);
    }

    void Refresh()
    {
        // Checked only once at Start; later changes need an explicit SetController call.
        if (ControlUtilities.GetHasController())
        {
            SetController("controller");
        }
        else
        {
            SetController("keyboard");
        }
    }

    public void SetController(string controller)
    {
        // Returns early if called before Start has built the list.
        if (controlDisplays == null)
        {
            return;
        }

        foreach (ControlDisplay controlDisplay in controlDisplays)
        {
            controlDisplay.SetController(controller);
        }
    }
}
