/*
 * Runs the solo-mode screen's GUI: it switches between the normal and full-screen layouts, routes
 * button actions and handles the escape key. Awake finds the child panels, parents this object to
 * the solo camera, restores the saved layout and applies it. Applying the layout also resizes the
 * camera through RefreshCameraState. Start loads the guitar sounds, turns off metronome chord mode
 * and shows or hides the metronome according to settings. Layout changes are saved to settings and
 * reapplied the same way.
 */
using System.Collections.Generic;
using Torvotor.TorvotorGUI;
using UnityEngine;
using UnityEngine.Analytics;

namespace Torvotor.Guitar
{
    public class SoloModeGUIManager : GUISceneManager
    {
        public enum GuiStates { Normal, FullScreen };
        GuiStates currentGuiState = GuiStates.Normal;
        Transform soloModeNormalUI;
        Transform soloModeFullScreenUI;
        Transform promoButton;
        SoloModeCamera soloModeCamera;
        GameObject fretsInfoNumbers;

        UIDownMenuButton downMenuButton;
        MetronomGUIController metronomGUIController;

        public GuiStates CurrentGuiState
        {
            get
            {
                return currentGuiState;
            }
        }

        public void PlayDrums(bool isPlaying)
        {
            // Logs an analytics event with the new drum state, then has the audio manager start or
            // stop the drums.
            Analytics.CustomEvent("PlayDrumsBtn", new Dictionary<string, object> { { "isPlaying", isPlaying } });
            GameManager.Instance.GuitarAudioManager.DrumSoundClick(isPlaying);
        }


        private void Awake()
        {
            downMenuButton = GetComponentInChildren<UIDownMenuButton>();
            soloModeNormalUI = transform.Find("SoloModeNormalUI");
            promoButton = transform.Find("UIPromoButton");
            soloModeFullScreenUI = transform.Find("SoloModeFullScreenUI");
            soloModeCamera = FindObjectOfType<SoloModeCamera>();
            // Parenting to the camera makes the GUI follow it as it pans.
            transform.parent = soloModeCamera.transform;
            fretsInfoNumbers = FindObjectOfType<GuitarModel>().transform.Find("FretsInfoNumbers").gameObject;
            // The saved int is cast directly to GuiStates: 0 is Normal and 1 is FullScreen.
            currentGuiState = (GuiStates)GameManager.Instance.Settings.GetIntValue(Settings.SettingsValuesNames.SoloModeGuiState);
            metronomGUIController = Metronome.Instance.GetComponentInChildren<MetronomGUIController>();
            // Applies the layout immediately, so the camera is sized during Awake.
            RefreshGUIState();
        }

        private void Start()
        {
            GuitarAudioManager.LoadSounds();
            GameManager.Instance.GuitarAudioManager.LoadGuitarSoundsPackage(GuitarAudioManager.GuitarSoundsPackage.LIGHT);

            MetronomeManagerScript.Instance.settings.chordMode = false;

            if (GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.Metronome))
            {
                Metronome.Instance.gameObject.SetActive(true);
            }
            else
            {
                Metronome.Instance.gameObject.SetActive(false);
            }

            // Marks the solo-mode info as seen on the first visit and saves the settings once.
            if (!GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.SoloModeInfo))
            {
                GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.SoloModeInfo, true);
                GameManager.Instance.SaveSettings();
            }

        }

        /// <summary>
        /// Declared with new, which hides the base OnEnable. Only the escape handler is subscribed
        /// here.
        /// </summary>
        new void OnEnable()
        {
            UIEscapeAction.OnEscape += Escape;
        }

        new void OnDisable()
        {
            UIEscapeAction.OnEscape -= Escape;
        }

        void Escape()
        {
            // Escape closes the topmost item in this order: the rate-us popup, an open metronome,
            // the down menu and settings panel together, then the exit popup. If none is open, it
            // shows the exit popup.
            if (FindObjectOfType<RateUsPopUp>())
            {
                FindObjectOfType<RateUsPopUp>().Close();
            }
            else if (metronomGUIController.IsMetronomeOpen)
            {
                metronomGUIController.Escape();
            }
            else if (downMenuButton.IsOpen || SettingsPanel.Instance.isActiveAndEnabled)
            {
                if (downMenuButton.IsOpen)
                {
                    downMenuButton.RewindAnimation();
                }
                if (SettingsPanel.Instance.isActiveAndEnabled)
                {
                    SettingsPanel.Instance.Hide();
                }
            }
            else if (FindObjectOfType<ExitPopUp>())
            {
                FindObjectOfType<ExitPopUp>().Close();
            }
            else
            {
                ShowClosePopup();
            }
        }

        void ShowClosePopup()
        {
            // Loads the ExitPopUp prefab from Resources and instantiates it.
            Instantiate(Resources.Load<ExitPopUp>("ExitPopUp"));
        }

        /// <summary>
        /// The promo button is shown only in the normal layout.
        /// </summary>
        void RefreshGUIState()
        {
            switch (currentGuiState)
            {
                case GuiStates.Normal:
                    soloModeFullScreenUI.gameObject.SetActive(false);
                    soloModeNormalUI.gameObject.SetActive(true);
                    promoButton.gameObject.SetActive(true);
                    break;
                case GuiStates.FullScreen:
                    soloModeFullScreenUI.gameObject.SetActive(true);
                    soloModeNormalUI.gameObject.SetActive(false);
                    promoButton.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }

            // The camera is refreshed after the panels change, so its size matches the layout.
            soloModeCamera.RefreshCameraState();
        }

        void ChangeUIMode()
        {
            switch (currentGuiState)
            {
                case GuiStates.Normal:
                    currentGuiState = GuiStates.FullScreen;
                    break;
                case GuiStates.FullScreen:
                    currentGuiState = GuiStates.Normal;
                    break;
                default:
                    break;
            }
            // The new layout is stored so that Awake restores it next time.
            GameManager.Instance.Settings.SetValue(Settings.SettingsValuesNames.SoloModeGuiState, (int)currentGuiState);

            RefreshGUIState();
        }

        void ShowHideFretNumbers()
        {
            // Flips the fret-number overlay. activeInHierarchy is also false when a parent is
            // inactive.
            if (fretsInfoNumbers.activeInHierarchy)
            {
                fretsInfoNumbers.SetActive(false);
            }
            else
            {
                fretsInfoNumbers.SetActive(true);
            }
        }

        public override void UIButtonTouchHandler(object sender)
        {
            UIBaseButton button = sender as UIBaseButton;
            if (button)
            {
                // Each button carries its own action. Actions not listed here do nothing.
                switch (button.buttonClickAction)
                {
                    case GUIModel.GuiActions.ChangeUIMode:
                        ChangeUIMode();
                        break;
                    case GUIModel.GuiActions.ShowHideFretNumbers:
                        ShowHideFretNumbers();
                        break;
                    case GUIModel.GuiActions.MoreApps:
                        GameManager.Instance.LoadScene(GameManager.Scenes.MoreAppsScene, true);
                        break;
                    case GUIModel.GuiActions.AboutUs:
                        GameManager.Instance.LoadScene(GameManager.Scenes.CreditsScene, true);
                        break;
                    case GUIModel.GuiActions.Settings:
                        SettingsPanel.Instance.ShowHide();
                        // Opening settings also rewinds the down menu animation.
                        downMenuButton.RewindAnimation();
                        break;
                    case GUIModel.GuiActions.ChangePlayMode:
                        PlayModeButton playModeButton = button as PlayModeButton;
                        if (playModeButton)
                        {
                            // When the metronome setting is on and the metronome is playing, it is
                            // stopped before the scene switch.
                            if (GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.Metronome) &&
                                Metronome.Instance.GetComponentInChildren<MetronomGUIController>().isPlaying)
                            {
                                Metronome.Instance.GetComponentInChildren<MetronomGUIController>().StopMusic();
                            }
                            GameManager.Instance.LoadScene(playModeButton.sceneToLoad, true);
                        }
                        break;
                    case GUIModel.GuiActions.Metronome:
                        // Sets the metronome's visibility to match the current Metronome setting.
                        if (GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.Metronome))
                        {
                            Metronome.Instance.gameObject.SetActive(true);
                        }
                        else
                        {
                            Metronome.Instance.gameObject.SetActive(false);
                        }
                        break;
                    case GUIModel.GuiActions.Survey:
                        GameManager.Instance.LoadDemoScene();
                        break;
                    case GUIModel.GuiActions.Promo:
                        // Opens PromoLink with Application.OpenURL and logs the link as an
                        // analytics event.
                        Application.OpenURL(PromoLink);
                        Analytics.CustomEvent("PromoBtn", new Dictionary<string, object> { { "target", PromoLink } });
                        break;
                    case GUIModel.GuiActions.AutoRotation:
                        // Flips the saved auto-rotation flag, applies it and reports the new
                        // value.
                        bool value = !Settings.Instance.GetBoolValue(Settings.SettingsValuesNames.AutoRotation);
                        Settings.Instance.SetValue(Settings.SettingsValuesNames.AutoRotation, value);
                        GameManager.Instance.CheckAutoRotation();
                        OnAutorotationChanged(value);
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
