/*
 * Scrolls one shared striped texture along the guitar strings flagged with hasStripes, so the
 * stripes stay under the camera as it pans. Awake gathers those strings, gives them a single
 * copied material and starts tracking. After that, camera start and stop events begin and end a
 * per-frame coroutine. The coroutine shifts the texture offset whenever the camera has drifted far
 * enough from the x where it was last recentred.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Torvotor.Guitar
{
    public class SoloModeBassStripes : MonoBehaviour
    {
        /// <summary>
        /// Scale that the string length is converted to from the background width when computing
        /// lineStripesLength.
        /// </summary>
        public const float lineTextureWidth = 20.48f;

        bool updating;
        Vector2 textureOffset;
        Camera cameraMain;

        float lineStripesLength;
        float lineStripesCenterX;
        float lineStartX;
        float lineEndX;
        float leftX;
        float rightX;

        Transform cameraTransform;
        List<LineRenderer> bassStringsList;
        Material bassStringMaterial;

        float endTime;

        void Awake()
        {
            cameraMain = Camera.main;
            cameraTransform = cameraMain.GetComponent<Transform>();          
            bassStringsList = new List<LineRenderer>();

            var fretboardStrings = FindObjectsOfType<GuitarString>();
            foreach (var item in fretboardStrings)
            {
                if (item.hasStripes)
                {
                    bassStringsList.Add(item.GetComponent<LineRenderer>());
                }
            }

            // Needs at least one striped string. The start and end x of the first one are used for
            // all of them.
            lineStartX = bassStringsList[0].GetComponent<GuitarString>().startPosition.x;
            lineEndX = bassStringsList[0].GetComponent<GuitarString>().endPosition.x;
            // A single copied material is shared by every striped string, so one offset change
            // moves all their stripes together.
            bassStringMaterial = new Material(bassStringsList[0].material);

            // E.g. a string from -30 to 30 gives 60 / 61.42 * 20.48 ≈ 20.01.
            lineStripesLength = (lineEndX - lineStartX) / SoloModeCamera.backgroundWidth * lineTextureWidth;
            InitBassStripes();
            StartUpdateBassStripesPosition();
        }

        void OnEnable()
        {
            SoloModeCamera.OnCameraStartMoving += StartUpdateBassStripesPosition;
            SoloModeCamera.OnCameraStopMoving += StopCameraMoving;
        }

        void OnDisable()
        {
            SoloModeCamera.OnCameraStartMoving -= StartUpdateBassStripesPosition;
            SoloModeCamera.OnCameraStopMoving -= StopCameraMoving;
        }

        void InitBassStripes()
        {
            bassStringMaterial.mainTextureOffset = new Vector2(-1, 0);
            // A tiling of 3 with an offset of -1 is the layout used before the first camera-driven
            // update.
            bassStringMaterial.mainTextureScale = new Vector2(3, 1);
            for (int i = 0; i < bassStringsList.Count; i++)
            {
                bassStringsList[i].material = bassStringMaterial;
            }
        }


        bool isCameraMoving;
        void StopCameraMoving()
        {
            isCameraMoving = false;
        }

        IEnumerator UpdateBassStripesPosition()
        {
            isCameraMoving = true;
            // Runs each frame until OnCameraStopMoving clears isCameraMoving. The offset changes
            // only once the camera is at least half of (stripes length minus view width) away from
            // the last recentred x.
            while (isCameraMoving)
            {
                yield return 0;
                if (Mathf.Abs(cameraTransform.position.x - lineStripesCenterX) >= (lineStripesLength - 2 * cameraMain.aspect * cameraMain.orthographicSize) / 2)
                {
                    // The offset is camera x minus (lineStartX + lineStripesLength / 2), divided
                    // by lineStripesLength and negated. With lineStartX -30, length 20 and the
                    // camera at 0, it is -1.
                    textureOffset = Vector2.left * (cameraTransform.position.x - lineStartX - lineStripesLength / 2) / (lineStripesLength);
                    bassStringMaterial.mainTextureOffset = textureOffset;
                    for (int i = 0; i < bassStringsList.Count; i++)
                    {
                        bassStringsList[i].material = bassStringMaterial;
                    }
                    lineStripesCenterX = cameraTransform.position.x;

                }
            }
            // Clearing updating lets the next OnCameraStartMoving launch a new coroutine.
            updating = false;
        }

        public void StartUpdateBassStripesPosition()
        {
            // The flag keeps more than one tracking coroutine from running at once.
            if (!updating)
            {
                updating = true;
                StartCoroutine(UpdateBassStripesPosition());
            }
        }

    }
}
