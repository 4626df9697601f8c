namespace Torvotor.TorvotorGUI
{
    /// <summary>
    /// Plain click button: its press is heard through UIBaseButton.ButtonClicked.
    /// </summary>
    public class UIButtonClick : UIBaseButton
    {
    }
}
