/*
 * Attaches the exit popup to the main camera at local z 10, so it follows the camera and sits in
 * front of it. "Yes" quits the app, "No" destroys the popup, and other names are ignored.
 */
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Asks whether to leave the app: "Yes" quits, "No" closes the popup.
    /// </summary>
    public class ExitPopUp : MonoBehaviour, IPopUpInterface
    {
        public void Awake()
        {
            transform.parent = Camera.main.transform;
            transform.localPosition = Vector3.zero + Vector3.forward * 10;
        }

        public void ButtonTextClick(string name)
        {
            switch (name)
            {
                case "Yes":
                    Application.Quit();
                    break;
                case "No":
                    Close();
                    break;
            }
        }

        public void Close()
        {
            Destroy(gameObject);
        }

        public void Show()
        {
        }
    }
}
