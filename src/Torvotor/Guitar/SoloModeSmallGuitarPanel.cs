/*
 * Lets the small guitar panel steer the solo camera, and moves a shade across the panel that marks
 * the camera's position. Presses and pans on the panel go to
 * SoloModeCamera.SmallGuitarGesturesHandler. Camera start events launch a coroutine that moves the
 * shade each frame until the camera's stop event. The shade is stretched once in Start to the
 * view's share of the background.
 */
using TouchScript.Gestures;
using TouchScript.Gestures.Simple;
using TouchScript.Hit;
using UnityEngine;

namespace Torvotor.Guitar
{
    public class SoloModeSmallGuitarPanel : MonoBehaviour
    {

        GuitarModel guitarModel;
        Transform shade;
        Vector3 shadePosition;
        bool shadeMoving;
        float shadeSizeX;
        PressGesture pressGesture;
        PanGesture panGesture;

        SoloModeCamera soloModeCamera;

        ITouchHit2D hit2D;

        float colliderSizeX;
        public float ColliderSizeX
        {
            get
            {
                return colliderSizeX;
            }
        }

        private void Awake()
        {
            soloModeCamera = FindObjectOfType<SoloModeCamera>();
            pressGesture = GetComponent<PressGesture>();
            panGesture = GetComponent<PanGesture>();
            shade = transform.Find("Shade");
            // Read once here. SoloModeCamera uses it through ColliderSizeX to scale panel touches.
            colliderSizeX = GetComponent<BoxCollider2D>().size.x;
        }

        private void Start()
        {
            float cameraHeight = Camera.main.orthographicSize * 2;
            guitarModel = FindObjectOfType<GuitarModel>();
            shadeSizeX = shade.GetComponent<SpriteRenderer>().bounds.size.x;
            // With an initial x scale of 1, the shade's new width is the view width *
            // soloModeSmallGuitarHeight / backgroundHeight.
            shade.localScale = new Vector3(guitarModel.soloModeSmallGuitarHeight / shadeSizeX * Camera.main.aspect * cameraHeight / SoloModeCamera.backgroundHeight, shade.localScale.y, shade.localScale.z);
            // The clamp in MoveShade needs the rescaled width.
            shadeSizeX = shade.GetComponent<SpriteRenderer>().bounds.size.x;
        }

        void OnEnable()
        {
            pressGesture.Pressed += soloModeCamera.SmallGuitarGesturesHandler;
            panGesture.Panned += soloModeCamera.SmallGuitarGesturesHandler;

            SoloModeCamera.OnCameraStartMoving += UpdateShade;
            SoloModeCamera.OnCameraStopMoving += StopCameraMoving;
            // Places the shade once on enable, without waiting for a camera move.
            UpdateShade();

        }

        void OnDisable()
        {
            pressGesture.Pressed -= soloModeCamera.SmallGuitarGesturesHandler;
            panGesture.Panned -= soloModeCamera.SmallGuitarGesturesHandler;

            SoloModeCamera.OnCameraStartMoving -= UpdateShade;
            SoloModeCamera.OnCameraStopMoving -= StopCameraMoving;
            shadeMoving = false;
        }

        bool isCameraMoving;
        void StopCameraMoving()
        {
            isCameraMoving = false;
        }

        void UpdateShade()
        {
            // Starts at most one shade coroutine, and only while the component is active and
            // enabled.
            if (!shadeMoving && isActiveAndEnabled)
            {
                shadeMoving = true;
                StartCoroutine(MoveShade());
            }
        }

        System.Collections.IEnumerator MoveShade()
        {
            // Keeps running until OnCameraStopMoving clears the flag.
            isCameraMoving = true;
            shadePosition = shade.localPosition;
            while (isCameraMoving)
            {
                yield return 0;
                // The panel's world x is scaled by soloModeSmallGuitarHeight / backgroundHeight
                // and clamped so the shade stays inside the collider. A collider 6 wide and a
                // shade 2 wide allow -2 to 2.
                shadePosition.x = Mathf.Clamp((transform.position.x) * guitarModel.soloModeSmallGuitarHeight / SoloModeCamera.backgroundHeight, -colliderSizeX / 2 + shadeSizeX / 2, colliderSizeX / 2 - shadeSizeX / 2);
                shade.localPosition = shadePosition;
            }
            shadeMoving = false;
        }

        /// <summary>
        /// Matches the gesture event signature, so the same update can be attached to gesture
        /// events.
        /// </summary>
        public void UpdateShade(object sender, System.EventArgs e)
        {
            UpdateShade();
        }
    }
}
