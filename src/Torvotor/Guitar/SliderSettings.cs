using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.UI;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Binds one slider to one settings value, and while the value changes it shows a short signed
    /// readout such as "+3 dB".
    /// </summary>
    public class SliderSettings : MonoBehaviour
    {
        public bool showInfo = true;
        public Settings.SettingsValuesNames settingsValueName;
        /// <summary>
        /// String used when showing different values in slider
        /// </summary>
        public string valueUnit;

        private Text infoText;
        private Slider slider;
        /// <summary>
        /// Is showing info text?
        /// </summary>
        private bool infoShowing;
        private float startTime;
        /// <summary>
        /// Last value showed on info text
        /// </summary>
        private int lastValue;

        void Awake()
        {
            slider = GetComponent<Slider>();
            infoText = GetComponentInChildren<Text>();
            infoText.gameObject.SetActive(false);
            // The space is prepended once here, so the readout reads "5 dB" rather than "5dB";
            // this runs again every time Awake runs.
            valueUnit = " " + valueUnit;
        }

        void OnEnable()
        {
            // The slider is loaded from settings before the listener is added, so loading the
            // stored value does not count as a user change.
            slider.value = GameManager.Instance.Settings.GetFloatValue(settingsValueName);
            slider.onValueChanged.AddListener(ChangeValue);
        }

        private void ChangeValue(float value)
        {
            // Only the two volume settings are pushed to audio as the slider moves; other settings
            // are only shown in the readout.
            if (settingsValueName == Settings.SettingsValuesNames.MasterVolume || settingsValueName == Settings.SettingsValuesNames.GuitarVolume)
            {
                GuitarAudioManager.SetVolume(settingsValueName, value);
            }

            // Every change restarts the 0.75 second window, so the readout stays visible while the
            // user keeps dragging.
            startTime = Time.time;
            // The flag stops a second coroutine from starting while one is already running.
            if (!infoShowing)
            {
                StartCoroutine(ShowInfo());
            }
        }

        /// <summary>
        /// Function used to show slider info while slider changes.
        /// </summary>
        private System.Collections.IEnumerator ShowInfo()
        {
            infoShowing = true;
            infoText.gameObject.SetActive(true);
            // The readout hides 0.75 seconds after the last change, for example a last change at
            // time 10.0 hides it at 10.75.
            while (Time.time - startTime < 0.75f)
            {
                // The text is rebuilt only when the rounded value changes, for example 2.4 and 2.6
                // round to 2 and 3.
                if (lastValue != Mathf.RoundToInt(slider.value))
                {
                    lastValue = Mathf.RoundToInt(slider.value);
                    // Zero and positive values get a "+" sign, and negative values already carry
                    // their own "-".
                    infoText.text = (lastValue >= 0 ? "+" : string.Empty) + lastValue + valueUnit;
                }
                yield return 0;
            }
            infoShowing = false;
            infoText.gameObject.SetActive(false);
        }

        void OnDisable()
        {
            // This removes every listener on the slider, including any that other scripts added.
            slider.onValueChanged.RemoveAllListeners();
            // The readout's coroutine stops with the panel, so the readout is hidden and the flag
            // reset to let the next change show it again.
            infoShowing = false;
            infoText.gameObject.SetActive(false);
        }

        public float GetSliderValue()
        {
            return slider.value;
        }
    }
}
