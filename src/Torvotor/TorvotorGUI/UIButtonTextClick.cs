using Torvotor.Guitar;

namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Popup button: its click hands its name to the popup above it.
    /// </summary>
    public class UIButtonTextClick : UIButtonClick
    {
        protected override void ButtonClick()
        {
            GetComponentInParent<IPopUpInterface>().ButtonTextClick(name);
        }
    }
}
