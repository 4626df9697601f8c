/*
 * Sends long-press, release and pan gestures on this object to the matching MetOFF handlers of the
 * scene's MetronomGUIController while the component is enabled.
 */
using TouchScript.Gestures.Simple;
using TouchScript.Gestures;
using UnityEngine;

public class MetOFF_LongPressScript : MonoBehaviour
{
    private MetronomGUIController guiController;

    private void OnEnable()
    {
        guiController = FindObjectOfType<MetronomGUIController>();
        GetComponent<LongPressGesture>().LongPressed += guiController.MetOFFLongPressed;
        GetComponent<ReleaseGesture>().Released += guiController.MetOFFReleased;
        GetComponent<SimplePanGesture>().Panned += guiController.MetOFFPanned;
    }

    /// <summary>
    /// Uses the controller cached in OnEnable, so the handlers removed are the same delegates that
    /// were added, even if another controller could be found now.
    /// </summary>
    private void OnDisable()
    {
        GetComponent<LongPressGesture>().LongPressed -= guiController.MetOFFLongPressed;
        GetComponent<ReleaseGesture>().Released -= guiController.MetOFFReleased;
        GetComponent<SimplePanGesture>().Panned -= guiController.MetOFFPanned;
    }
}
