/*
 * Two-valued orientation choice: Horizontal is 0 and Vertical is 1.
 */
namespace LanraRa.Enums
{
    public enum EStackPanelOrientation
    {
        Horizontal,
        Vertical
    }
}
