/*
 * Runs the chord-mode UI: on Start it loads the LIGHT guitar sounds and, if the SoloModeInfo
 * setting is false, shows the info popup. Touches from a PlayModeButton whose action is
 * ChangePlayMode load that button's sceneToLoad; every other sender is ignored.
 */
using Torvotor.TorvotorGUI;
using UnityEngine;

namespace Torvotor.Guitar
{
    /// <summary>
    /// Runs the chord-mode UI; until solo mode has been opened once it shows the info popup.
    /// </summary>
    public class ChordModeGUIManager : GUISceneManager
    {
        private const string INFO_POPUP_PATH = "InfoPopUp";

        private void Start()
        {
            // The sound load reads fretsCount from the scene's GuitarModel, so the guitar must
            // already exist.
            GameManager.Instance.GuitarAudioManager.LoadGuitarSoundsPackage(GuitarAudioManager.GuitarSoundsPackage.LIGHT);
            if (!GameManager.Instance.Settings.GetBoolValue(Settings.SettingsValuesNames.SoloModeInfo))
            {
                Instantiate(Resources.Load<InfoPopup>(INFO_POPUP_PATH));
            }
        }

        public void ChangeScene(GameManager.Scenes scene)
        {
            GameManager.Instance.LoadScene(scene, true);
        }

        public override void UIButtonTouchHandler(object sender)
        {
            PlayModeButton playModeButton = sender as PlayModeButton;
            if (playModeButton && playModeButton.buttonClickAction == GUIModel.GuiActions.ChangePlayMode)
            {
                ChangeScene(playModeButton.sceneToLoad);
            }
        }
    }
}
