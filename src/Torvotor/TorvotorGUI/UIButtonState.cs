using System;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Two-state button: a press flips NORMAL and ENABLE before the click is handled.
    /// </summary>
    public class UIButtonState : UIBaseButton
    {
        protected override void Pressed(object sender, EventArgs e)
        {
            state = state == BUTTON_STATE.NORMAL ? BUTTON_STATE.ENABLE : BUTTON_STATE.NORMAL;
            base.Pressed(sender, e);
        }
    }
}
