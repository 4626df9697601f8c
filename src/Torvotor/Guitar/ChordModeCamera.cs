using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Marks the main camera of chord mode; GuitarString lays its strings out for chord mode when
    /// it is present.
    /// </summary>
    public class ChordModeCamera : MonoBehaviour
    {
    }
}
