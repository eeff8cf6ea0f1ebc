using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Collects child ControllerButtons by path and subscribes to their clicks. On a choice it makes
/// the button of the chosen type non-interactable and the others interactable. The subscriptions
/// are removed on destroy.
/// </summary>
public class ControllerButtonsPanel : MonoBehaviour 
{
    List<ControllerButton> controllerButtons;

    string controllerType;

    public void AddControllerButton(string directory, string controllerType)
    {
        if (controllerButtons == null)
        {
            controllerButtons = new List<ControllerButton>();
        }

        // if valid display, and is valid component
        if (transform.Find(directory) == null || transform.Find(directory).GetComponent<ControllerButton>() == null)
        {
            return;
        }

        ControllerButton controllerButton = transform.Find(directory).GetComponent<ControllerButton>();
        controllerButtons.Add(controllerButton);
        controllerButton.controllerType = controllerType;
        controllerButton.OnEventClick += SetControllerType;
    }

    void OnDestroy()
    {        
        if (controllerButtons == null)
        {
            return;
        }

        foreach (ControllerButton controllerButton in controllerButtons)
        {            
            controllerButton.OnEventClick -= SetControllerType;
        }
    }

    /// <summary>
    /// Also runs on each button's click. For example, with keyboard and controller buttons,
    /// choosing keyboard disables the keyboard button and enables the controller one. At least one
    /// AddControllerButton call must come first so that the list exists.
    /// </summary>
    public void SetControllerType(string value)
    {        
        controllerType = value;

        foreach (ControllerButton controllerButton in controllerButtons)
        {
            controllerButton.SetInteractable(controllerButton.controllerType != controllerType);    
        }
    }
}
