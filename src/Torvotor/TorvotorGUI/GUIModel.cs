/*
 * Actions a button's buttonClickAction can name; GUISceneManager finds the auto-rotation buttons
 * by the AutoRotation value.
 */
namespace Torvotor.TorvotorGUI
{
    public class GUIModel
    {
        public enum GuiActions
        {
            None,
            ChangeUIMode,
            ShowHideFretNumbers,
            MoreApps,
            AboutUs,
            Settings,
            ChangePlayMode,
            Metronome,
            Survey,
            Promo,
            AutoRotation
        }
    }
}
