using UnityEngine;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Base of each scene's GUI manager, which handles the clicks of the scene's buttons.
    /// </summary>
    public abstract class GUISceneManager : MonoBehaviour
    {
        public string PromoLink;

        public abstract void UIButtonTouchHandler(object sender);

        public void OnAutorotationChanged(bool value)
        {
            foreach (UIBaseButton button in FindObjectsOfType<UIBaseButton>())
            {
                if (button.buttonClickAction == GUIModel.GuiActions.AutoRotation)
                {
                    button.state = value ? UIBaseButton.BUTTON_STATE.ENABLE : UIBaseButton.BUTTON_STATE.NORMAL;
                }
            }
        }
    }
}
