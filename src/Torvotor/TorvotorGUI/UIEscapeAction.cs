using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Raises OnEscape when the Escape (Android back) key is pressed.
    /// </summary>
    public class UIEscapeAction : MonoBehaviour
    {
        public delegate void EscapeAction();
        public static event EscapeAction OnEscape;

        void Update()
        {
            if (Input.GetKeyDown(KeyCode.Escape) && OnEscape != null)
            {
                OnEscape();
            }
        }
    }
}
