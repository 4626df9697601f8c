/*
 * Screen that links to other store listings. Awake instantiates the GUI prefab from Resources.
 * While enabled, clicks arrive through the static UIBaseButton.ButtonClicked event and are
 * dispatched by the button's object name. The back button and the escape action return to the last
 * opened mode scene, and each other named button opens its store link through GameManager. Every
 * click except the back button is reported as an analytics event carrying the button name.
 */
using UnityEngine;
using Torvotor.Guitar;
using GleyPlugins.Torvotor;
using System.Collections.Generic;
using UnityEngine.Analytics;
using Torvotor.TorvotorGUI;

namespace Torvotor.Guitar
{
    public class MoreAppsGUIManager : MonoBehaviour
    {

#region script_variables

        public const string AndroidPath = "MoreAppsGUIAndroid";
        public const string IOSPath = "MoreAppsGUIIOS";

        public const string LINK_DINO_THE_BEAST = "market://details?id=pl.torvotor.dinothebeast";
        public const string LINK_BEST_METRONOME = "market://details?id=com.torvotor.metronomedemo";
        public const string LINK_PIANO_LESSONS_HITS = "market://details?id=pl.torvotor.pianolessons";
        public const string LINK_ELECTRIC_GUITAR = "market://details?id=pl.torvotor.electricguitar";
        public const string LINK_CLASSIC_GUITAR_PRO = "market://details?id=pl.torvotor.classicguitarpro";
        public const string LINK_LION = "market://details?id=pl.torvotor.lion";
        public const string LINK_ROCK_CHALLENGE_ELECTRIC_GUITAR = "market://details?id=pl.torvotor.rockchallenge";
        


#endregion
#region unity_methods

        public void Awake()
        {
            Instantiate(Resources.Load<GameObject>(AndroidPath));
        }

        public void UIButtonTouchHandler(object sender, System.EventArgs eventArgs)
        {
            UIBaseButton button = sender as UIBaseButton;
            // Buttons match by GameObject name, so renaming one in the scene stops its case from
            // matching; an unknown name falls through with no navigation.
            switch (button.name)
            {
                case "UIBackButton":
                    GameManager.Instance.LoadLastOpenModeScene(true);
                    break;
                case "dino":
                    GameManager.Instance.OpenURL(LINK_DINO_THE_BEAST);
                    break;
                case "best_metronome":
                    GameManager.Instance.OpenURL(LINK_BEST_METRONOME);
                    break;
                case "piano_lessons_hits":
                    GameManager.Instance.OpenURL(LINK_PIANO_LESSONS_HITS);
                    break;
                case "electric_guitar":
                    GameManager.Instance.OpenURL(LINK_ELECTRIC_GUITAR);
                    break;
                case "classic_guitar_pro":
                    GameManager.Instance.OpenURL(LINK_CLASSIC_GUITAR_PRO);
                    break;
                case "lion":
                    GameManager.Instance.OpenURL(LINK_LION);
                    break;
                case "rock_challenge":
                    GameManager.Instance.OpenURL(LINK_ROCK_CHALLENGE_ELECTRIC_GUITAR);
                    break;
            }
            // Names that matched no case are also reported, since only the back button is
            // excluded.
            if(button.name != "UIBackButton")
            {
                string eventName = "MoreAppsBtn";
                Dictionary<string, object> eventData = new Dictionary<string, object>();
                eventData.Add("target", button.name);
                Analytics.CustomEvent(eventName, eventData);
            }
        }

        void OnEnable()
        {
            // The event is static, so while this manager is enabled it hears clicks from every
            // UIBaseButton; unsubscribing in OnDisable stops calls to a disabled or destroyed
            // manager.
            UIBaseButton.ButtonClicked += UIButtonTouchHandler;
            UIEscapeAction.OnEscape += Escape;
        }

        void OnDisable()
        {
            UIBaseButton.ButtonClicked -= UIButtonTouchHandler;
            UIEscapeAction.OnEscape -= Escape;
        }
        void Escape()
        {
            GameManager.Instance.LoadLastOpenModeScene(true);
        }

#endregion
    }
}
