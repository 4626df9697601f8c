/*
 * Stores app settings as an array of strings, one slot per SettingsValuesNames member. Typed
 * setters convert values to text and raise OnSettingsChange after each write, and typed getters
 * parse the text back. Before any read, a missing or short array is replaced by defaults through
 * ResetSettings. A failed numeric parse also resets every setting and returns 0.
 */
using System;
using UnityEngine;
using Torvotor.TorvotorGUI;

namespace Torvotor.Guitar
{
    [Serializable()]
    public class Settings
    {
        public delegate void SettingsChange();
        public static event SettingsChange OnSettingsChange;

        /// <summary>
        /// Equals the number of SettingsValuesNames members, 18; the getters treat any shorter
        /// array as stale and reset it.
        /// </summary>
        const int settingsPositionsCount = 18;

        /// <summary>
        /// Each member's int value is its slot index in values, so inserting a member anywhere but
        /// the end shifts the meaning of saved slots.
        /// </summary>
        public enum SettingsValuesNames
        {
            Vibrations,
            StringPull,
            FretSoundNames,
            SpecialEffects,
            MasterVolume,
            GuitarVolume,
            Metronome,
            GuitarSounds,
            StringSlideSounds,
            LastOpenMode,
            Tempo,
            SoloModeGuiState,
            ChordModeChordsSlideSounds,
            LaunchCounter,
            RateUSPopUpStates,
            AutoRotation,
            NoAds,
            SoloModeInfo
        }


        public string[] values;
        public bool lowMemory;
		public SystemLanguage currentLanguage = SystemLanguage.English;

		#region local_methods

        public static Settings Instance
        {
            get
            {
                return GameManager.Instance.Settings;
            }
        }

        public void UIButtonSettingsTickHandler(object sender)
        {
            // Stores the tick button's state under the setting it names; other senders are
            // ignored.
            UIButtonSettingsTick button = sender as UIButtonSettingsTick;
            if (button)
                SetValue(button.settingsValueName, button.state == UIBaseButton.BUTTON_STATE.ENABLE);
        }

        public void ResetSettings()
        {
            // Each setter call below raises OnSettingsChange, so a reset fires the event once per
            // default. AutoRotation gets no default and its slot stays null.
            values = new string[settingsPositionsCount];


            SetValue(SettingsValuesNames.MasterVolume, 0f);
            SetValue(SettingsValuesNames.GuitarVolume, 0f);
            SetValue(SettingsValuesNames.Vibrations, false);
            SetValue(SettingsValuesNames.StringPull, true);
            SetValue(SettingsValuesNames.FretSoundNames, true);
            SetValue(SettingsValuesNames.Metronome, false);
            SetValue(SettingsValuesNames.StringSlideSounds, true);
            SetValue(SettingsValuesNames.ChordModeChordsSlideSounds, true);
            SetValue(SettingsValuesNames.GuitarSounds, "Fuzz");
            SetValue(SettingsValuesNames.LaunchCounter, 0);
            SetValue(SettingsValuesNames.RateUSPopUpStates, 0);
            if (GameManager.Instance.LowMemory)
            {
                SetValue(SettingsValuesNames.SpecialEffects, false);
            }
            else
            {
                SetValue(SettingsValuesNames.SpecialEffects, true);
            }
            SetValue(SettingsValuesNames.LastOpenMode, "ChordModeScene");
            SetValue(SettingsValuesNames.Tempo, 120);
            SetValue(SettingsValuesNames.SoloModeGuiState, 0);
            SetValue(SettingsValuesNames.NoAds, false);
            SetValue(SettingsValuesNames.SoloModeInfo, false);
        }
        #region get_settings
        public float GetFloatValue(SettingsValuesNames settingsValueName)
        {

            if (values == null || values.Length < settingsPositionsCount)
            {
                ResetSettings();
            }
            try
            {
                // Any text that fails to parse, a null slot included, resets all settings and
                // returns 0 instead of throwing.
                return float.Parse(values[(int)settingsValueName]);
            }
            catch (Exception)
            {
                ResetSettings();
                return 0;
            }
        }


        public int GetIntValue(SettingsValuesNames settingsValueName)
        {
            if (values == null || values.Length < settingsPositionsCount)
            {
                ResetSettings();
            }
            try
            {
                // Reading Tempo after non-numeric text was saved there returns 0 and restores
                // every default, including Tempo 120.
                return int.Parse(values[(int)settingsValueName]);
            }
            catch (Exception)
            {
                ResetSettings();
                return 0;
            }
        }

        
        public bool GetBoolValue(SettingsValuesNames settingsValueName)
        {
            // A short saved array is replaced by defaults, as in the numeric getters.
            if (values == null || values.Length < settingsPositionsCount)
            {
                ResetSettings();
            }

            // Compares against the text the bool setter writes, so any other text, including null,
            // reads as false.
            return values[(int)settingsValueName] == UIConstants.Bool(true);
        }


        public string GetStringValue(SettingsValuesNames settingsValueName)
        {
            if (values == null || values.Length < settingsPositionsCount)
            {
                ResetSettings();
            }
            try
            {
                return values[(int)settingsValueName];
            }
            catch (Exception)
            {
                ResetSettings();
                // Only an index outside SettingsValuesNames gets here, and it has no default.
                return null;
            }
        }

        #endregion

        #region set_settings

        /// <summary>
        /// Unlike the getters, the setters do not replace a null or short array first; they index
        /// values as it is.
        /// </summary>
        public void SetValue(SettingsValuesNames settingsValueName, float value)
        {
            values[(int)settingsValueName] = (value).ToString();
            if (OnSettingsChange != null)
            {
                OnSettingsChange();
            }
        }

        public void SetValue(SettingsValuesNames settingsValueName, string value)
        {
            values[(int)settingsValueName] = value;
            if (OnSettingsChange != null)
            {
                OnSettingsChange();
            }
        }

        public void SetValue(SettingsValuesNames settingsValueName, int value)
        {
            values[(int)settingsValueName] = (value).ToString();
            if (OnSettingsChange != null)
            {
                OnSettingsChange();
            }
        }

        public void SetValue(SettingsValuesNames settingsValueName, bool value)
        {
            // Writes the same text that GetBoolValue compares against.
            values[(int)settingsValueName] = UIConstants.Bool(value);
            if (OnSettingsChange != null)
            {
                OnSettingsChange();
            }
        }

        #endregion

        #endregion
    }
}
