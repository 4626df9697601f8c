/*
 * Decides once per run whether to show the rate-us popup and records the user's answer in
 * settings. CheckShowPopUp reads the stored state only on its first call, and every later call
 * returns false. It shows the popup when the state is NotShowed or ShowAgain and the launch
 * counter is 2 or a multiple of 5.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

namespace Torvotor.Guitar
{
    public class RateUsManager
    {
        
        public enum PopUpStates
        {
            NotShowed,
            DontShowAgain,
            ShowAgain,
            RateDone
        }

        private const string PREFAB_PATH = "RateUsPopUp";

        private static bool isChecked;
        private static PopUpStates currentState = PopUpStates.NotShowed;

        public static void Click(PopUpStates clickState)
        {
            // Saves the chosen state as its int value; NotShowed and unknown states change
            // nothing.
            switch (clickState)
            {
                case PopUpStates.DontShowAgain:
                    Settings.Instance.SetValue(Settings.SettingsValuesNames.RateUSPopUpStates, (int)PopUpStates.DontShowAgain);
                    break;
                case PopUpStates.ShowAgain:
                    Settings.Instance.SetValue(Settings.SettingsValuesNames.RateUSPopUpStates, (int)PopUpStates.ShowAgain);
                    break;
                // Rating opens the store page and stores RateDone, so the popup is not shown again.
                case PopUpStates.RateDone:
                    Settings.Instance.SetValue(Settings.SettingsValuesNames.RateUSPopUpStates, (int)PopUpStates.RateDone);
                    GameManager.Instance.OpenURL(GuitarModel.RateUsLink());
                    Analytics.CustomEvent("RateUs");
                    break;

                default:
                    break;
            }
        }

        public static bool CheckShowPopUp()
        {
            if (!isChecked)
            {
                // The stored int is cast straight to the enum, so saved numbers follow its order:
                // 0 NotShowed, 1 DontShowAgain, 2 ShowAgain, 3 RateDone.
                currentState = (PopUpStates)Settings.Instance.GetIntValue(Settings.SettingsValuesNames.RateUSPopUpStates);
                isChecked = true;
                if (currentState == PopUpStates.NotShowed || currentState == PopUpStates.ShowAgain)
                {
                    int launchCounter = GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.LaunchCounter);
                    // Counters 2, 5, 10 and 15 show the popup, 3 and 7 do not, and 0 also passes
                    // the modulo test.
                    if (launchCounter == 2 || launchCounter % 5 == 0)
                    {
                        Show();
                        return true;
                    }
                }
            }
            return false;
        }

        private static void Show()
        {
            Object.Instantiate(Resources.Load<RateUsPopUp>(PREFAB_PATH));
        }
    }
}
