/*
 * A popup that can be shown, closed and told which named button was clicked.
 */
namespace Torvotor.Guitar
{
    public interface IPopUpInterface
    {
        void Close();
        void Show();
        void ButtonTextClick(string name);
    }
}
