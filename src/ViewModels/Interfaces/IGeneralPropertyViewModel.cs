/*
 * Receives a description string when an element gains focus.
 */
namespace LanraRa.ViewModels.Interfaces
{
    public interface IGeneralPropertyViewModel
    {
        void ElementTookFocus(string elementDescription);
    }
}
