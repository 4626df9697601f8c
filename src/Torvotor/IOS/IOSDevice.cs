using UnityEngine;

namespace Torvotor.IOS
{
    public class IOSDevice
    {
        /// <summary>
        /// True on the iPhone X models, which need room for the notch.
        /// </summary>
        public static bool IsIPhoneX
        {
            get { return SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6"; }
        }
    }
}
