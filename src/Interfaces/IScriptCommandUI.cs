/*
 * Single-method contract asking an implementer to refresh its model.
 */
namespace LanraRa.Interfaces
{
    public interface IScriptCommandUI
    {
        void UpdateModel();
    }
}
