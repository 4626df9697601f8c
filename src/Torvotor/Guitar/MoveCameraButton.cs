/*
 * Sends presses of a camera scroll button to the scene's SoloModeCamera. The camera's handler
 * reads this button's move type and direction from the object that owns the pressing gesture.
 */
using UnityEngine;
using Torvotor.TorvotorGUI;
using TouchScript.Gestures;

namespace Torvotor.Guitar
{
    public class MoveCameraButton : UIButtonClick
    {
        public SoloModeCamera.CameraMovesTypes cameraMovesType;
        public SoloModeCamera.CameraMoveDirection cameraMoveDirection;
        TapGesture tapGesture;
        SoloModeCamera soloModeCamera;

        private void Awake()
        {

            base.Awake();

            soloModeCamera = FindObjectOfType<SoloModeCamera>();
        }

        public override void OnEnable()
        {

            base.OnEnable();
            // Relies on soloModeCamera having been found in Awake. The subscription is removed in
            // OnDisable, so each enable adds only one handler.
            pressGesture.Pressed += soloModeCamera.MoveCameraButtonHandler;




        }

        public override void OnDisable()
        {
            base.OnDisable();
            pressGesture.Pressed -= soloModeCamera.MoveCameraButtonHandler;

        }
    }
}
