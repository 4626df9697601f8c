/*
 * Keeps an object's size in proportion to the solo-mode camera width, and rescales it each time
 * SoloModeCamera reports a size change.
 */
using Torvotor.IOS;
using UnityEngine;

namespace Torvotor.Guitar
{
    public class ScaleToCamera : MonoBehaviour
    {
        float baseScale;

        private void Awake()
        {
            // Only the x scale is stored, and it is reapplied uniformly to all three axes.
            baseScale = transform.localScale.x;
        }

        private void Start()
        {

        }

        private void OnEnable()
        {
            SoloModeCamera.OnCameraSizeChange += RefreshScale;
        }

        private void OnDisable()
        {
            SoloModeCamera.OnCameraSizeChange -= RefreshScale;
        }

        void RefreshScale()
        {
            SoloModeCamera soloModeCamera = FindObjectOfType<SoloModeCamera>();
            // E.g. baseScale 1 with CameraScaleFactor 1.2 gives a scale of 1.2, or 1.08 on iPhone
            // X after the 0.9 shrink.
            Vector3 scaleVector = baseScale * soloModeCamera.CameraScaleFactor * Vector3.one;
            if (IOSDevice.IsIPhoneX)
            {
                scaleVector *= 0.9f;
            }
            transform.localScale = scaleVector;
        }
    }
}
