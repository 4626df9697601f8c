using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// The settings panel of the scene; it starts hidden and stays reachable while hidden.
    /// </summary>
    public class SettingsPanel : MonoBehaviour
    {
        private static SettingsPanel instance;

        public static SettingsPanel Instance
        {
            get { return instance; }
        }

        void Awake()
        {
            instance = this;
            Hide();
        }

        public void ShowHide()
        {
            gameObject.SetActive(!gameObject.activeSelf);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
