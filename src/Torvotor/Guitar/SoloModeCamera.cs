/*
 * Moves the orthographic solo-mode camera horizontally across a fixed-size background, and resizes
 * it for the current GUI layout and ad banner. Moves come from two sources: the arrow buttons,
 * which step or jump by fret, and touches on the small guitar panel, which map to a position. Both
 * set targetX and run MoveToPositionX, which eases the camera there with SmoothDamp.
 * RefreshCameraState sets the camera's size and height from SoloModeGUIManager's state and the
 * banner height, then clamps x again. Three static events report when a move starts, when it
 * reaches its target and when the size has changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using TouchScript.Hit;

namespace Torvotor.Guitar
{

    public class SoloModeCamera : MonoBehaviour
    {
        /// <summary>
        /// World size of the background. The horizontal limits keep the view inside
        /// ±backgroundWidth / 2.
        /// </summary>
        public const float backgroundWidth = 61.42f;
        public const float backgroundHeight = 6.83f;

        Vector3 currentPosition;
        Vector3 initPosition = new Vector3(0, 0, -100);
        /// <summary>
        /// The fret the camera is first sent to in Start. The field then holds the last target
        /// fret.
        /// </summary>
        int targetFretIndex = 12;
        float xVelocity;
        Transform transform;
        Camera camera;
        float smoothTime = .2f;
        GuitarModel guitarModel;
        float targetX;
        ITouchHit2D hit2D;
        float smallGuitarSizeX;

        /// <summary>
        /// Stays negative until InitBaseSize runs; after that it is the reference width that
        /// CameraScaleFactor divides by.
        /// </summary>
        float initCameraSize = -1;

        Rect cameraRect;

        SoloModeGUIManager soloModeGUIManager;
        private SoloModeGUIManager SoloModeGUIManager
        {
            get
            {
                if (!soloModeGUIManager)
                {
                    soloModeGUIManager = FindObjectOfType<SoloModeGUIManager>();
                }
                return soloModeGUIManager;
            }
        }

        public delegate void CameraStartMoving();
        /// <summary>
        /// These events are static, so subscribers need no reference to the camera and must
        /// unsubscribe themselves.
        /// </summary>
        public static event CameraStartMoving OnCameraStartMoving;
        public delegate void CameraStopMoving();
        public static event CameraStopMoving OnCameraStopMoving;
        public delegate void CameraSizeChange();
        public static event CameraSizeChange OnCameraSizeChange;

        //===public parameters==

        public Transform Transform
        {
            get
            {
                if (!transform)
                {
                    transform = GetComponent<Transform>();
                }
                return transform;
            }
        }

        public Camera Camera
        {
            get
            {
                if (!camera)
                {
                    camera = GetComponent<Camera>();
                }
                return camera;
            }
        }

        public float CameraScaleFactor
        {
            get
            {
                // E.g. orthographicSize 4 and aspect 1.5 give a width of 12, and 12 / 12.14222 ≈
                // 0.988.
                return CameraWidth / initCameraSize;
            }

        }

        public float CameraWidth
        {
            get
            {
                return 2 * Camera.orthographicSize * Camera.aspect;
            }
        }
        public GuitarModel GuitarModel
        {
            get
            {
                if (!guitarModel)
                {
                    guitarModel = FindObjectOfType<GuitarModel>();
                }
                return guitarModel;
            }
        }

        public enum CameraMovesTypes { SingleStep, BigJump, SmallGuitarTouch };
        public enum CameraMoveDirection { Left, Right };

        //methods
        void Awake()
        {
            // The base size must be set before anything reads CameraScaleFactor.
            InitBaseSize();
            Transform.position = initPosition;
        }

        void Start()
        {
            // The size is set first because the fret target is clamped using the camera's current
            // width.
            RefreshCameraState();
            MoveToFret(targetFretIndex);
        }

        //refresh when remove ads
        void OnEnable()
        {
            Payment.OnDisableAdsChange += RefreshCameraState;
        }

        void OnDisable()
        {
            Payment.OnDisableAdsChange -= RefreshCameraState;
        }

        void InitBaseSize()
        {
            if (initCameraSize < 0)
            {
                initCameraSize = 12.14222f;
                Debug.LogWarning("initCameraSize: " + initCameraSize);
            }
        }

        void MoveToFret(int index)
        {

            // Fret 0, or an index past the last fret, is pulled into the range 1..fretsCount-1.
            targetFretIndex = Mathf.Clamp(index, 1, GuitarModel.fretsCount - 1);
            // Cancels any move in progress, so the new target takes over from the current
            // position.
            StopAllCoroutines();
            if (targetFretIndex >= 2)
            {
                // The target is the midpoint of FretsScreenPositionsX[index-2] and [index-1]. Fret
                // 3 centres between entries 1 and 2, and the result is capped at the right limit.
                targetX = Mathf.Min((GuitarModel.FretsScreenPositionsX[targetFretIndex - 2] + GuitarModel.FretsScreenPositionsX[targetFretIndex - 1]) / 2, backgroundWidth / 2 - Camera.orthographicSize * Camera.aspect);
            }
            else
            {
                // Fret 1 puts the view at the left end of the background.
                targetX = -backgroundWidth / 2 + Camera.orthographicSize * Camera.aspect;
            }

            targetX = ClampPosition(targetX);

            StartCoroutine(MoveToPositionX());
        }

        float ClampPosition(float currentX)
        {
            // The view's half-width is orthographicSize * aspect. With a half-width of 8, the
            // allowed range is -22.71 to 22.71.
            return Mathf.Clamp(currentX, -backgroundWidth / 2 + Camera.orthographicSize * Camera.aspect, backgroundWidth / 2 - Camera.orthographicSize * Camera.aspect);
        }

        IEnumerator MoveToPositionX()
        {
            // The loop stops within 0.01 of the target. xVelocity carries SmoothDamp's speed
            // between frames and between moves.
            while (Mathf.Abs(Transform.position.x - targetX) > 0.01f)
            {
                currentPosition = Transform.position;
                currentPosition.x = Mathf.SmoothDamp(currentPosition.x, targetX, ref xVelocity, smoothTime);
                Transform.position = currentPosition;
                yield return 0;
            }
            // Snaps exactly to targetX so no leftover distance remains.
            currentPosition = Transform.position;
            currentPosition.x = targetX;
            Transform.position = currentPosition;
            // Raised only when a move reaches its target, not when StopAllCoroutines cancels it.
            if (OnCameraStopMoving != null)
            {
                OnCameraStopMoving();
            }
        }

        public void RefreshCameraState()
        {
            StopAllCoroutines();
            InitBaseSize();

            currentPosition = Transform.position;

            float totalHeightMainCameraUnits = 0;

            // With ads on, the banner height in world units is added to the view height.
            if (!GameManager.Instance.PaymentController.IsDisableAds)
            {
                totalHeightMainCameraUnits = GleyPlugins.Torvotor.AdsManager.Instance.GetTotalBannerHeightMainCameraUnits();
            }

            switch (SoloModeGUIManager.CurrentGuiState)
            {
                case SoloModeGUIManager.GuiStates.FullScreen:
                    // The y shift keeps the bottom edge at -backgroundHeight / 2: y - size =
                    // banner/2 - (3.415 + banner/2) = -3.415. All the extra height lies above.
                    Camera.orthographicSize = 0.5f * SoloModeCamera.backgroundHeight + totalHeightMainCameraUnits / 2;
                    currentPosition.y = totalHeightMainCameraUnits / 2;
                    Transform.position = currentPosition;
                    break;
                case SoloModeGUIManager.GuiStates.Normal:
                    // Same rule with the normal UI height added, so the bottom edge again sits at
                    // -backgroundHeight / 2.
                    Camera.orthographicSize = 0.5f * SoloModeCamera.backgroundHeight + GuitarModel.soloModeNormalUIHeight / 2 + totalHeightMainCameraUnits / 2;
                    currentPosition.y = GuitarModel.soloModeNormalUIHeight / 2 + totalHeightMainCameraUnits / 2;
                    Transform.position = currentPosition;
                    break;
                default:
                    break;
            }



            // The width may have changed, so targetX is clamped again and the camera jumps there
            // without easing.
            targetX = ClampPosition(targetX);
            currentPosition.x = targetX;
            Transform.position = currentPosition;

            // Raised after every refresh, including the first one from Start, so objects that
            // depend on the size can rescale.
            if (OnCameraSizeChange != null)
            {
                OnCameraSizeChange();
            }
        }

        public Rect CameraRect()
        {
            // x and y are the lower-left corner of the view in world units.
            cameraRect.x = Transform.position.x - Camera.orthographicSize * Camera.aspect;
            cameraRect.y = Transform.position.y - Camera.orthographicSize;
            cameraRect.width = Camera.orthographicSize * Camera.aspect * 2;
            cameraRect.height = Camera.orthographicSize * 2;

            return cameraRect;
        }

        public void MoveCameraButtonHandler(object sender, EventArgs e)
        {
            Gesture gesture = sender as Gesture;
            if (gesture)
            {
                MoveCameraButton moveCameraButton = gesture.GetComponent<MoveCameraButton>();
                if (moveCameraButton)
                {
                    if (OnCameraStartMoving != null)
                    {
                        OnCameraStartMoving();
                    }

                    // Needs FretsScreenPositionsX sorted in ascending order. A miss returns the
                    // complement of the insertion index. With positions [1, 3, 5] and x 4, ~2
                    // becomes 2, and the increment then gives 3.
                    targetFretIndex = Array.BinarySearch(GuitarModel.FretsScreenPositionsX, Transform.position.x);
                    if (targetFretIndex < 0)
                    {
                        targetFretIndex = ~targetFretIndex;
                    }

                    // Converts the array index into the fret number that MoveToFret expects.
                    targetFretIndex++;

                    switch (moveCameraButton.cameraMovesType)
                    {
                        case CameraMovesTypes.SingleStep:
                            if (moveCameraButton.cameraMoveDirection == CameraMoveDirection.Left)
                            {
                                MoveToFret(targetFretIndex - 1);
                            }
                            else
                            {
                                MoveToFret(targetFretIndex + 1);
                            }
                            break;
                        case CameraMovesTypes.BigJump:
                            if (moveCameraButton.cameraMoveDirection == CameraMoveDirection.Left)
                            {
                                // Left from above fret 12 lands on 12; otherwise it lands on 0,
                                // which MoveToFret clamps to 1.
                                if (targetFretIndex > 12)
                                {
                                    MoveToFret(12);
                                }
                                else
                                {
                                    MoveToFret(0);
                                }
                            }
                            else
                            {
                                // Right from below fret 12 lands on 12; otherwise it lands on 24,
                                // which MoveToFret clamps to fretsCount - 1.
                                if (targetFretIndex < 12)
                                {
                                    MoveToFret(12);
                                }
                                else
                                {
                                    MoveToFret(24);
                                }
                            }
                            break;
                        default:
                            break;
                    }

                }
            }
        }

        public void SmallGuitarGesturesHandler(object sender, EventArgs e)
        {
            // Zero means not yet read. The panel's collider width is fetched on the first touch.
            if (smallGuitarSizeX == 0)
            {
                smallGuitarSizeX = FindObjectOfType<SoloModeSmallGuitarPanel>().ColliderSizeX;
            }

            Gesture gesture = sender as Gesture;
            if (gesture)
            {

                // Only the first active touch is used. Hits that are not 2D are ignored.
                hit2D = gesture.ActiveTouches[0].Hit as ITouchHit2D;
                if (hit2D != null)
                {

                    if (OnCameraStartMoving != null)
                    {
                        OnCameraStartMoving();
                    }

                    StopAllCoroutines();
                    // The touch's offset from the camera x is scaled from panel width to
                    // background width. A panel 6 wide and a touch 1.5 to the right give about
                    // 15.36, which is then clamped.
                    targetX = ClampPosition((hit2D.Point.x - Transform.position.x) * (backgroundWidth / smallGuitarSizeX));

                    StartCoroutine(MoveToPositionX());
                }
            }
        }
    }
}
