using UnityEngine;

namespace Torvotor.GuitarGame
{
    /// <summary>
    /// The demo game's splash; isBackToBaseScene tells it whether the demo is being left.
    /// </summary>
    public class DemoSplashController : MonoBehaviour
    {
        public static bool isBackToBaseScene;
    }
}
