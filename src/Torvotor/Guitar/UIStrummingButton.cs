/*
 * Forwards presses and releases on this button to the StrummingController on the main camera,
 * passing the button's GameObject name on press. The gesture handlers are added on enable and
 * removed on disable, so the object needs PressGesture and ReleaseGesture components.
 */
using Torvotor.TorvotorGUI;
using TouchScript.Gestures;
using UnityEngine;

namespace Torvotor.Guitar
{
    public class UIStrummingButton : UIButtonClick
    {
        private StrummingController strummingController;

        public void Awake()
        {
            base.Awake();
            strummingController = Camera.main.GetComponent<StrummingController>();
            if (strummingController == null)
            {
                Debug.LogError("missing script StrummingController.cs in MainCamera");
            }
        }

        public override void OnEnable()
        {
            base.OnEnable();
            GetComponent<PressGesture>().Pressed += Pressed;
            GetComponent<ReleaseGesture>().Released += Released;
        }

        public override void OnDisable()
        {
            base.OnDisable();
            GetComponent<PressGesture>().Pressed -= Pressed;
            GetComponent<ReleaseGesture>().Released -= Released;
        }

        private void Pressed(object sender, System.EventArgs e)
        {
            // The object's name tells the controller which strum button was hit.
            strummingController.ButtonClick(name);
        }

        private void Released(object sender, System.EventArgs e)
        {
            strummingController.ButtonReleased();
        }
    }
}
