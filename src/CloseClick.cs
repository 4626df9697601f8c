/*
 * Routes clicks from the static UIBaseButton.ButtonClicked event to the scene's
 * MetronomGUIController, but only while this component is enabled.
 */
using UnityEngine;
using Torvotor.TorvotorGUI;

public class CloseClick : MonoBehaviour
{
    private MetronomGUIController guiController;

    private void OnEnable()
    {
        guiController = FindObjectOfType<MetronomGUIController>();
        UIBaseButton.ButtonClicked += guiController.CloseClick;
    }

    private void OnDisable()
    {
        UIBaseButton.ButtonClicked -= guiController.CloseClick;
    }
}
