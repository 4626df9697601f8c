/*
 * Polls Input.deviceOrientation each frame and raises the static OnOrientationChange with the new
 * value only when it differs from the last one seen.
 */
using System;
using UnityEngine;

namespace Torvotor.Utils
{
    /// <summary>
    /// Raises OnOrientationChange when the device's orientation changes.
    /// </summary>
    public class DeviceChange : MonoBehaviour
    {
        public static event Action<DeviceOrientation> OnOrientationChange;

        private DeviceOrientation orientation;

        void Awake()
        {
            // Taking the starting value here keeps the first Update from reporting a change that
            // never happened.
            orientation = Input.deviceOrientation;
        }

        void Update()
        {
            if (Input.deviceOrientation != orientation)
            {
                orientation = Input.deviceOrientation;
                if (OnOrientationChange != null)
                {
                    OnOrientationChange(orientation);
                }
            }
        }
    }
}
