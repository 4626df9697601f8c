/*
 * Forwards each click of this button to the scene's GUISceneManager, which Start fetches once from
 * GameManager, so that manager must be set before Start runs.
 */
using Torvotor.Guitar;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Button whose click goes to the scene's GUISceneManager.
    /// </summary>
    public class UIButtonSceneManagerClick : UIButtonClick
    {
        protected GUISceneManager guiSceneManager;

        protected override void Start()
        {
            base.Start();
            guiSceneManager = GameManager.Instance.GuiInstance;
        }

        protected override void ButtonClick()
        {
            // Passes the button itself, so one handler can tell the scene's buttons apart.
            guiSceneManager.UIButtonTouchHandler(this);
        }
    }
}
