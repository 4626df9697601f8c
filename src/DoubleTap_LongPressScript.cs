/*
 * Sends long-press and release gestures on this object to the scene's MetronomGUIController slider
 * handlers while the component is enabled, and detaches them when it is disabled.
 */
using TouchScript.Gestures;
using UnityEngine;

public class DoubleTap_LongPressScript : MonoBehaviour
{
    /// <summary>
    /// These are public so that each slider object can be set up with its own value type and
    /// direction in the Inspector.
    /// </summary>
    public MetronomGUIController.SliderValuesTypes type;
    public MetronomGUIController.Directions direction;
    private MetronomGUIController guiController;

    private void OnEnable()
    {
        guiController = FindObjectOfType<MetronomGUIController>();
        GetComponent<LongPressGesture>().LongPressed += guiController.SliderLongPressed;
        GetComponent<ReleaseGesture>().Released += guiController.SliderReleased;
    }

    private void OnDisable()
    {
        GetComponent<LongPressGesture>().LongPressed -= guiController.SliderLongPressed;
        GetComponent<ReleaseGesture>().Released -= guiController.SliderReleased;
    }
}
